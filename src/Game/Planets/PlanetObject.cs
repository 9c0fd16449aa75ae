using CoreScripts.PlayerData;
using Game.Units;
using UI.Popups.Controllers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Planets
{
    /// <summary>
    /// A planet in space. A tap opens the upgrade popup of IdPlanet.
    /// </summary>
    public class PlanetObject : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private DataBaseOfUnits planetsDataBase;
        [SerializeField] private SpriteRenderer planetRenderer;

        private GameScenePopupController popupController;

        public int IdPlanet { get; set; }

        public void Init(GameScenePopupController popupController)
        {
            this.popupController = popupController;
        }

        /// <summary>
        /// Shows the sprite of planet idPlanet; IdPlanet is left as it is.
        /// </summary>
        public void Refresh(int idPlanet)
        {
            planetRenderer.sprite = planetsDataBase.GetUnit(idPlanet);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            PlayerData.DataProgress.UsersPathData.SetPlanetAsTapped();
            popupController.OpenPlanetUpgradePopup(IdPlanet);
        }
    }
}
