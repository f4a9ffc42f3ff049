/*
 * Turns a drag into one swipe per press. A pointer press arms the handler; the first drag event
 * more than 2 units from the press point calls _move once, with false if the pointer moved right
 * and true otherwise, and then disarms it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class UGUI_Event : MonoBehaviour, IDragHandler, IPointerDownHandler
{
    public Action<bool> _move;

    private bool isCanDrag;

    public void OnDrag(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }

        if (Vector3.Distance(eventData.position, eventData.pressPosition) > 2)
        {
            if (eventData.position.x > eventData.pressPosition.x)
            {
                _move(false);
            }
            else
            {
                _move(true);
            }
            isCanDrag = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isCanDrag = true;
    }
}
