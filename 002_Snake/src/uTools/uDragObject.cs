/*
 * Moves a UI element by the pointer's drag delta on each drag event, adding the delta as is to the
 * target's localPosition. When target is unset, cacheTarget falls back to this object's
 * RectTransform and stores it in target.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
    /// <summary>
    /// Attached this script can dragging eventSystem.
    /// </summary>
    [AddComponentMenu("uTools/Internal/Drag Object(uTools)")]
    public class uDragObject : MonoBehaviour, IDragHandler
    {
        public RectTransform target;

        RectTransform cacheTarget {
            get {
                if (target == null)
                    target = GetComponent<RectTransform>();
                return target;
            }
        }


        public void OnDrag (PointerEventData eventData)
        {
            var rectTransform = cacheTarget;
            rectTransform.localPosition += new Vector3(eventData.delta.x, eventData.delta.y);
        }
    }
}
