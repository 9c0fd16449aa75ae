using System;
using Game.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    /// <summary>
    /// A store line: the level of one upgrade and the coin price of its next level. A press hands
    /// the id and price to the store, then the line is redrawn.
    /// </summary>
    public abstract class StoreItem : MonoBehaviour
    {
        [SerializeField] private BuyButton buyButton;
        [SerializeField] private Text levelText;

        protected int Id;
        private Action<int, TypeMoney, double> onBuy;

        /// <summary>
        /// A locked item hides its buy button.
        /// </summary>
        public void Initialize(int id, bool isLocked, Action<int, TypeMoney, double> onBuy)
        {
            this.Id = id;
            this.onBuy = onBuy;
            buyButton.gameObject.SetActive(!isLocked);
            buyButton.OnButtonPressed += OnBuyButtonPressed;
            Refresh();
        }

        public void Refresh()
        {
            int level = GetLevel();
            levelText.text = string.Format("{0} lvl", level);
            buyButton.SetPrice(TypeMoney.Coin, GetPrice(level));
        }

        protected abstract int GetLevel();

        /// <summary>
        /// The price of going from level to level + 1.
        /// </summary>
        protected abstract double GetPrice(int level);

        private void OnBuyButtonPressed(TypeMoney typeMoney, double price)
        {
            onBuy(Id, typeMoney, price);
            Refresh();
        }
    }
}
