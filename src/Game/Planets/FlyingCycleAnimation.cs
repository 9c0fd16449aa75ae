/*
 * Bobs the target up and down on a sine wave of game time every frame.
 */
using UnityEngine;

namespace Game.Planets
{
    public class FlyingCycleAnimation : MonoBehaviour
    {
        [SerializeField] private Transform target;
        [SerializeField] private float speed = 1f;
        [SerializeField] private float sinValue;

        private void LateUpdate()
        {
            // Overwrites local x and z with zero, and height swings between -sinValue and
            // +sinValue.
            target.localPosition = Vector3.up * Mathf.Sin(Time.time * this.speed) * this.sinValue;
        }
    }
}
