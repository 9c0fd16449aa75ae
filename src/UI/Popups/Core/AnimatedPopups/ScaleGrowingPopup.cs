using DG.Tweening;
using UnityEngine;

namespace UI.Popups.Core.AnimatedPopups
{
    /// <summary>
    /// A popup whose window grows from nothing to full size when it opens.
    /// </summary>
    public class ScaleGrowingPopup : BasePopup
    {
        [SerializeField] private Transform window;
        [SerializeField] private float openDuration = 0.25f;

        public override void Open()
        {
            base.Open();
            window.localScale = Vector3.zero;
            window.DOScale(1f, openDuration).OnComplete(OnOpenWindowComplete);
        }

        /// <summary>
        /// For the Yes button.
        /// </summary>
        public void PressYes()
        {
            OnPressYes();
        }

        protected virtual void OnOpenWindowComplete()
        {
        }

        protected virtual void OnPressYes()
        {
        }
    }
}
