/*
 * Drives a tavern place with no unit. On construction it hides a blocked place, shows the price of
 * a place for sale, and buys the place at once when that price is not positive. A place for sale
 * that has never glowed plays one fade-in, hold, fade-out glow. The glow runs right away when no
 * popup is open, or later when the popup count reported by BasePopup drops to zero. The saved
 * IsGlowed flag keeps the glow to once, and StopLogic must run to detach the popup handler.
 */
using CoreScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using DG.Tweening;
using Game.Enums;
using UI.Popups.Core;
using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    public class EmptyCellInteractiveLogic : IInteractiveLogic
    {
        private TavernCell actualCell;
        private TavernPlace actualCellData;
        private int idPlace;

        public EmptyCellInteractiveLogic(int idPlace, TavernCell actualCell, TavernPlace actualCellData)
        {
            this.idPlace = idPlace;
            this.actualCell = actualCell;
            this.actualCellData = actualCellData;
            
            actualCell.SetBlock(actualCellData.State == TypeStateOfTavernPlace.Block);
            if (actualCellData.State == TypeStateOfTavernPlace.Price)
            {
                // SetPrice returns false for a price of zero or less, so such a place is bought
                // straight away instead of waiting for a click.
                if (!actualCell.SetPrice(Balance.GetPriceOfShipyardPlace(idPlace)))
                    OnClick(null);
                if (!actualCellData.IsGlowed)
                {
                    if(BasePopup.GetCountPopups == 0)
                        StartGlowing(0);
                    // This subscribes even when the glow has just started; later calls then return
                    // early because IsGlowed is already set.
                    BasePopup.NumberOfPopupsChangedEvent += StartGlowing;
                }
            }
        }

        public void OnClick(PointerEventData data)
        {
            if(actualCellData.State == TypeStateOfTavernPlace.Price)
                PlayerData.DataResources.TryBuyShipyardPlace(idPlace);
        }

        public void OnStartDrag(PointerEventData data)
        {
        }

        public void OnDragProcess(PointerEventData data)
        {
        }

        public void OnEndDrag(PointerEventData data)
        {
        }

        public void StopLogic()
        {
            BasePopup.NumberOfPopupsChangedEvent -= StartGlowing;
        }

        public void StartGlowing(int numberOfPopups)
        {
            if(numberOfPopups != 0 || actualCellData.IsGlowed) return;
            // The timeline lasts 1.5 s in all: 0.5 s up to full alpha, a 0.5 s hold, then 0.5 s
            // back down to zero.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(DOVirtual.Float(0, 1, 0.5f, (value) =>
            {
                actualCell.SetGlowAlpha(value);
            }).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.5f);
            sequence.Append(DOVirtual.Float(1, 0, 0.5f, (value) =>
            {
                actualCell.SetGlowAlpha(value);
            }).SetEase(Ease.OutCubic));

            actualCellData.IsGlowed = true;
        }
    }
}
