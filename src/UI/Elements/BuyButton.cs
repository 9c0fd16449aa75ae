using System;
using CoreScripts.BaseScripts;
using Game.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    /// <summary>
    /// A button that shows a price and, when pressed, hands the price on to OnButtonPressed.
    /// </summary>
    public class BuyButton : MonoBehaviour
    {
        [SerializeField] private Text priceText;

        private TypeMoney typeMoney;
        private double price;

        public event Action<TypeMoney, double> OnButtonPressed;

        public void SetPrice(TypeMoney typeMoney, double price)
        {
            this.typeMoney = typeMoney;
            this.price = price;
            priceText.text = price.ToPostfixNotation(true);
        }

        /// <summary>
        /// For the button itself.
        /// </summary>
        public void OnPress()
        {
            OnButtonPressed?.Invoke(typeMoney, price);
        }
    }
}
