/*
 * Upgrades shop with two tabs: one store item per planet and a single rocket-class item, each
 * given a handler that pays for and applies the upgrade. InitializeContent builds the items and
 * raises OnOpened, and switching tabs shows one content object and refreshes every item. A
 * purchase goes through RemoveMoney, and the planet production level or rocket class mail level
 * rises only when that removal succeeds and the currency is Coin.
 */
using System;
using System.Collections.Generic;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using UI.Elements;
using UI.Popups.Core.AnimatedPopups;
using Game.Enums;
using UnityEngine;
using UnityEngine.UI;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Progress;


public class UpgradesPopup : ScaleGrowingPopup 
{
    [SerializeField] PlanetUpgradeStoreItem   planetsStoreItemPrefab;
    [SerializeField] ClassRocketsUpgradeStoreItem   rocketsStoreItemPrefab;

    [SerializeField] RectTransform            planetsContainerTransform;
    [SerializeField] RectTransform            rocketsContainerTransform;
    [SerializeField] GameObject               planetsContent;
    [SerializeField] GameObject               rocketsContent;
    
    /// <summary>
    /// Filled only by InitializeContent, which never clears them, so a second call adds a second
    /// set of items.
    /// </summary>
    List<PlanetUpgradeStoreItem> planetsStoreItems  = new List<PlanetUpgradeStoreItem>();
    List<ClassRocketsUpgradeStoreItem> rocketsStoreItems = new List<ClassRocketsUpgradeStoreItem>();


    public static event Action OnOpened;

    public void InitializeContent()
    {
        #region Planets initialization

        var planetsCount = PlayerData.DataResources.PlanetsDataWrapper.GetCountOfPlanets;

        for (var i = 0; i < planetsCount; ++i)
        {
            var storeItem = Instantiate(planetsStoreItemPrefab, 
                                        Vector3.zero, 
                                        Quaternion.identity, 
                                        planetsContainerTransform);
            planetsStoreItems.Add(storeItem);
           
            // The loop index is the planet id that the item passes back to BuyPlanetHandler.
            storeItem.Initialize(i, false, BuyPlanetHandler);
        }

        #endregion

        
        
        #region Class upgrades initialization

        var storeItemRocketsClass = Instantiate(rocketsStoreItemPrefab,
                                                Vector3.zero, 
                                                Quaternion.identity,
                                                rocketsContainerTransform);
        rocketsStoreItems.Add(storeItemRocketsClass);
        // Rocket class id 0 is the only class this popup offers.
        storeItemRocketsClass.Initialize(0, false, BuyUpgradeClassHandler);
        #endregion
        OnOpened?.Invoke();
    }

    private void RefreshAll()
    {
        foreach (var item in planetsStoreItems)
        {
            item.Refresh();
        }

        foreach (var item in rocketsStoreItems)
        {
            item.Refresh();
        }
    }
    
    void BuyPlanetHandler(int id, TypeMoney type, double price)
    {
        var success = PlayerData.DataResources.RemoveMoney(price, type);
        // A failed removal leaves every level unchanged, and neither handler refreshes the items.
        if (success && type == TypeMoney.Coin)
        {
            PlayerData.DataResources.PlanetsDataWrapper.AddNewLevelToResourcesPerSecond(id);
        }
    }
    
    void BuyUpgradeClassHandler(int id, TypeMoney type, double price)
    {
        var success = PlayerData.DataResources.RemoveMoney(price, type);

        if (success && type == TypeMoney.Coin)
        {
            PlayerData.DataProgress.GetRocketClassData(id).LevelOfMaxMailValues++;
            PlayerData.DataResources.RefreshAllUnits();
        }
    }
    
    #region UI
    public void OpenPlanetsTab()
    {
        planetsContent.SetActive(true);
        rocketsContent.SetActive(false);
        // This popup refreshes its items only here and in OpenRocketsTab, not after each purchase.
        RefreshAll();
    }

    public void OpenRocketsTab()
    {
        planetsContent.SetActive(false);
        rocketsContent.SetActive(true);
        RefreshAll();
    }

    #endregion

    #region TUTORIAL

    /// <summary>
    /// Throws ArgumentOutOfRangeException until InitializeContent has made at least one planet
    /// item.
    /// </summary>
    public StoreItem GetFirstStoreItem() => planetsStoreItems[0];

    #endregion
}
