/*
 * Wraps the saved statistics model, passing counters and flags straight through to it and letting
 * NewSession and AddNumberOfHandMerges increment their counters by one.
 */
using System;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerStatisticDataWrapper : IDisposable
    {
        private PlayerStatisticData playerStatisticData;

        public PlayerStatisticDataWrapper(PlayerStatisticData playerStatisticData)
        {
            this.playerStatisticData = playerStatisticData;
        }

        /// <summary>
        /// Each call adds one session to the stored count.
        /// </summary>
        public void NewSession()
        {
            playerStatisticData.Session++;
        }

        public int GetNowSession => playerStatisticData.Session;

        public ulong NumberOfQuickHeroPurchases
        {
            set => playerStatisticData.NumberOfQuickHeroPurchases = value;
            get => playerStatisticData.NumberOfQuickHeroPurchases;
        }

        public ulong NumberOfStoreCoinPurchases
        {
            set => playerStatisticData.NumberOfStoreCoinPurchases = value;
            get => playerStatisticData.NumberOfStoreCoinPurchases;
        }

        public ulong NumberOfStoreDiamondPurchases
        {
            set => playerStatisticData.NumberOfStoreDiamondPurchases = value;
            get => playerStatisticData.NumberOfStoreDiamondPurchases;
        }

        /// <summary>
        /// Read-only here; it changes only through AddNumberOfHandMerges.
        /// </summary>
        public ulong NumberOfHandMerges => playerStatisticData.NumberOfHandMerges;

        public bool HasSeenDiscordPopup
        {
            set => playerStatisticData.HasSeenDiscordPopup = value;
            get => playerStatisticData.HasSeenDiscordPopup;
        }

        public void AddNumberOfHandMerges()
        {
            playerStatisticData.NumberOfHandMerges++;
        }

        /// <summary>
        /// After this, every member dereferences a null model.
        /// </summary>
        public void Dispose()
        {
            playerStatisticData = null;
        }
    }
}
