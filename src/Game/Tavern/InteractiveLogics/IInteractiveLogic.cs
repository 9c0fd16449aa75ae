using UnityEngine.EventSystems;

namespace Game.Tavern.InteractiveLogics
{
    /// <summary>
    /// What a shipyard cell does with the pointer events that TavernCellInteractiveLogicWrapper hands on.
    /// </summary>
    public interface IInteractiveLogic
    {
        void OnClick(PointerEventData data);
        void OnStartDrag(PointerEventData data);
        void OnDragProcess(PointerEventData data);
        void OnEndDrag(PointerEventData data);
        void StopLogic();
    }
}
