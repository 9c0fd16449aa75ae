namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    /// <summary>
    /// The player's first steps, as the tutorial follows them.
    /// </summary>
    public class UserPathData
    {
        public bool PlanetWasTapped;
        public bool FirstShuttleSended;
        public int NumberOfBoughtShipUpgrades;
    }
}
