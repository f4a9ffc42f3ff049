/*
 * Moves a UI rectangle by the pointer's drag delta and records whether the current press turned
 * into a drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖动面板：拖动时移动target（默认自身），拖动结束前IsInDragMode为真，
/// 以便松手时的点击能分辨出是拖动而不是点按
/// </summary>
public class DragControl : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    public RectTransform target;

    private bool m_isInDragMode;

    public bool IsInDragMode
    {
        get { return m_isInDragMode; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Each new press clears the flag, so a plain tap reads as not dragging.
        m_isInDragMode = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_isInDragMode = true;
        if (target == null)
        {
            // With no target assigned, the object's own RectTransform is used and kept for later
            // drags.
            target = GetComponent<RectTransform>();
        }
        target.localPosition += new Vector3(eventData.delta.x, eventData.delta.y);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_isInDragMode = false;
    }
}
