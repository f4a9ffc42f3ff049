/*
 * Connects activity protocol messages to the event bus: three server messages are re-raised as
 * local events, and a local award-request event is sent to the server.
 */
using SkyNet;
using Snake.Activity;

public class ActivityService : Service
{
    public ActivityService(Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        // Each incoming message type is mapped to the handler that re-raises it as an event, with
        // the message itself as the payload.
        m_client.addProtocol<AddSomeActivity_STC>(OnReceiveActivitySTC);
        m_client.addProtocol<UpdateActivity_STC>(OnUpdateActivitySTC);
        m_client.addProtocol<UpdateSubActivity_STC>(OnUpdateSubActivitySTC);
    }


    public override void RegisterEvents()
    {
        // Must be paired with UnRegisterEvent using the same handler, or the service stays
        // subscribed to the event.
        EventManager.Instance.RegisteEvent(EventType.SendGetActivityAward, SendGetActivityAward);
    }

    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.SendGetActivityAward, SendGetActivityAward);
    }

    private void OnReceiveActivitySTC(AddSomeActivity_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveActivityData, message);
    }

    private void OnUpdateActivitySTC(UpdateActivity_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.UpdateActivityData, message);
    }

    private void OnUpdateSubActivitySTC(UpdateSubActivity_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.UpdateSubActivityData, message);
    }


    private void SendGetActivityAward(object obj)
    {
        // The event payload must be a GetActivityReward_CTS; any other object makes this cast
        // throw InvalidCastException.
        GetActivityReward_CTS msg = (GetActivityReward_CTS)obj;
        m_client.sendServerMessage(msg, 2u);
    }

}
