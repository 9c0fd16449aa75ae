/*
 * A store line whose level is planet Id's Bour level and whose price comes from Balance for that
 * planet and level.
 */
using CoreScripts;
using CoreScripts.PlayerData;

namespace UI.Elements
{
    /// <summary>
    /// The drill of planet id.
    /// </summary>
    public class PlanetUpgradeStoreItem : StoreItem
    {
        protected override int GetLevel()
        {
            return PlayerData.DataResources.PlanetsDataWrapper.GetLevelOfBourOnPlanet(Id);
        }

        protected override double GetPrice(int level)
        {
            return Balance.GetPriceForUpgradePlanet(Id, level);
        }
    }
}
