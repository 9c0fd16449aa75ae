/*
 * A shuttle unit that draws its sprite and level from its ShuttleGameUnitData and shows in the
 * tavern how available the shuttle is. SetTavernState maps the saved busy state to a look: free is
 * fully opaque, while busy, working and autopilot are half transparent. Working also shows the
 * working marker, and autopilot shows both the autopilot and working markers. ClearUnit drops the
 * data, so Init must run again before any state method is used.
 */
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using UnityEngine;
using CoreScripts.BaseScripts;
using JetBrains.Annotations;

namespace Game.Units
{
    public class UnitShuttle : Unit
    {
        [SerializeField] private TextMesh level;
        [SerializeField] protected SpriteRenderer skin;
        [SerializeField] protected DataBaseOfUnits dataBaseOfUnits;
        [SerializeField] private GameObject autopilotStatus;
        [SerializeField] private GameObject workingStatus;
        
        private MaterialPropertyBlock fillMap;
        protected ShuttleGameUnitData ShuttleData;

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Shuttle;
        public override GameUnitData GetGameUnitData => ShuttleData;

        public override void Init(GameUnitData data)
        {
            ShuttleData = data as ShuttleGameUnitData;
            // Data that is not shuttle data leaves the unit's visuals as they were before.
            if (ShuttleData == null) return;
            skin.sprite = dataBaseOfUnits.GetUnit(ShuttleData.GetId);
            
            // The level caption is hidden whenever the database has this id; it shows the
            // one-based number otherwise, e.g. id 4 displays "5", also on a reused unit.
            level.gameObject.SetActive(!dataBaseOfUnits.IsUnitExistInDataBase(ShuttleData.GetId));
            level.text = $"{ShuttleData.GetId + 1}";

            fillMap = new MaterialPropertyBlock();
        }

        public override void ClearUnit()
        {
            ShuttleData = null;
        }

        public TypeGameUnitStates GetBusyState => ShuttleData.BusyState;
        
        /// <summary>
        /// Battle always uses the free look, whatever the busy state.
        /// </summary>
        public void SetBattleState()
        {
            SetLikeFree();
        }
        
        
        public void SetTavernState()
        {
            // GetTypeGameUnit is always Shuttle in this class, so the check matters only for a
            // subclass that overrides it.
            if (GetTypeGameUnit != TypeGameUnit.Shuttle) return;
            
            // Any state other than busy, working or autopilot falls back to the free look.
            if (ShuttleData.BusyState == TypeGameUnitStates.Busy) SetLikeBusy();
            else if (ShuttleData.BusyState == TypeGameUnitStates.Working) SetLikeWorking();
            else if (ShuttleData.BusyState == TypeGameUnitStates.Autopilot) SetLikeAutopilot();
            else SetLikeFree();
        }

        public void SetLikeFree()
        {
            skin.color = Color.white;
            // Only the alpha changes, so the level text keeps its own color.
            level.color = level.color.SetAlpha(1);
            workingStatus.SetActive(false);
            autopilotStatus.SetActive(false);
        }
        
        public void SetLikeBusy()
        {
            skin.color = new Color(1,1,1,0.5f);
            level.color = level.color.SetAlpha(0.5f);
            workingStatus.SetActive(false);
            autopilotStatus.SetActive(false);
        }
        
        public void SetLikeWorking()
        {
            SetLikeBusy();
            workingStatus.SetActive(true);
            autopilotStatus.SetActive(false);
        }
        
        public void SetLikeAutopilot()
        {
            SetLikeBusy();
            autopilotStatus.SetActive(true);
            workingStatus.SetActive(true);
        }
    }
}
