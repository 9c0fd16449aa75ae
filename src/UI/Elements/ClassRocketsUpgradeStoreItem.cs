using CoreScripts;
using CoreScripts.PlayerData;

namespace UI.Elements
{
    /// <summary>
    /// The mail capacity level (LevelOfMaxMailValues) of rocket class id.
    /// </summary>
    public class ClassRocketsUpgradeStoreItem : StoreItem
    {
        protected override int GetLevel()
        {
            return PlayerData.DataProgress.GetRocketClassData(Id).LevelOfMaxMailValues;
        }

        protected override double GetPrice(int level)
        {
            return Balance.GetPriceForUpgradeRocketClass(Id, level);
        }
    }
}
