/*
 * Relays the Unity EventSystem begin-drag, drag and end-drag callbacks on this GameObject to plain
 * C# events. Other code can then subscribe to drag input without implementing the handler
 * interfaces itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace M4Editor.EventEditor
{
    /// <summary>
    /// 拖曳事件
    /// </summary>
    public class DragEventHandler : MonoBehaviour, IBeginDragHandler
        , IDragHandler, IEndDragHandler
    {
        public event System.Action<PointerEventData> OnBeginDragEvent
            , OnDragEvent, OnEndDragEvent;

        /// <summary>
        /// These are explicit interface implementations, so the EventSystem reaches them only
        /// through the interfaces. Each one raises its event only when it has subscribers.
        /// </summary>
        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            OnBeginDragEvent?.Invoke(eventData);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            OnDragEvent?.Invoke(eventData);
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            OnEndDragEvent?.Invoke(eventData);
        }
    }
}
