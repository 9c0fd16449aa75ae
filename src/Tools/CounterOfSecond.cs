using System;
using UnityEngine;

namespace Tools
{
    /// <summary>
    /// Placed in the scene: raises SecondChangedEvent with the number of seconds played, once a
    /// second of game time.
    /// </summary>
    public class CounterOfSecond : MonoBehaviour
    {
        public static event Action<ulong> SecondChangedEvent;

        private ulong seconds;
        private float time;

        private void Update()
        {
            time += Time.deltaTime;
            while (time >= 1f)
            {
                time -= 1f;
                seconds++;
                SecondChangedEvent?.Invoke(seconds);
            }
        }
    }
}
