namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    /// <summary>
    /// What a level-up opened, for the level-up popup.
    /// </summary>
    public class PlayerLevelUpData
    {
        public bool NewTavernPlaceAdded;
        public bool NewArmyPlaceAdded;
        public bool DiamondsAdded;
    }
}
