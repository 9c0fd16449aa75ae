/*
 * Opens the game scene's popups and hands each one the data it needs. Once Init has subscribed to
 * the player's level-up event, the level-up popup opens by itself. The other popups open on calls
 * from elsewhere. Each opener calls Open before passing the data, so the popup is active when it
 * is filled.
 */
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using Game.Tavern;
using UnityEngine;

namespace UI.Popups.Controllers
{
    /// <summary>
    /// Opens the game scene's popups.
    /// </summary>
    public class GameScenePopupController : MonoBehaviour
    {
        [SerializeField] private PlayerLevelUpPopup playerLevelUpPopup;
        [SerializeField] private UpgradePopup upgradePopup;
        [SerializeField] private PlanetUpgradePopup planetUpgradePopup;
        [SerializeField] private UpgradesPopup upgradesPopup;

        private bool isUpgradesContentInitialized;

        public void Init()
        {
            // The handler is added on each call and never removed here, so calling Init twice
            // would open and fill the level-up popup twice per level up.
            PlayerData.DataResources.PlayerLevelUpEvent += OpenPlayerLevelUpPopup;
        }

        private void OpenPlayerLevelUpPopup(PlayerLevelUpData levelUpData)
        {
            // The level is read from the player data when the event arrives, not taken from
            // levelUpData, which is passed along as it is.
            playerLevelUpPopup.Open();
            playerLevelUpPopup.SetLevel(PlayerData.DataResources.GetPlayerLevel, levelUpData);
        }

        public void OpenUpgradePopup(int cellIndex, TavernController tavern)
        {
            upgradePopup.Open();
            upgradePopup.Init(cellIndex, tavern);
        }

        public void OpenPlanetUpgradePopup(int idPlanet)
        {
            planetUpgradePopup.Open();
            planetUpgradePopup.SetValues(idPlanet);
        }

        /// <summary>
        /// The store items are made on the first opening; each opening shows the planets tab.
        /// </summary>
        public void OpenUpgradesPopup()
        {
            upgradesPopup.Open();
            if (!isUpgradesContentInitialized)
            {
                isUpgradesContentInitialized = true;
                upgradesPopup.InitializeContent();
            }

            upgradesPopup.OpenPlanetsTab();
        }
    }
}
