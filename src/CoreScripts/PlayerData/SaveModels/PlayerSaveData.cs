using CoreScripts.PlayerData.SaveModels.PlayerDatas;

namespace CoreScripts.PlayerData.SaveModels
{
    /// <summary>
    /// Everything that is written to the save file.
    /// </summary>
    public class PlayerSaveData
    {
        public PlayerResourcesData Resources;
        public PlayerSpaceData Space;
        public PlayerProgressData Progress;
        public PlayerStatisticData Statistic;
    }
}
