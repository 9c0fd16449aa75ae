/*
 * Connects a crate in a tavern cell to pointer input. The constructor reads the cell's unit as a
 * crate and puts it in its tavern look. A click passes the cell to the supplied callback, and
 * dragging does nothing. StopLogic drops every reference, so the instance cannot reach the cell
 * after the cell is cleared.
 */
using System;
using Game.Units;
using JetBrains.Annotations;
using UnityEngine.EventSystems;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using UnityEngine;

namespace Game.Tavern.InteractiveLogics
{
    public class CrateInteractiveLogic : IInteractiveLogic
    {
        private TavernCell actualCell;
        private ShuttleCrate crate;
        private Action<TavernCell> onClickCallBack;
        private Action<TavernCell, Vector2> onEndDragCallback;
        private Func<TypeGameUnit, Transform, Unit> getUnitFromPool;

        public CrateInteractiveLogic(TavernCell tavernCell, [NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool, [NotNull] Action<TavernCell> onClickCallBack)
        {
            actualCell = tavernCell;
            this.getUnitFromPool = getUnitFromPool;
            this.onClickCallBack = onClickCallBack;
            // The cell must be filled with a crate before this runs, since both this cast and the
            // call on the next line depend on it.
            this.crate = this.actualCell.GetActualUnit as ShuttleCrate;
            this.crate.SetTavernState();
        }

        public void OnClick(PointerEventData data)
        {
            onClickCallBack(actualCell);
        }

        public void OnDragProcess(PointerEventData data)
        {
        }

        public void OnEndDrag(PointerEventData data)
        {
        }

        public void StopLogic()
        {
            actualCell = null;
            crate = null;
            onClickCallBack = null;
            onEndDragCallback = null;
            getUnitFromPool = null;
        }

        public void OnStartDrag(PointerEventData data)
        {
        }
    }
}
