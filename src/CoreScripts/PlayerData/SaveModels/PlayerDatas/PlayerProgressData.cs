using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Game.Enums;

namespace CoreScripts.PlayerData.SaveModels.PlayerDatas
{
    public class PlayerProgressData
    {
        public Dictionary<TypeImprovement, int> Improvements;
        /// <summary>
        /// The unique id the next new unit gets.
        /// </summary>
        public int NextUniqIndexCreature;
        public List<CreatureCollectionItem> CreatureCollection;
        public UserPathData UserPath;
        /// <summary>
        /// One record a rocket class, by class id.
        /// </summary>
        public List<RocketClassData> RocketClasses;
    }
}
