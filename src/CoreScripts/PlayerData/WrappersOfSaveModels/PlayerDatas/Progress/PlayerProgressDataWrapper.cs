using System;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using Game.Enums;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Progress
{
    /// <summary>
    /// The player's progress: improvements, unique unit ids, the creature collection, the user
    /// path and the rocket classes.
    /// </summary>
    public class PlayerProgressDataWrapper : IDisposable
    {
        private PlayerProgressData progressData;

        public PlayerProgressDataWrapper(PlayerProgressData progressData)
        {
            this.progressData = progressData;
            CreatureCollection = new CreatureCollectionWrapper(progressData.CreatureCollection);
            UsersPathData = new UserPathDataWrapper(progressData.UserPath);
        }

        public event Action<TypeImprovement> ImprovementIsBoughtEvent;

        public CreatureCollectionWrapper CreatureCollection { get; }
        public UserPathDataWrapper UsersPathData { get; }

        /// <summary>
        /// Each read hands out a new unique id.
        /// </summary>
        public int GetNextUniqIndexCreature => progressData.NextUniqIndexCreature++;

        public int GetLevelOfImprovement(TypeImprovement improvement)
        {
            return progressData.Improvements.TryGetValue(improvement, out int level) ? level : 0;
        }

        /// <summary>
        /// The record of a rocket class; records up to idClass are made when first asked for.
        /// </summary>
        public RocketClassData GetRocketClassData(int idClass)
        {
            while (progressData.RocketClasses.Count <= idClass)
            {
                progressData.RocketClasses.Add(new RocketClassData());
            }

            return progressData.RocketClasses[idClass];
        }

        public void Dispose()
        {
            ImprovementIsBoughtEvent = null;
            CreatureCollection.Dispose();
            UsersPathData.Dispose();
            progressData = null;
        }
    }
}
