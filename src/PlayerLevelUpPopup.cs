/*
 * Level-up popup that shows the new level, toggles two reward grids and a tavern-place marker from
 * the level-up data, and plays a sound once the open animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.Popups.Core.AnimatedPopups;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;

public class PlayerLevelUpPopup : ScaleGrowingPopup
{
    [SerializeField] private Text levelText;
    [SerializeField] private GameObject grid1;
    [SerializeField] private GameObject grid2;
    [SerializeField] private GameObject tavernPlace;
    [SerializeField] private SoundName levelUpSound;

    public void SetLevel(int newLevel, PlayerLevelUpData levelUpData)
    {
        levelText.text = string.Format(@"{0}", newLevel);

        bool has1 = levelUpData.NewTavernPlaceAdded || levelUpData.NewArmyPlaceAdded;
        bool has2 = levelUpData.DiamondsAdded;
        // Diamonds without a new army place are shown in the first grid alone, so a tavern place
        // plus diamonds turns on grid1 and the tavern marker but not grid2.
        if (!levelUpData.NewArmyPlaceAdded && levelUpData.DiamondsAdded)
        {
            has1 = true;
            has2 = false;
        }

        grid1.SetActive(has1);
        grid2.SetActive(has2);
        tavernPlace.SetActive(levelUpData.NewTavernPlaceAdded);
    }

    protected override void OnOpenWindowComplete()
    {
        base.OnOpenWindowComplete();
        SoundController.Play2D(levelUpSound);
    }
}
