/*
 * Draws the HUD from the player's resources. Init hooks each text to the events that change it and
 * then fills every text once. Coins and coins per second are shown in postfix notation. Level and
 * deliveries are shown as the player level and as deliveries done over the target for the next
 * level.
 */
using CoreScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using UI.Popups.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GameUI
{
    /// <summary>
    /// The game screen's HUD: coins, coins per second, level and deliveries toward the next level.
    /// </summary>
    public class GameSceneUIManager : MonoBehaviour
    {
        [SerializeField] private Text coinsText;
        [SerializeField] private Text coinsPerSecondText;
        [SerializeField] private Text levelText;
        [SerializeField] private Text deliveriesText;
        [SerializeField] private GameScenePopupController popupController;

        /// <summary>
        /// Handlers are added on each call and none are removed here, so a second Init call makes
        /// every change redraw twice.
        /// </summary>
        public void Init()
        {
            var resources = PlayerData.DataResources;
            // Any currency change redraws the coin text, because the money type that is passed in
            // is ignored.
            resources.ChangedMoneyValue += typeMoney => RefreshCoins();
            resources.CoinsPerSecond.CoinsPerSecondChangedEvent += RefreshCoinsPerSecond;
            resources.NumberOfDeliveriesChangedEvent += RefreshLevel;
            // A level up also redraws the deliveries text, because the target it shows depends on
            // the level.
            resources.PlayerLevelUpEvent += levelUpData => RefreshLevel();
            RefreshCoins();
            RefreshCoinsPerSecond();
            RefreshLevel();
        }

        /// <summary>
        /// For the HUD's upgrades button.
        /// </summary>
        public void OpenUpgradesPopup()
        {
            popupController.OpenUpgradesPopup();
        }

        private void RefreshCoins()
        {
            coinsText.text = PlayerData.DataResources.Coins.ToPostfixNotation();
        }

        private void RefreshCoinsPerSecond()
        {
            // The CoinsPerSecond object is converted to its double value here.
            double coinsPerSecond = PlayerData.DataResources.CoinsPerSecond;
            coinsPerSecondText.text = coinsPerSecond.ToPostfixNotation() + "/s";
            // Red while a planet cannot supply the shuttles flying to it.
            coinsPerSecondText.color = CoinsPerSecond.IsEfficent ? Color.white : Color.red;
        }

        private void RefreshLevel()
        {
            var resources = PlayerData.DataResources;
            levelText.text = resources.GetPlayerLevel.ToString();
            // For example, 7 deliveries at level 3 are shown as 7, a slash, and Balance's target
            // for level 3.
            deliveriesText.text = resources.GetNumberOfDeliveries + "/" +
                                  Balance.GetTargetDeliveriesForNextLevel(resources.GetPlayerLevel);
        }
    }
}
