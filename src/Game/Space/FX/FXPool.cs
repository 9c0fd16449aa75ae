/*
 * Keeps a pool of floating money text effects parented under one container. Initialize pre-creates
 * five, and GetMoneyFX hands back the first whose IsActive is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Space.FX
{
    public class FXPool : MonoBehaviour
    {
        [SerializeField] private Transform fxContainer;
        [SerializeField] private TextEffect moneyEffectPrefab;

        private List<TextEffect> moneyFXPool = new List<TextEffect>();

        public void Initialize()
        {
            for (int i = 0; i < 5; i++)
                CreateMoneyFX();
        }

        private TextEffect CreateMoneyFX()
        {
            TextEffect effect = Instantiate(moneyEffectPrefab, Vector3.zero, Quaternion.identity, fxContainer);
            moneyFXPool.Add(effect);
            return effect;
        }

        /// <summary>
        /// An effect counts as taken only once its Show sets IsActive, so call Show before asking
        /// again or the same instance comes back; a new one is instantiated only when every pooled
        /// effect is busy.
        /// </summary>
        public TextEffect GetMoneyFX()
        {
            for (int i = 0; i < moneyFXPool.Count; i++)
            {
                if (!moneyFXPool[i].IsActive)
                    return moneyFXPool[i];
            }

            return CreateMoneyFX();
        }
    }
}
