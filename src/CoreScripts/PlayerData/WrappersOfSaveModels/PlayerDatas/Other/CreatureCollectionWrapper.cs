/*
 * Keeps the list of collected creatures handed in by the save model, adding each id at most once.
 * New entries are announced through NewHeroOpenedEvent, which also forwards them to analytics.
 * Upgrade levels are set here, and the count of bought upgrades grows only by the levels gained.
 */
using AnaliticsScripts;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    public class CreatureCollectionWrapper : IDisposable
    {
        private List<CreatureCollectionItem> creatureCollectionList;
        public event Action<int> NewHeroOpenedEvent;
        public event Action UpgradeWasBoughtEvent;

        public CreatureCollectionWrapper(List<CreatureCollectionItem> creatureCollectionList)
        {
            this.creatureCollectionList = creatureCollectionList;
            // Runs before the analytics handler is attached, so the starting creature 0 is not
            // reported to it.
            TryAddCreatureToCollection(0);
            NewHeroOpenedEvent += Analitics.HeroWasOpened;
        }
        public void TryAddCreatureToCollection(int idHero)
        {
            // Duplicate ids are ignored without raising the event.
            if(IsCreatureInCollection(idHero))
            {
                return;
            }

            creatureCollectionList.Add(new CreatureCollectionItem(idHero));
            NewHeroOpenedEvent?.Invoke(idHero);
        }

        public List<CreatureCollectionItem> GetCreatureCollectionItems => creatureCollectionList.ToList();
        /// <summary>
        /// Counts distinct ShuttleClass values, not creatures.
        /// </summary>
        public int GetCountOpenedClasses => creatureCollectionList.GroupBy(x => x.ShuttleClass).Count();
        public int GetNumberOfCreaturesInColletion => creatureCollectionList.Count;
        public bool IsCreatureInCollection(int idCreature)
        {
            return creatureCollectionList.Exists(x => x.IdShuttle == idCreature);
        }

        public CreatureCollectionItem GetCreatureCollectionItem(int idCreature)
        {
            return creatureCollectionList.Find(x => x.IdShuttle == idCreature);
        }

        public void SetLevelOfShipUgrade(int idCreature, int level)
        {
            var shipUpgrade = GetCreatureCollectionItem(idCreature);
            // Raising level 3 to 5 adds 2 to the bought count, while lowering the level adds 0.
            // The creature must already be in the collection, otherwise the lookup returns null
            // and this line throws.
            var result = level - shipUpgrade.UpgradeLevel;
            result = Mathf.Max(result, 0) + PlayerData.DataProgress.UsersPathData.NumberOfBoughtShipUpgrades;
            shipUpgrade.UpgradeLevel = level;
            PlayerData.DataProgress.UsersPathData.NumberOfBoughtShipUpgrades = result;

            UpgradeWasBoughtEvent?.Invoke();
        }

        public void Dispose()
        {
            creatureCollectionList = null;
        }
    }
}
