using System.Collections.Generic;

/// <summary>
/// Handler of a game event; the argument is whatever the sender passed to TriggerEvent.
/// </summary>
public delegate void EventDelegate(object param);

/// <summary>
/// Game-wide events: handlers are registered per EventType and called in the order they were added.
/// Adding the same handler twice makes it run twice per trigger.
/// </summary>
public class EventManager
{
    private static EventManager m_instance;

    public static EventManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EventManager();
            }
            return m_instance;
        }
    }

    private Dictionary<EventType, List<EventDelegate>> m_dicHandlers = new Dictionary<EventType, List<EventDelegate>>();

    public void RegisteEvent(EventType type, EventDelegate handler)
    {
        List<EventDelegate> handlers;
        if (!m_dicHandlers.TryGetValue(type, out handlers))
        {
            handlers = new List<EventDelegate>();
            m_dicHandlers.Add(type, handlers);
        }
        handlers.Add(handler);
    }

    public void RemoveEventHandel(EventType type, EventDelegate handler)
    {
        List<EventDelegate> handlers;
        if (m_dicHandlers.TryGetValue(type, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    public void TriggerEvent(EventType type, object param = null)
    {
        List<EventDelegate> handlers;
        if (!m_dicHandlers.TryGetValue(type, out handlers) || handlers.Count == 0)
        {
            return;
        }
        // Handlers may register or remove handlers while they run, so the call goes over a copy:
        // a handler added now waits for the next trigger, and one removed now is not called.
        EventDelegate[] calls = handlers.ToArray();
        for (int i = 0; i < calls.Length; i++)
        {
            if (handlers.Contains(calls[i]))
            {
                calls[i](param);
            }
        }
    }
}
