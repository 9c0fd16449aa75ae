/*
 * Popup that, in return for a rewarded ad, turns the creature in one tavern cell into the unit
 * with the next id. Init stores the cell and tavern and shows the current and next sprites, and a
 * successful ad runs OnAdSuccess, which swaps the unit and refreshes the tavern.
 */
using UnityEngine;
using UI.Popups.Core.AnimatedPopups;

using CoreScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using Game;
using Game.Tavern;
using Game.Units;
using UnityEngine.UI;
using Dordevel;

public class UpgradePopup : ScaleGrowingPopup
{
    [SerializeField] DataBaseOfUnits units;
    [SerializeField]private Image leftUnitView;
    [SerializeField]private Image rightUnitView;
    private int cellIndex = 0;
    private TavernController tavern;

    public void Init(int cellIndex, TavernController tavern)
    {
	    this.cellIndex = cellIndex;
	    this.tavern = tavern;
        var tavernPlaceData = PlayerData.DataResources.GetTavernPlaceData(cellIndex);
        // An empty cell or a unit that is not a creature leaves both sprites as they were.
        if (tavernPlaceData == null) return;
        var creatureData = tavernPlaceData.UnitData as CreatureGameUnitData;
        if(creatureData == null) return;
        leftUnitView.sprite = units.GetUnit(creatureData.GetId);
        rightUnitView.sprite = units.GetUnit(creatureData.GetId + 1);
    }

    protected override void OnPressYes()
    {
	     DordevelLocator.getPlugin().ShowRewardedVideoAd(OnAdSuccess, Close);
    }

    public void OnAdSuccess()
    {
	    // Read again here rather than kept from Init, so the swap uses whatever the cell holds
	    // when the ad finishes.
	    var tavernPlaceData = PlayerData.DataResources.GetTavernPlaceData(cellIndex);
	    if (tavernPlaceData == null) return;
	    var creatureData = tavernPlaceData.UnitData as CreatureGameUnitData;
	    if(creatureData == null) return;
        var nextId = creatureData.GetId + 1;
        PlayerData.DataResources.ClearPlaceAtTheTavern(cellIndex);
        PlayerData.DataResources.AddNewHeroToTavern(nextId, cellIndex);
        tavern.Refresh();
    }

}
