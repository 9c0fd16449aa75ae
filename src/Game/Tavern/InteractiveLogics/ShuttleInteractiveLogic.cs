/*
 * Handles input on a tavern cell that holds a shuttle. A click goes to the click callback. A drag
 * dims the shuttle left in the cell and moves an enlarged pooled copy under the pointer. On
 * release, the copy is hidden and emptied, the original's look is restored from its busy state,
 * and the end-drag callback gets the cell and the world release point. The drag steps skip their
 * work while no copy exists.
 */
using System;
using Game.Units;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;

namespace Game.Tavern.InteractiveLogics
{
    public class ShuttleInteractiveLogic : IInteractiveLogic
    {
        private TavernCell actualCell;
        private UnitShuttle shuttle;
        private UnitShuttle dragableShuttle;
        private Action<TavernCell> onClickCallBack;
        private Action<TavernCell, Vector2> onEndDragCallback;
        private Func<TypeGameUnit, Transform, Unit> getUnitFromPool;

        public ShuttleInteractiveLogic(TavernCell tavernCell, [NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool, [NotNull] Action<TavernCell> onClickCallBack, [NotNull] Action<TavernCell, Vector2> onEndDragCallback)
        {
            actualCell = tavernCell;
            this.getUnitFromPool = getUnitFromPool;
            this.onClickCallBack = onClickCallBack;
            this.onEndDragCallback = onEndDragCallback;
            this.shuttle = this.actualCell.GetActualUnit as UnitShuttle;
            this.shuttle.SetTavernState();
        }

        public void OnClick(PointerEventData data)
        {
            onClickCallBack(actualCell);
        }

        public void OnStartDrag(PointerEventData data)
        {
            // This dims the source so it reads as picked up; OnEndDrag restores its look through
            // SetTavernState.
            shuttle.SetLikeBusy();
            // Passing a null parent keeps the copy out of the cell, so it can move freely across
            // the scene.
            dragableShuttle = getUnitFromPool(shuttle.GetTypeGameUnit, null) as UnitShuttle;
            dragableShuttle.Init(shuttle.GetGameUnitData);
            // The copy has no parent to inherit scale from, so it takes the source's world scale;
            // the factor of 1.5 enlarges it while it is dragged.
            dragableShuttle.transform.localScale = shuttle.transform.lossyScale * 1.5f;
            StepOfDrag(data);
        }

        public void OnDragProcess(PointerEventData data)
        {
            StepOfDrag(data);
        }

        public void OnEndDrag(PointerEventData data)
        {
            if (dragableShuttle == null)
                return;
            
            dragableShuttle.gameObject.SetActive(false);
            shuttle.SetTavernState();
            dragableShuttle.ClearUnit();
            dragableShuttle = null;
            // A z of 1 places the converted point one unit in front of the camera.
            onEndDragCallback(actualCell, Camera.main.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, 1)));
        }

        public void StopLogic()
        {
            actualCell = null;
            shuttle = null;
            dragableShuttle = null;
            onClickCallBack = null;
            onEndDragCallback = null;
            getUnitFromPool = null;
        }
        
        private void StepOfDrag(PointerEventData data)
        {
            if (dragableShuttle == null)
                return;
            
            // The copy is drawn 0.2 world units below the pointer.
            dragableShuttle.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, 1)) + Vector3.down * 0.2f;
        }
    }
}
