/*
 * Popup for one planet that sells a manager and drill levels for coins, with a buy-quantity mode
 * that sets how many levels one purchase covers. SetValues picks the planet, hooks the
 * money-change event and both buy buttons, then restores the saved mode; Close removes the same
 * handlers. RefreshUI recomputes every figure from saved planet data and the remote balance and
 * stores the target level in nextLevel, which the drill purchase reads.
 */
using UI.Popups.Core.AnimatedPopups;
using UI.Elements;
using Game.Units;
using Game.Enums;
using CoreScripts;
using System;
using UnityEngine;
using UnityEngine.UI;    
using CoreScripts.PlayerData;
using CoreScripts.RemoteValues;
using CoreScripts.BaseScripts;

public class PlanetUpgradePopup : ScaleGrowingPopup
{
	[SerializeField] DataBaseOfUnits   planetDB;
	[SerializeField] Image             planetImage;

	[SerializeField] BuyButton         managerBuyButton;

	[SerializeField] Text              drillLevelText;
	[SerializeField] Text              drillProductionText;
	[SerializeField] Text              drillNextText;
	[SerializeField] BuyButton         drillBuyButton;

	[SerializeField] Transform         closeButton;

	[SerializeField] Image[] 		   modalButtons;
	[SerializeField] Sprite[] 		   modalSprites;


	ShopMode currentMode  = ShopMode.x1;
	int      nextLevel    = 0;
	int      idPlanet     = 0;


	public static event Action OnOpened;

	public BuyButton ManagerBuyButton => managerBuyButton;
	public BuyButton DrillBuyButton => drillBuyButton;
	public Transform CloseButton => closeButton;


	/// <summary>
	/// Each call adds the handlers again, so a second call before Close would run every purchase
	/// and refresh twice.
	/// </summary>
	public void SetValues(int planetId)
	{
		idPlanet = planetId;
		PlayerData.DataResources.ChangedMoneyValue += RefreshUI;
		managerBuyButton.OnButtonPressed += OnManagerBuy;
		drillBuyButton.OnButtonPressed   += OnDrillUpgradeBuy;
		RefreshUI();
		OnOpened?.Invoke();
		SetMode(PlayerPrefs.GetInt("PlanetUpgradePopup.Mode", (int)ShopMode.x1));
	}

	void RefreshUI(TypeMoney type = TypeMoney.Coin)
	{
		planetImage.sprite = planetDB.GetUnit(idPlanet);
		// ------------- Главная панель
		var hasManager = PlayerData.DataResources.PlanetsDataWrapper.HasPlanetAManager(idPlanet);
		// 1) проверка на наличие менеджера 
		managerBuyButton.gameObject.SetActive(hasManager == false);
		managerBuyButton.SetPrice(TypeMoney.Coin, 
                                  Balance.GetManagerPrice(idPlanet));
		// ----------- Панель "Бурав"
		PlanetValues planetBalance = RemoteBalance.Values.PlanetBalnce[idPlanet];
		var currentLevel       = PlayerData.DataResources.PlanetsDataWrapper.GetLevelOfBourOnPlanet(idPlanet);
		// значение при покупки
		nextLevel           = GetNextLevel(currentLevel);
		// Production grows geometrically: with MailRate 2, MailUpgradeValue 1.5 and level 2, the
		// text shows 2 × 1.5² = 4.5.
		var currentRevenue  = planetBalance.MailRate * Math.Pow(planetBalance.MailUpgradeValue, currentLevel);
		var nextRevenue     = planetBalance.MailRate * Math.Pow(planetBalance.MailUpgradeValue, nextLevel);
		// The price sums every level from the current one up to, but not including, nextLevel.
		var currentPrice    = GetPrice(currentLevel, nextLevel);
		
		// ---------- Заполнение данных
		drillLevelText.text      = string.Format("{0} lvl", currentLevel);
		drillProductionText.text = currentRevenue.ToPostfixNotation(true);
		drillNextText.text       = "+" + (nextRevenue - currentRevenue).ToPostfixNotation(true);
		drillBuyButton.SetPrice(TypeMoney.Coin, currentPrice);
	}


	public override void Close () 
	{
		PlayerData.DataResources.ChangedMoneyValue -= RefreshUI;
		managerBuyButton.OnButtonPressed -= OnManagerBuy;
		drillBuyButton.OnButtonPressed   -= OnDrillUpgradeBuy;
		base.Close();
	}

	void OnDrillUpgradeBuy(TypeMoney typeMoney, double price)
	{

		// Copied before RemoveMoney because RefreshUI is subscribed to ChangedMoneyValue; if
		// spending raises it, nextLevel is recomputed from the smaller balance and no longer
		// matches the price charged.
		int targetLevel   = nextLevel;
		bool success      = PlayerData.DataResources.RemoveMoney(price, typeMoney);

		if (success)
		{
			PlayerData.DataResources.PlanetsDataWrapper.AddNewLevelOfBourOnPlanet(idPlanet, targetLevel);
		}
		
		RefreshUI();

	}

	void OnManagerBuy(TypeMoney typeMoney, double price)
	{
		bool success     = PlayerData.DataResources.RemoveMoney(price, typeMoney);
		if (success)
		{
			PlayerData.DataResources.PlanetsDataWrapper.HireManager(idPlanet);
		}
		RefreshUI();
	}


	/// <summary>
	/// The mode number is also the button index: modalButtons needs at least four entries, and the
	/// chosen button gets modalSprites[1] while the rest get modalSprites[0]. The value is saved
	/// under the key SetValues reads.
	/// </summary>
	public void SetMode(int mode)
	{
		currentMode = (ShopMode) mode;
		PlayerPrefs.SetInt("PlanetUpgradePopup.Mode", mode);
		RefreshUI();
		for (int i = 0; i < 4; i++)
		{
			modalButtons[i].sprite = modalSprites[i == mode ? 1 : 0];
		}
	}

    #region SMART SHOPPING

    int GetNextLevel(int currentLevel)
	{
		if (currentMode == ShopMode.x1) return currentLevel + 1;
		else if (currentMode == ShopMode.x10) return currentLevel + 10;
		else if (currentMode == ShopMode.x100) return currentLevel + 100;
		else
		{
			var resultLevel   = currentLevel;
			var currentCoins  = PlayerData.DataResources.Coins;
			var nextUpgradePr = Balance.GetPriceForUpgradePlanet(idPlanet, resultLevel);

			// Any mode other than x1, x10 and x100 buys as many levels as the coins cover, with a
			// strict test: with 100 coins and level prices 30, 40, 50 the running total goes 30,
			// 70, 120, so the result is two levels up at a cost of 70.
			while (currentCoins > nextUpgradePr)
			{
				resultLevel++;
				nextUpgradePr += Balance.GetPriceForUpgradePlanet(idPlanet, resultLevel);
			}

			// When not even one level is affordable, one level is still offered, at a price above
			// the balance.
			if (resultLevel == currentLevel) return currentLevel + 1;

			return resultLevel;
		}
	}


	double GetPrice(int fromLevel, int toLevel)
	{
		var price = 0d;
    	for (int i = fromLevel; i < toLevel; i++)
    	{
    		price += Balance.GetPriceForUpgradePlanet(idPlanet, i);
    	}
    	return price;
	}
    #endregion
}
