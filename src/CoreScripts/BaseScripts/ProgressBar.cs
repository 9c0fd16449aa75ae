using System;
using UnityEngine;

namespace CoreScripts.BaseScripts
{
    /// <summary>
    /// Shows a fraction by the x scale of its fill transform.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private Transform fill;

        public void SetFill(float value)
        {
            Vector3 scale = fill.localScale;
            scale.x = Math.Clamp(value, 0f, 1f);
            fill.localScale = scale;
        }
    }
}
