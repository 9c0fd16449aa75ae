using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class PlayerResourcesData
    {
        public double Money;
        public ulong Diamonds;
        public int LevelOfPlayer;
        public ulong NumberOfDeliveries;
        public ulong NumberOfMerges;
        /// <summary>
        /// The first this many shipyard places are bought on load.
        /// </summary>
        public int OpenedTavernPlaces;
        public int enhancedBoxCount;
        public bool NoAds;
        /// <summary>
        /// The 12 shipyard places.
        /// </summary>
        public TavernPlace[] TavernPlaces;
        public List<PlanetData> PlanetDatas;
    }
}
