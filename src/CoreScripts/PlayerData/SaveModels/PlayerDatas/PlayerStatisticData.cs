/*
 * Counters and flags about the player's sessions, store purchases and hand merges, kept in the
 * save file's Statistic section.
 */
namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class PlayerStatisticData
    {
        public int Session;
        public ulong NumberOfQuickHeroPurchases;
        public ulong NumberOfStoreCoinPurchases;
        public ulong NumberOfStoreDiamondPurchases;
        public ulong NumberOfHandMerges;
        public bool HasSeenDiscordPopup;
    }
}
