using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer events of one UI object, added to it by AddEventLister (or reused when it is already
/// there). Handlers stack: adding a handler again makes it run again on each event. With
/// isPlaySound the button click sound plays before the handler runs.
/// </summary>
public class MyUIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);

    private VoidDelegate onClick;
    private VoidDelegate onDown;
    private VoidDelegate onUp;

    public static void AddEventLister(GameObject go, my_UiEventType type, VoidDelegate handler, bool isPlaySound = true)
    {
        MyUIEventListener listener = go.GetComponent<MyUIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<MyUIEventListener>();
        }
        VoidDelegate call = handler;
        if (isPlaySound)
        {
            call = (GameObject sender) =>
            {
                SoundManager.Instance.PlaySoundEffect("Click");
                handler(sender);
            };
        }
        switch (type)
        {
            case my_UiEventType.click:
                listener.onClick += call;
                break;
            case my_UiEventType.down:
                listener.onDown += call;
                break;
            case my_UiEventType.up:
                listener.onUp += call;
                break;
        }
    }

    /// <summary>
    /// Buttons and other components are listened to on their GameObject.
    /// </summary>
    public static void AddEventLister(Component widget, my_UiEventType type, VoidDelegate handler, bool isPlaySound = true)
    {
        AddEventLister(widget.gameObject, type, handler, isPlaySound);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }
}
