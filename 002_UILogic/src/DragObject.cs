/*
 * Lets a UI element follow the pointer while Draggable is set: each drag phase raises its
 * DragCallBack event, the begin and move phases reposition the object under the pointer, and
 * isDrag reports whether a drag is underway.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// A serializable UnityEvent subclass, so the generic event carrying PointerEventData can be wired
/// in the inspector.
/// </summary>
[System.Serializable]
public class DragCallBack : UnityEvent<PointerEventData>
{
}
public class DragObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public DragCallBack OnStartDrag;
    public DragCallBack OnDragging;
    public DragCallBack OnDragFinish;

    public bool isDrag { get { return Dragging; } }


    public bool Draggable;


    

    private bool Dragging;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!Draggable)
            return;
        Dragging = true;
        OnStartDrag.Invoke(eventData);        

        // An index past the end places the object last among its siblings, so it draws above them
        // while dragged.
        transform.SetSiblingIndex(int.MaxValue);
        SetDraggedPosition(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!Draggable)
            return;
        OnDragging.Invoke(eventData);
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!Draggable)
            return;
        Dragging = false;
        OnDragFinish.Invoke(eventData);
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        // Converts the screen position into the parent's local space so the object follows the
        // pointer; a parent that is not a RectTransform takes the screen position as it is.
        RectTransform parent = transform.parent as RectTransform;
        Vector2 localPoint = data.position;
        if (parent == null || RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, data.position, data.pressEventCamera, out localPoint))
            transform.localPosition = localPoint;
    }
}
