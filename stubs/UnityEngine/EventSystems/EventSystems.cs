// Stand-in for UnityEngine.EventSystems (Unity is not on this machine): pointer event data, the handler
// interfaces, and ExecuteEvents.Execute, which the host calls to deliver a click or a drag to an object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>Screen position in pixels.</summary>
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (handler, data) => handler.OnPointerClick((PointerEventData)data);

        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } =
            (handler, data) => handler.OnBeginDrag((PointerEventData)data);

        public static EventFunction<IDragHandler> dragHandler { get; } =
            (handler, data) => handler.OnDrag((PointerEventData)data);

        public static EventFunction<IEndDragHandler> endDragHandler { get; } =
            (handler, data) => handler.OnEndDrag((PointerEventData)data);

        /// <summary>
        /// Calls the function on every component of target that implements T and is active and enabled;
        /// an exception is logged. True when one was found.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            foreach (var c in target.components)
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(handler);
            foreach (var handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }

            return handlers.Count > 0;
        }
    }
}
