/*
 * Relays the start and end of a drag on this UI object to the BeginDragEvent and EndDragEvent
 * callbacks, and does nothing when the matching callback is unset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollController : UIBehaviour, IBeginDragHandler, IEndDragHandler
{
    public ScrollEvent EndDragEvent;
    public ScrollEvent BeginDragEvent;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (BeginDragEvent != null)
        {
            BeginDragEvent();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (EndDragEvent != null)
        {
            EndDragEvent();
        }
    }

    public delegate void ScrollEvent();
}
