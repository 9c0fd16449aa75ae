/*
 * Popup kinds numbered by position, from StartCollect at 0 to PlanetLock at 12, so
 * default(TypePopup) is StartCollect.
 */
namespace UI.Popups.Enums
{
    public enum TypePopup
    {
        StartCollect,
        NewHero,
        PlayerLevelUp,
        Store,
        Discord,
        NewLocation,
        NoSpace,
        Upgrades,
        Upgrade,
        Pilots,
        PlanetUpgrade,
        SpaceshipUpgradeStore,
        PlanetLock
    }
}
