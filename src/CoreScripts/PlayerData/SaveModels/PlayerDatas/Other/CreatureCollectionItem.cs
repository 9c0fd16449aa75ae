namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    /// <summary>
    /// A shuttle id the player has opened.
    /// </summary>
    public class CreatureCollectionItem
    {
        public CreatureCollectionItem(int idShuttle)
        {
            IdShuttle = idShuttle;
            ShuttleClass = Balance.GetRocketClass(idShuttle);
        }

        public int IdShuttle;
        public int ShuttleClass;
        public int UpgradeLevel;
    }
}
