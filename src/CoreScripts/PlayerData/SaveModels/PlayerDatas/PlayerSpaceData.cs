using CoreScripts.PlayerData.SaveModels.GameItems;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class PlayerSpaceData
    {
        /// <summary>
        /// The 10 space places; null is a free place.
        /// </summary>
        public ShuttleGameUnitData[] Places;
        public int ActualIdLocation;
        public int OpenedSpacePlaces;
    }
}
