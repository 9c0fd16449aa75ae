namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    public class PlanetData
    {
        /// <summary>
        /// Drill level.
        /// </summary>
        public int LevelOfBour;
        public bool HasManager;
        /// <summary>
        /// Resources in stock, waiting for shuttles.
        /// </summary>
        public double Resources;
    }
}
