/*
 * Connects the game's event bus to the SkyNet client for spectating. The Send* handlers are
 * registered on named events; they build or forward request messages and send them either with
 * sendServerMessage and 2u, or to the group held in NetWorkManager.GroupId. The On* handlers are
 * registered as protocols and re-raise incoming replies as events. StartWatch_STC is the only
 * reply that changes shared state: it stores the group id and observer team before listeners are
 * told. Because of that, later group sends for ready, chat and leave go to the group joined last.
 */
using UnityEngine;
using Snake.WatchSystem;
public class WatchService : Service
{
	
	public WatchService(SkyNet.Client client)
    {
        m_client = client;
    }
    public override void AddProtocals()
    {
        // Each message type is mapped to one handler, which the client calls whenever a message of
        // that type arrives.
        m_client.addProtocol<WatchCommend_STC>(OnReceiveWatchCommend);
        m_client.addProtocol<StartWatch_STC>(OnReceiveStartWatchSTC);
        m_client.addProtocol<WatchMessage_STC>(OnReceiveWatchMessageSTC);
        m_client.addProtocol<LeaveWatch_STC>(OnReceiveLeaveWatch);
    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.SendGetWatchCommend, SendGetWatchCommend);
        EventManager.Instance.RegisteEvent(EventType.SendWatchMessage, SendWatchMessage);
        EventManager.Instance.RegisteEvent(EventType.SendJoinWatch, SendJoinWatch);
        EventManager.Instance.RegisteEvent(EventType.SendLeaveWatch, SendLeaveWatch);
        EventManager.Instance.RegisteEvent(EventType.SendWatchReady, SendWatchReady);
    }

    public override void UnRegisterEvent()
    {
        // This list must match RegisterEvents exactly, because removal needs the same method
        // groups to detach each handler.
        EventManager.Instance.RemoveEventHandel(EventType.SendGetWatchCommend, SendGetWatchCommend);
		EventManager.Instance.RemoveEventHandel(EventType.SendWatchMessage, SendWatchMessage);
        EventManager.Instance.RemoveEventHandel(EventType.SendJoinWatch, SendJoinWatch);
        EventManager.Instance.RemoveEventHandel(EventType.SendLeaveWatch, SendLeaveWatch);
        EventManager.Instance.RemoveEventHandel(EventType.SendWatchReady, SendWatchReady);
    }

    void SendGetWatchCommend(object obj)
    {
        WatchCommend_CTS msg = new WatchCommend_CTS();
        m_client.sendServerMessage(msg, 2u);
    }

    void SendLeaveWatch(object obj)
    {
        LeaveWatch_CTS msg = new LeaveWatch_CTS();
        m_client.sendGroupMessage(msg, NetWorkManager.GroupId);
    }
    void SendJoinWatch(object obj)
    {
        // The event payload must already be a JoinWatch_CTS; any other object makes the cast throw
        // InvalidCastException.
        JoinWatch_CTS msg = (JoinWatch_CTS)obj;
        m_client.sendServerMessage(msg, 2u);
    }
    void SendWatchReady(object obj)
    {
        WatchReady_CTS msg = new WatchReady_CTS();
        m_client.sendGroupMessage(msg, NetWorkManager.GroupId);
    }
	void SendWatchMessage(object obj)
    {
        WatchMessage_CTS msg = (WatchMessage_CTS) obj;
		m_client.sendGroupMessage(msg, NetWorkManager.GroupId);
    }
    void OnReceiveWatchCommend(WatchCommend_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveWatchCommendData, message);
    }
    void OnReceiveStartWatchSTC(StartWatch_STC message)
    {
        // The group id and team are stored before the event fires, so listeners and every later
        // group send already target the new group.
        NetWorkManager.GroupId = message.groupId;
        GlobalData.playerData.mObserverTeamId = (TeamID)message.teamId;
        EventManager.Instance.TriggerEvent(EventType.ReceiveStartWatch, message);
    }
    void OnReceiveWatchMessageSTC(WatchMessage_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveWatchMessage, message);
    }

    void OnReceiveLeaveWatch(LeaveWatch_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveLeaveWatch, message);
    }
}
