using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Dordevel;
using Game.Enums;
using Game.Space;
using Game.Space.FX;
using Game.Tavern;
using Game.Units;
using UI;
using UnityEngine;
using PlayerData = CoreScripts.PlayerData.PlayerData;

namespace Game
{
    /// <summary>
    /// Starts the game scene: loads the player data, then initialises the UI, space and shipyard in
    /// the order they depend on each other, and saves when the application quits.
    /// </summary>
    public class GameSceneController : MonoBehaviour
    {
        [SerializeField] private GameSceneUIController gameSceneUIController;
        [SerializeField] private FXPool fxPool;
        [SerializeField] private SpaceController spaceController;
        [SerializeField] private TavernController tavernController;
        [SerializeField] private UnitShuttle shuttlePrefab;
        [SerializeField] private ShuttleCrate cratePrefab;

        private List<Unit> unitPool = new List<Unit>();

        private void Start()
        {
            PlayerData.Load();
            PlayerData.DataStatistic.NewSession();
            DordevelLocator.getPlugin().Init();
            gameSceneUIController.Init();
            fxPool.Initialize();
            spaceController.Init(tavernController.GetTavernCellsByUnit);
            tavernController.Init(GetUnitFromPool, spaceController, TryMerge);
            PlayerData.DataResources.TavernRefreshedEvent += tavernController.Refresh;
            PlayerData.DataResources.CoinsPerSecond.Init();
        }

        private void OnApplicationQuit()
        {
            PlayerData.Save(true);
        }

        /// <summary>
        /// An inactive pooled unit of the type is reused, else a new one is made from its prefab.
        /// </summary>
        private Unit GetUnitFromPool(TypeGameUnit type, Transform parent)
        {
            Unit unit = unitPool.Find(x => !x.gameObject.activeSelf && x.GetTypeGameUnit == type);
            if (unit == null)
            {
                unit = Instantiate(type == TypeGameUnit.Box ? cratePrefab : shuttlePrefab);
                unitPool.Add(unit);
            }

            unit.transform.SetParent(parent, false);
            unit.transform.localPosition = Vector3.zero;
            unit.gameObject.SetActive(true);
            return unit;
        }

        /// <summary>
        /// A shuttle dropped on a bought place moves there when it is empty; two free shuttles of one
        /// id merge into one of the next id at the target. Anything else changes nothing.
        /// </summary>
        private void TryMerge(TavernCell source, TavernCell target)
        {
            var sourceData = source.GetActualUnit.GetGameUnitData as ShuttleGameUnitData;
            if (target.IsEmpty)
            {
                PlayerData.DataResources.ClearPlaceAtTheTavern(source.GetIndex);
                PlayerData.DataResources.SetUnitDataToTavernPlace(sourceData, target.GetIndex);
            }
            else if (source != target && target.GetActualUnit.GetTypeGameUnit == TypeGameUnit.Shuttle)
            {
                var targetData = target.GetActualUnit.GetGameUnitData as ShuttleGameUnitData;
                if (sourceData.GetId == targetData.GetId && sourceData.BusyState == TypeGameUnitStates.Free &&
                    targetData.BusyState == TypeGameUnitStates.Free)
                {
                    int nextId = sourceData.GetId + 1;
                    PlayerData.DataResources.ClearPlaceAtTheTavern(source.GetIndex);
                    PlayerData.DataResources.ClearPlaceAtTheTavern(target.GetIndex);
                    PlayerData.DataResources.AddNewHeroToTavern(nextId, target.GetIndex);
                    PlayerData.DataStatistic.AddNumberOfHandMerges();
                    PlayerData.DataProgress.CreatureCollection.TryAddCreatureToCollection(nextId);
                }
            }

            tavernController.Refresh();
        }
    }
}
