using System;
using CoreScripts.RemoteValues;

namespace CoreScripts
{
    /// <summary>
    /// The game's formulas, each from the values in RemoteBalance.Values.
    /// </summary>
    public static class Balance
    {
        private static RemoteBalanceValues Values => RemoteBalance.Values;

        /// <summary>
        /// Places 0 to 2 are opened free; place 3 costs ShipyardPlacePrice.
        /// </summary>
        public static double GetPriceOfShipyardPlace(int idPlace)
            => Values.ShipyardPlacePrice * Math.Pow(Values.ShipyardPlacePriceFactor, idPlace - 3);

        /// <summary>
        /// Degrees a second.
        /// </summary>
        public static float GetOrbitalSpeed(int idShuttle) => Values.OrbitalSpeed + Values.OrbitalSpeedPerId * idShuttle;

        public static double GetReward(ulong mails) => mails * Values.RewardPerMail;

        public static ulong GetTargetDeliveriesForNextLevel(int level)
            => (ulong)(Values.TargetDeliveries * Math.Pow(Values.TargetDeliveriesFactor, level - 1));

        public static double GetManagerPrice(int idPlanet) => Values.PlanetBalnce[idPlanet].ManagerPrice;

        /// <summary>
        /// Price of raising the planet's drill from level to level + 1.
        /// </summary>
        public static double GetPriceForUpgradePlanet(int idPlanet, int level)
            => Values.PlanetBalnce[idPlanet].UpgradePrice
                * Math.Pow(Values.PlanetBalnce[idPlanet].UpgradePriceFactor, level);

        /// <summary>
        /// Price of raising the rocket class's LevelOfMaxMailValues from level to level + 1.
        /// </summary>
        public static double GetPriceForUpgradeRocketClass(int idClass, int level)
            => Values.RocketClassUpgradePrice
                * Math.Pow(Values.RocketClassPriceFactor, idClass)
                * Math.Pow(Values.RocketClassUpgradePriceFactor, level);

        /// <summary>
        /// The planet's production a second at a drill level (the upgrade popup's revenue).
        /// </summary>
        public static double GetResourcesPerSecondOfPlanet(int idPlanet, int level)
            => Values.PlanetBalnce[idPlanet].MailRate
                * Math.Pow(Values.PlanetBalnce[idPlanet].MailUpgradeValue, level);

        /// <summary>
        /// Crate size of a shuttle from its id and its rocket class's LevelOfMaxMailValues.
        /// </summary>
        public static double GetMaxMails(int idShuttle, int levelOfClass)
            => Values.MaxMails
                * Math.Pow(Values.MaxMailsIdFactor, idShuttle)
                * Math.Pow(Values.MaxMailsClassLevelFactor, levelOfClass);

        public static int GetRocketClass(int idShuttle) => idShuttle / Values.ShuttlesInClass;
    }
}
