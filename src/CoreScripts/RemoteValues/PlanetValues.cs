namespace CoreScripts.RemoteValues
{
    /// <summary>
    /// Balance of one planet: its production, drill upgrade and manager prices.
    /// </summary>
    public class PlanetValues
    {
        /// <summary>
        /// Resources a second at drill level 0.
        /// </summary>
        public double MailRate;
        /// <summary>
        /// Production is multiplied by this at each drill level.
        /// </summary>
        public double MailUpgradeValue;
        public double ManagerPrice;
        /// <summary>
        /// Price of the drill's first level; each next level costs UpgradePriceFactor times more.
        /// </summary>
        public double UpgradePrice;
        public double UpgradePriceFactor;
    }
}
