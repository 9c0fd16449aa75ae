/*
 * A Unity component that receives click and drag events on a tavern cell and forwards each one to
 * the current IInteractiveLogic, ignoring them while none is set. Init must run before SetNewSize,
 * because Init finds the child BoxCollider2D that SetNewSize resizes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    public class TavernCellInteractiveLogicWrapper : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private BoxCollider2D boxCollider;
        private IInteractiveLogic interactiveLogic;

        public void Init()
        {
            boxCollider = GetComponentInChildren<BoxCollider2D>();
        }

        public void SetNewSize(Vector2 newSize)
        {
            boxCollider.size = newSize;
        }
        
        public void SetNewInteractiveLogic(IInteractiveLogic interactiveLogic)
        {
            this.interactiveLogic = interactiveLogic;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            interactiveLogic?.OnClick(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            interactiveLogic?.OnStartDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            interactiveLogic?.OnDragProcess(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            interactiveLogic?.OnEndDrag(eventData);
        }

        /// <summary>
        /// The current logic is stopped before it is forgotten, so a logic that subscribed to
        /// events can detach first.
        /// </summary>
        public void StopLogic()
        {
            interactiveLogic?.StopLogic();
            interactiveLogic = null;
        }
    }
}
