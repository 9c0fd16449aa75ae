namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    /// <summary>
    /// Upgrades bought for one rocket class.
    /// </summary>
    public class RocketClassData
    {
        /// <summary>
        /// Level of the crate size of the class's shuttles.
        /// </summary>
        public int LevelOfMaxMailValues;
    }
}
