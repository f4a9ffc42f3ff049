/*
 * Room voice-chat module. It forwards the chat-room login, rob and can-rob messages from the
 * server to EventManager, with the message as the argument. When CmdRobChat fires, it sends a rob
 * request to the current group.
 */
using System;
using Snake.RoomChat;
/// <summary>
/// 房间语音服务模块.
/// </summary>
public class RoomChatService : Service
{
	public RoomChatService(SkyNet.Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        m_client.addProtocol<LoginChatRoomData_STC>(OnLoginChatRoomData);
		m_client.addProtocol<RobChat_STC> (OnReceiveRobWheat);
		m_client.addProtocol<CanRobChat_STC>(OnReceiveAgainRobChat);
    }

	public override void RegisterEvents()
    {
		EventManager.Instance.RegisteEvent(EventType.CmdRobChat, OnCmdRobChat);
    }

	public override void UnRegisterEvent()
    {
		EventManager.Instance.RemoveEventHandel(EventType.CmdRobChat, OnCmdRobChat);
    }

	/// <summary>
	/// Ignores the event argument. The request carries NetWorkManager.GroupId and goes out as a
	/// group message to that same group.
	/// </summary>
	void OnCmdRobChat(System.Object obj)
	{
		RobChat_CTS _cts = new RobChat_CTS ();
		_cts.groupId = NetWorkManager.GroupId;
		m_client.sendGroupMessage(_cts,NetWorkManager.GroupId);
	}

    #region Protocal Callback
	void OnLoginChatRoomData(LoginChatRoomData_STC message)
    {
		EventManager.Instance.TriggerEvent (EventType.ReceiveJoinChatRoom, message);
    }

	void OnReceiveRobWheat(RobChat_STC message)
	{
		EventManager.Instance.TriggerEvent (EventType.ReceiveRobWheat, message);
	}

	void OnReceiveAgainRobChat(CanRobChat_STC message)
	{
		EventManager.Instance.TriggerEvent (EventType.ReceiveCanRobChat, message);
	}
    #endregion
}
