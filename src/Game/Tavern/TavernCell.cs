/*
 * One slot of the tavern grid. It holds at most one pooled unit under placeForItem, forwards input
 * through its logic wrapper, and shows the price, block, glow and upgrade visuals. Init and then
 * SetVisualData must run before any hit test. ClearCell stops the current logic and empties and
 * hides the unit, so it must come before the cell gets a new unit or logic.
 */
using System;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using Game.Tavern.InteractiveLogics;
using Game.Units;
using UnityEngine;

namespace Game.Tavern
{
    public class TavernCell : MonoBehaviour
    {
        [SerializeField] private TavernCellInteractiveLogicWrapper interactiveLogicOfTavernCell;
        [SerializeField] private Transform placeForItem;
        [SerializeField] private TextMesh price;
        [SerializeField] private GameObject block;
        [SerializeField] private SpriteRenderer Glow;
        [SerializeField] private Transform upgradeIndicator;
        
        private Unit actualUnit;
        private int index;
        private Bounds boundsOfCell;
        private Sequence upgradeIndicatorTween;
        private bool isUpgradable;

       
        public void Init(int index)
        {
            this.index = index;
            this.interactiveLogicOfTavernCell.Init();
        }
        
        public int GetIndex => index;

        public void SetVisualData(Vector2 position, Vector2 sizeCell)
        {
            this.transform.position = position; 
            // The collider covers 70% of the cell's width and its full height; for example, a 2.45
            // by 0.8 cell gets a 1.715 by 0.8 collider.
            this.interactiveLogicOfTavernCell.SetNewSize(new Vector2(sizeCell.x * 0.7f, sizeCell.y));
            // The drop-test bounds use the full cell size at z 0, so a point between two colliders
            // still maps to a cell.
            boundsOfCell = new Bounds(transform.position.SetZ(0), sizeCell);
        }

        public bool ContainsPoint(Vector2 point)
        {
            return boundsOfCell.Contains(point);
        }

        public bool IsEmpty => actualUnit == null;

        public bool IsUpgradable
        {
            set
            {
                isUpgradable = value;
                if (upgradeIndicator)
                {
                    upgradeIndicator.gameObject.SetActive(isUpgradable);
                    // The looping jump-and-shake tween is built once, on the first set; later sets
                    // only show or hide the indicator.
                    if (upgradeIndicatorTween == null)
                    {
                        upgradeIndicatorTween = DOTween.Sequence();
                        upgradeIndicatorTween.SetLoops(-1);
                        upgradeIndicatorTween.Append(upgradeIndicator.DOLocalJump(upgradeIndicator.localPosition, 0.2f, 1, 1));
                        upgradeIndicatorTween.Join(upgradeIndicator.DOShakeScale(1, 0.1f, 10, 90, true));
                        upgradeIndicatorTween.Play();
                    }
                }
            }
            
            get { return isUpgradable; }
        }

        public Unit GetActualUnit => IsEmpty ? null : actualUnit;

        public void FillCell(Func<TypeGameUnit, Transform, Unit> getUnitFromPool, GameUnitData data)
        {
            actualUnit = getUnitFromPool(data.GetTypeGameUnit, placeForItem);
            actualUnit.Init(data);
        }

        public void SetInteractiveLogic(IInteractiveLogic interactiveLogic)
        {
            interactiveLogicOfTavernCell.SetNewInteractiveLogic(interactiveLogic);
        }

        public void ClearCell()
        {
            price.gameObject.SetActive(false);
            block.SetActive(false);
            interactiveLogicOfTavernCell.StopLogic();
            
            if (actualUnit == null) return;
            actualUnit.ClearUnit();
            actualUnit.gameObject.SetActive(false);
            actualUnit = null;

        }

        public bool SetPrice(double priceValue)
        {
            bool isForShow = priceValue > 0;
            price.text = priceValue.ToPostfixNotation(true);
            price.gameObject.SetActive(isForShow);
            // The block object is shown for any price, while the price text appears only for a
            // price above zero.
            block.SetActive(true);

            return isForShow;
        }

        public void SetBlock(bool isBlock)
        {
            // Blocking hides the whole cell object, not the block object; the controller's drop
            // and random-empty lookups skip inactive cells.
            gameObject.SetActive(!isBlock);
        }

        public void SetGlowAlpha(float alpha)
        {
            Color startGlowColor = Glow.color;
            startGlowColor.a = alpha;
            Glow.color = startGlowColor;
        }
    }
}
