using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    /// <summary>
    /// One shipyard place; UnitData null is an empty place.
    /// </summary>
    public class TavernPlace
    {
        public GameUnitData UnitData;
        public TypeStateOfTavernPlace State;
        public bool IsUpgradable;
        public bool IsGlowed;
    }
}
