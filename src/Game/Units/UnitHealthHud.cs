/*
 * Shows a bar scaled along x by current over target, plus a text reading "now / target" in postfix
 * notation. For example, 30 of 120 gives an x scale of 0.25.
 */
using CoreScripts.BaseScripts;
using TMPro;
using UnityEngine;

namespace Game.Units
{
    public class UnitHealthHud: MonoBehaviour
    {
        [SerializeField] private Transform hud;
        [SerializeField] private TextMeshPro hudText;

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void SetFillAmmount(double nowValue, double targetValue)
        {
            float val = (float) (nowValue / targetValue);
            hud.localScale = new Vector3(val, 1, 1);
            
            hudText.text = nowValue.ToPostfixNotation() + " / " + targetValue.ToPostfixNotation();
        }
    }
}
