/*
 * Abstract base for units: each subclass reports its type and saved data, is set up from a
 * GameUnitData by Init and is cleared by ClearUnit.
 */
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using Game.Space;
using UnityEngine;

namespace Game.Units
{
    public abstract class Unit : MonoBehaviour
    {
        public abstract TypeGameUnit GetTypeGameUnit { get; }

        public abstract GameUnitData GetGameUnitData { get; }

        public abstract void Init(GameUnitData data);

        public abstract void ClearUnit();
    }
}
