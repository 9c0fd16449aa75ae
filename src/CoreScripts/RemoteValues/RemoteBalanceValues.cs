namespace CoreScripts.RemoteValues
{
    /// <summary>
    /// Every number the Balance formulas read; the defaults here are the game's settings.
    /// </summary>
    public class RemoteBalanceValues
    {
        /// <summary>
        /// Seconds to load or unload a full crate.
        /// </summary>
        public double ShuttleLoadTime = 2;

        /// <summary>
        /// Degrees a second of shuttle 0 (36 makes a lap 10 s), and what each next id adds.
        /// </summary>
        public float OrbitalSpeed = 36;
        public float OrbitalSpeedPerId = 4;

        /// <summary>
        /// Crate size of shuttle 0, times MaxMailsIdFactor per id and MaxMailsClassLevelFactor per class level.
        /// </summary>
        public double MaxMails = 10;
        public double MaxMailsIdFactor = 2;
        public double MaxMailsClassLevelFactor = 1.25;

        /// <summary>
        /// Coins for one delivered resource.
        /// </summary>
        public double RewardPerMail = 2;

        /// <summary>
        /// Price of shipyard place 3, the first one sold, and the factor for each place after it.
        /// </summary>
        public double ShipyardPlacePrice = 60;
        public double ShipyardPlacePriceFactor = 2.5;

        /// <summary>
        /// Deliveries from level 1 to 2, and the factor for each level after it.
        /// </summary>
        public double TargetDeliveries = 50;
        public double TargetDeliveriesFactor = 1.5;

        /// <summary>
        /// Consecutive shuttle ids that share one rocket class.
        /// </summary>
        public int ShuttlesInClass = 5;

        /// <summary>
        /// Price of class 0's first upgrade, the factor per level and the factor per class.
        /// </summary>
        public double RocketClassUpgradePrice = 100;
        public double RocketClassUpgradePriceFactor = 1.6;
        public double RocketClassPriceFactor = 10;

        public PlanetValues[] PlanetBalnce =
        {
            new PlanetValues { MailRate = 1, MailUpgradeValue = 1.2, ManagerPrice = 500, UpgradePrice = 40, UpgradePriceFactor = 1.3 },
            new PlanetValues { MailRate = 5, MailUpgradeValue = 1.2, ManagerPrice = 5000, UpgradePrice = 400, UpgradePriceFactor = 1.3 },
            new PlanetValues { MailRate = 25, MailUpgradeValue = 1.2, ManagerPrice = 50000, UpgradePrice = 4000, UpgradePriceFactor = 1.3 }
        };
    }
}
