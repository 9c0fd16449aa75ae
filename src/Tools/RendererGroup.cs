/*
 * Keeps one alpha value for a group of renderers. Each set passes that value through SetAlpha on
 * the colour of every SpriteRenderer, TextMeshPro and TextMesh under the object, inactive ones
 * included. DoAlpha tweens the property so the whole group fades as one.
 */
using CoreScripts.BaseScripts;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Tools
{
    /// <summary>
    /// Fades every sprite and text under its object together.
    /// </summary>
    public class RendererGroup : MonoBehaviour
    {
        /// <summary>
        /// Starts at 1 whatever the children's colours are, so a first DoAlpha tweens from 1.
        /// </summary>
        private float alpha = 1;

        public float Alpha
        {
            get => alpha;
            set
            {
                alpha = value;
                // Children are searched again on each set, so children added later are covered
                // too, at the cost of one search per tween frame.
                foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
                {
                    spriteRenderer.color = spriteRenderer.color.SetAlpha(value);
                }

                foreach (var textMeshPro in GetComponentsInChildren<TextMeshPro>(true))
                {
                    textMeshPro.color = textMeshPro.color.SetAlpha(value);
                }

                foreach (var textMesh in GetComponentsInChildren<TextMesh>(true))
                {
                    textMesh.color = textMesh.color.SetAlpha(value);
                }
            }
        }

        public void DoAlpha(float to, float duration)
        {
            DOVirtual.Float(Alpha, to, duration, value => Alpha = value);
        }
    }
}
