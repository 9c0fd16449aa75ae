/*
 * Owns the twelve tavern cells and keeps them in step with the saved tavern places in PlayerData.
 * Refresh rebuilds a cell only when its place's unit data differs from what the cell shows,
 * choosing shuttle, crate or empty-place logic. Every click or drop handled here ends in another
 * Refresh. Clicks open crates and switch shuttles between free and autopilot through the
 * SpaceController, and a shuttle dropped on a bought place goes to the merge callback. Awake lays
 * out the grid, and Init must supply the pool, space controller and merge callback before any
 * Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Game.Enums;
using Game.Space;
using Game.Tavern.InteractiveLogics;
using Game.Units;
using JetBrains.Annotations;
using UI.Popups.Controllers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Tavern
{
    /// <summary>
    /// Because of ExecuteInEditMode, Awake and therefore the grid layout also run in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class TavernController : MonoBehaviour
    {
        [SerializeField] private GameScenePopupController popupController;
        [SerializeField] private TavernCell prefabOfTavernCell;
        [SerializeField] private List<TavernCell> tavernCells = new List<TavernCell>();
        [SerializeField] private Transform parentOfTavernCells;

        protected Func<TypeGameUnit, Transform, Unit> GetUnitFromPool;
        protected Action<TavernCell, TavernCell> TryMerge;

        private SpaceController spaceController;
        

        private void Awake()
        {
            TavernInitializer tavernInitializer =
                new TavernInitializer(prefabOfTavernCell, parentOfTavernCells, tavernCells);
            tavernInitializer.Init();
        }


        public void Init([NotNull]Func<TypeGameUnit, Transform, Unit> getUnitFromPool, SpaceController spaceController,
            Action<TavernCell, TavernCell> tryMerge)
        {
            GetUnitFromPool = getUnitFromPool;
            this.spaceController = spaceController;
            TryMerge = tryMerge;
            
            // When space removes a shuttle, the cell showing that data redraws its look from the
            // current busy state.
            PlayerData.DataSpace.RemovedShuttle += (data) =>
            {
                foreach (var cell in tavernCells)
                {
                    if(cell.GetActualUnit == null) continue;
                    if((cell.GetActualUnit.GetGameUnitData as ShuttleGameUnitData) == data)
                                (cell.GetActualUnit as UnitShuttle).SetTavernState();
                }
            };
            
            PlayerData.DataProgress.ImprovementIsBoughtEvent += improvement =>
            {
                if(improvement == TypeImprovement.Autopilot)
                    RefreshAutopilot();
            };
            
            Refresh();
        }

        public void Refresh()
        {
            // Place indexes 0 to 11 match the cell list, which TavernInitializer fills to at least
            // twelve.
            for (int i = 0; i < 12; i++)
            {
                TavernPlace item = PlayerData.DataResources.GetTavernPlaceData(i);
                
                
                if (item.UnitData != null)
                {
                    // A cell already showing this same data keeps its unit, logic and tween.
                    if (tavernCells[i].IsEmpty || item.UnitData != tavernCells[i].GetActualUnit.GetGameUnitData )
                    {
                        // ClearCell stops the old logic first, which detaches any popup handler
                        // that an empty-place logic added.
                        tavernCells[i].ClearCell();
                        tavernCells[i].FillCell(GetUnitFromPool, item.UnitData);

                        // Unit types other than shuttle and box get no logic, so the wrapper
                        // ignores input on them.
                        IInteractiveLogic interactiveLogic = null;
                        if (item.UnitData.GetTypeGameUnit == TypeGameUnit.Shuttle)
                        {
                            interactiveLogic = new ShuttleInteractiveLogic(tavernCells[i], GetUnitFromPool, CheckClickCell, CheckEndDrag);
                        }
                        else if (item.UnitData.GetTypeGameUnit == TypeGameUnit.Box)
                        {
                            interactiveLogic = new CrateInteractiveLogic(tavernCells[i], GetUnitFromPool, CheckClickCell);
                        }
                        
                        tavernCells[i].SetInteractiveLogic(interactiveLogic);
                        tavernCells[i].IsUpgradable = item.IsUpgradable;
                    }
                }
                else
                {
                    // Empty places are cleared and given fresh logic on every Refresh, even when
                    // they were already empty.
                    tavernCells[i].ClearCell(); 
                    tavernCells[i].SetInteractiveLogic(new EmptyCellInteractiveLogic(i, tavernCells[i], item));
                    tavernCells[i].IsUpgradable = false;
                }
            }
        }

        /// <summary>
        /// Every free or busy shuttle whose id is below the Autopilot improvement level is switched
        /// to autopilot; only free ones are added to space first, and one that space refuses stays
        /// free.
        /// </summary>
        public void RefreshAutopilot()
        {
            var levelOfAutopilotImprovement = PlayerData.DataProgress.GetLevelOfImprovement(TypeImprovement.Autopilot);
            for (int i = 0; i < 12; i++)
            {
                TavernPlace item = PlayerData.DataResources.GetTavernPlaceData(i);
                if (item.UnitData != null && item.UnitData.GetTypeGameUnit == TypeGameUnit.Shuttle)
                {
                    if ((item.UnitData as ShuttleGameUnitData).GetId < levelOfAutopilotImprovement)
                    {
                        var unitShuttle = tavernCells[i].GetActualUnit as UnitShuttle;
                        if (item.UnitData.BusyState == TypeGameUnitStates.Free &&
                            !spaceController.TryAddShuttle(unitShuttle.GetGameUnitData as ShuttleGameUnitData))
                            continue;
                        item.UnitData.BusyState = TypeGameUnitStates.Autopilot;
                        unitShuttle.SetTavernState();
                    }
                }
            }
            
            Refresh();
        }

        private void CheckClickCell(TavernCell sourceCell)
        {
            TypeGameUnit typeUnit = sourceCell.GetActualUnit.GetTypeGameUnit;
            switch (typeUnit)
            {
                case TypeGameUnit.Box:
                    ShuttleGameUnitData shuttleGameUnitData =
                        sourceCell.GetActualUnit.GetGameUnitData as ShuttleGameUnitData;
                    // This is read before the place is cleared. For example, with a spawn max id
                    // of 5, ids 1 to 3 count as upgradable, and id 0 or ids 4 and up do not.
                    bool isUpgradable = 0 < shuttleGameUnitData.GetId && shuttleGameUnitData.GetId < PlayerData.DataResources.GetSpawnBoxMaxId() - 1;
                    // The crate is replaced at the same index by a new hero with the crate's id,
                    // and the upgrade popup then receives that index.
                    PlayerData.DataResources.ClearPlaceAtTheTavern(sourceCell.GetIndex);
                    PlayerData.DataResources.AddNewHeroToTavern(shuttleGameUnitData.GetId, sourceCell.GetIndex);
                    if (isUpgradable)
                    {
                        popupController.OpenUpgradePopup(sourceCell.GetIndex, this);
                    }
                    
                    Refresh();
                    break;
                case TypeGameUnit.Shuttle:
                    var shuttle = sourceCell.GetActualUnit as UnitShuttle;
                    var shuttleData = sourceCell.GetActualUnit.GetGameUnitData as ShuttleGameUnitData;
                    // Autopilot and free toggle; a free shuttle that space refuses stays free, and
                    // busy or working shuttles keep their state but have their look redrawn.
                    if (shuttle.GetBusyState == TypeGameUnitStates.Autopilot)
                    {
                        spaceController.RemoveShuttle(shuttleData);
                        shuttleData.BusyState = TypeGameUnitStates.Free;
                    }
                    else if(shuttle.GetBusyState == TypeGameUnitStates.Free)
                    {
                        if (spaceController.TryAddShuttle(shuttleData))
                            shuttleData.BusyState = TypeGameUnitStates.Autopilot;
                    }
                    shuttle.SetTavernState();
                    Refresh();
                    break;
            }
        }

        private void CheckEndDrag(TavernCell sourceCell, Vector2 pointOfEndDrag)
        {
            TypeGameUnit typeUnit = sourceCell.GetActualUnit.GetTypeGameUnit;
            switch (typeUnit)
            {
                case TypeGameUnit.Box: 
                    break;
                case TypeGameUnit.Shuttle:
                    var shuttle = sourceCell.GetActualUnit as UnitShuttle;
                    TavernCell targetCell = FindTavernCellByPoint(pointOfEndDrag);
                    
                    if (targetCell != null)
                    {
                        // A drop on a place that is not bought stops here with no merge; the
                        // source look was already restored by the shuttle logic's OnEndDrag.
                        if (!PlayerData.DataResources.GetTavernPlaceData(targetCell.GetIndex).State.Equals(TypeStateOfTavernPlace.Bought))
                            return;
                        shuttle.SetTavernState();
                        TryMerge.Invoke(sourceCell, targetCell);
                    }
                    else
                    {
                        // A release outside all active cells only redraws the shuttle's look.
                        shuttle.SetTavernState();
                    }
                    
                    break;
            }
        }

        private TavernCell FindTavernCellByPoint(Vector2 point)
        {
            for (int i = 0; i < tavernCells.Count; i++)
            {
                // Inactive (blocked) cells are never drop targets, and the first match in list
                // order wins.
                if (tavernCells[i].gameObject.activeSelf && tavernCells[i].ContainsPoint(point))
                {
                    return tavernCells[i];
                }
            }

            return null;
        }

        public TavernCell GetTavernCellsByUnit(GameUnitData unit)
        {
            // This returns null when no cell shows that exact data.
            return tavernCells.FirstOrDefault((x) => !x.IsEmpty && (x.GetActualUnit.GetGameUnitData == unit));
        }

        public TavernCell GetFirstNotEmptyCell()
        {
            // Each of these lookups refreshes first, so the result reflects the saved data rather
            // than stale cell contents.
            Refresh();
            return tavernCells.FirstOrDefault(x => !x.IsEmpty);
        }

        public TavernCell GetSecondNotEmptyCell()
        {
            Refresh();
            // This is the second non-empty cell in index order (left to right, then by row), or
            // null when fewer than two cells are filled.
            return tavernCells.Where((x) => !x.IsEmpty).Skip(1).FirstOrDefault();
        }

        public TavernCell GetRandomEmptyCell()
        {
            Refresh();
            // isActiveAndEnabled excludes blocked cells, and the method returns null when no free
            // cell remains.
            var enumerable = tavernCells.Where((x) => x.IsEmpty && x.isActiveAndEnabled);
            if (enumerable.Count() == 0) return null;
            return enumerable.ElementAt(Random.Range(0, enumerable.Count()));
        }
    }
}
