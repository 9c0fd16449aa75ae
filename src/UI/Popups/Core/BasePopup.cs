using System;
using UnityEngine;

namespace UI.Popups.Core
{
    /// <summary>
    /// A popup shown by activating its object. Counts the popups open in the game.
    /// </summary>
    public class BasePopup : MonoBehaviour
    {
        private static int countPopups;
        private bool isOpened;

        public static event Action<int> NumberOfPopupsChangedEvent;

        public static int GetCountPopups => countPopups;

        public virtual void Open()
        {
            gameObject.SetActive(true);
            if (isOpened) return;
            isOpened = true;
            countPopups++;
            NumberOfPopupsChangedEvent?.Invoke(countPopups);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            if (!isOpened) return;
            isOpened = false;
            countPopups--;
            NumberOfPopupsChangedEvent?.Invoke(countPopups);
        }

        /// <summary>
        /// A popup destroyed open (its scene unloaded) no longer counts.
        /// </summary>
        private void OnDestroy()
        {
            if (isOpened) countPopups--;
        }
    }
}
