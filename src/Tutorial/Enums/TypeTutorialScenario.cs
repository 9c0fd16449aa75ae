/*
 * Tutorial scenarios numbered by position, with None at 0 and therefore the default;
 * MergeShuttles0 is 6 and MergeShuttles1 is 13.
 */
namespace Tutorial.Enums
{
    public enum TypeTutorialScenario
    {
        None,
        TapToPlanet,
        SendToSpace,
        BuyUpgradeShip,
        BuyAutoPilot,
        BuyShuttle,
        MergeShuttles0,
        PlanetUpgrades,
        x2Tap,
        Upgrades,
        TapToBox0,
        TapToBox1,
        TapToBox2,
        MergeShuttles1,
        BuyPlanet
    }
}
