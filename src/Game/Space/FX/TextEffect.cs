/*
 * Shows a string that rises from a position and then hides itself, keeping IsActive true for the
 * whole one-second rise so a pool can tell it is in use.
 */
using CoreScripts;
using DG.Tweening;
using Tools;
using UnityEngine;

namespace Game.Space.FX
{
    public class TextEffect : MonoBehaviour
    {
        [SerializeField] private RendererGroup group;
        [SerializeField] private TMPro.TextMeshPro effectText;

        public bool IsActive { get; private set; }

        public void Show(Vector3 position, string value)
        {
            IsActive = true;
            effectText.text = value;
            // Shifts left by less as the text grows: a four-character value gives (5 - 4/5) *
            // 0.025 = 0.105 units.
            transform.localPosition = position + Vector3.left * (5 - (float) value.Length / 5) * 0.025f;
            group.transform.localPosition = Vector3.zero;
            group.gameObject.SetActive(true);
            group.DoAlpha(0, 1);
            // When the tween ends, the alpha is reset, the effect is marked free and it is hidden.
            group.transform
                .DOLocalMove(group.transform.localPosition + Vector3.up * 0.5f, 1f)
                .OnComplete(() =>
                {
                    group.Alpha = 1;
                    IsActive = false;
                    group.gameObject.SetActive(false);
                });
        }
    }
}
