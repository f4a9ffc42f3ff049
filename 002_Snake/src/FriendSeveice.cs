/// <summary>
/// Relays friend and player requests between the in-game event system and the server in both
/// directions. Outgoing: RegisterEvents hooks nine request events. Each handler builds or casts a
/// client-to-server message from the event payload and sends it with the same second argument, 2u.
/// Incoming: AddProtocals binds fourteen server messages. List and state changes update the shared
/// FriendData held by GameDataMgr before raising refresh events, while lookup replies are passed on
/// as event payloads unchanged. AddProtocals and RegisterEvents must both run for a request to get
/// its answer, and UnRegisterEvent undoes only the event side.
/// </summary>
public class FriendSeveice : Service
{
	public FriendSeveice(SkyNet.Client client)
	{
		m_client = client;
	}
	/// <summary>
	/// These protocol bindings stay in place when UnRegisterEvent runs, so server messages keep
	/// updating FriendData after the event hooks are removed.
	/// </summary>
	public override void AddProtocals()
	{
		m_client.addProtocol<Snake.Friend.AskFriendListData_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.AskFriendListData_STC>(OnReceiveFriendListData));
		m_client.addProtocol<Snake.Friend.FriendListDataChange_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.FriendListDataChange_STC>(OnReceiveFriendListDataChange));
		m_client.addProtocol<Snake.Friend.CheckPlayerInfo_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.CheckPlayerInfo_STC>(OnReceivCheckPlayerInfo));
		m_client.addProtocol<Snake.Friend.ModifyFriendState_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.ModifyFriendState_STC>(OnReceivModifyFriendSubscriptionState));
		m_client.addProtocol<Snake.Friend.CheckPlayerHistoryStandings_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.CheckPlayerHistoryStandings_STC>(OnReceivCheckPlayerHistoryStandings));
		m_client.addProtocol<Snake.Friend.SubscriptionRemindData_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.SubscriptionRemindData_STC>(OnReceivSubscriptionRemindData));
		m_client.addProtocol<Snake.Friend.DeleteFriend_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.DeleteFriend_STC>(OnReceivDeleteFriend));
		m_client.addProtocol<Snake.Friend.FriendFlagChanged_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.FriendFlagChanged_STC>(OnReceivFriendFlagChanged));
		m_client.addProtocol<Snake.Friend.CheckOpponentListData_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.CheckOpponentListData_STC>(OnReceivCheckOpponentListData));
		m_client.addProtocol<Snake.Friend.ReceivePlayerIdToOpenId_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.ReceivePlayerIdToOpenId_STC>(OnReceivReceivePlayerIdToOpenId));
		m_client.addProtocol<Snake.Friend.FindPlayerId_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.FindPlayerId_STC>(OnReceivFindPlayerId));
		m_client.addProtocol<Snake.Friend.ModifyFriendType_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.ModifyFriendType_STC>(OnReceivModifyModifyFriendType));
		m_client.addProtocol<Snake.Friend.PlayerPraise_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.PlayerPraise_STC>(OnReceivPlayerPraise));
		m_client.addProtocol<Snake.Friend.MSDKFriendListChanged_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.Friend.MSDKFriendListChanged_STC>(OnReceivMSDKFriendListChanged));
	}
	/// <summary>
	/// Each handler fixes the payload type its event must carry. Info, standings, open-id, find and
	/// praise requests need a boxed ulong player id. Flag, join and friend-list-change requests
	/// need a ready-made message object. The opponent-list request needs nothing.
	/// </summary>
	public override void RegisterEvents()
	{
		EventManager.Instance.RegisteEvent(EventType.AskCheckPlayerInfo, new EventDelegate(OnCmdAskPlayerInfo));
		EventManager.Instance.RegisteEvent(EventType.ModificationPlayerFlag, new EventDelegate(OnCmdModificationPlayerFlag));
		EventManager.Instance.RegisteEvent(EventType.AskCheckHistoryStandingsInfo, new EventDelegate(OnCmdAskCheckHistoryStandingsInfo));
		EventManager.Instance.RegisteEvent(EventType.AskCheckOpponentListData, new EventDelegate(OnCmdCheckOpponentListData));
		EventManager.Instance.RegisteEvent(EventType.AskPlayerToOpenId, new EventDelegate(OnCmdPlayerToOpenId));
		EventManager.Instance.RegisteEvent(EventType.AskFindPlayer, new EventDelegate(OnCmdFindPlayerId));
		EventManager.Instance.RegisteEvent(EventType.AskJoinGame, new EventDelegate(OnCmdJoinGame));
		EventManager.Instance.RegisteEvent(EventType.AskPlayerPraise, new EventDelegate(OnCmdPlayerPraise));
		EventManager.Instance.RegisteEvent(EventType.AskMSDKFriendListChanged, new EventDelegate(OnCmdMSDKFriendListChanged));
	}
	public override void UnRegisterEvent()
	{
		// Fresh delegates are passed here. C# treats two delegates over the same method and
		// instance as equal, which lets them match the ones added in RegisterEvents.
		EventManager.Instance.RemoveEventHandel(EventType.AskCheckPlayerInfo, new EventDelegate(OnCmdAskPlayerInfo));
		EventManager.Instance.RemoveEventHandel(EventType.ModificationPlayerFlag, new EventDelegate(OnCmdModificationPlayerFlag));
		EventManager.Instance.RemoveEventHandel(EventType.AskCheckHistoryStandingsInfo, new EventDelegate(OnCmdAskCheckHistoryStandingsInfo));
		EventManager.Instance.RemoveEventHandel(EventType.AskCheckOpponentListData, new EventDelegate(OnCmdCheckOpponentListData));
		EventManager.Instance.RemoveEventHandel(EventType.AskPlayerToOpenId, new EventDelegate(OnCmdPlayerToOpenId));
		EventManager.Instance.RemoveEventHandel(EventType.AskFindPlayer, new EventDelegate(OnCmdFindPlayerId));
		EventManager.Instance.RemoveEventHandel(EventType.AskJoinGame, new EventDelegate(OnCmdJoinGame));
		EventManager.Instance.RemoveEventHandel(EventType.AskPlayerPraise, new EventDelegate(OnCmdPlayerPraise));
		EventManager.Instance.RemoveEventHandel(EventType.AskMSDKFriendListChanged, new EventDelegate(OnCmdMSDKFriendListChanged));
	}
	private void OnCmdAskPlayerInfo(object obj)
	{
		Snake.Friend.CheckPlayerInfo_CTS checkPlayerInfo_CTS = new Snake.Friend.CheckPlayerInfo_CTS();
		// Unboxing needs an exactly boxed ulong. An int 5 boxed as object throws
		// InvalidCastException here, and a null payload throws NullReferenceException, before
		// anything is sent.
		checkPlayerInfo_CTS.playerId = (ulong)obj;
		m_client.sendServerMessage<Snake.Friend.CheckPlayerInfo_CTS>(checkPlayerInfo_CTS, 2u);
	}
	private void OnCmdModificationPlayerFlag(object obj)
	{
		// The caller builds the whole request, so this handler only casts and forwards it. A
		// payload of any other type throws InvalidCastException.
		Snake.Friend.ModifyFriendState_CTS cmsg = (Snake.Friend.ModifyFriendState_CTS)obj;
		m_client.sendServerMessage<Snake.Friend.ModifyFriendState_CTS>(cmsg, 2u);
	}
	private void OnCmdAskCheckHistoryStandingsInfo(object obj)
	{
		Snake.Friend.CheckPlayerHistoryStandings_CTS checkPlayerHistoryStandings_CTS = new Snake.Friend.CheckPlayerHistoryStandings_CTS();
		checkPlayerHistoryStandings_CTS.playerId = (ulong)obj;
		m_client.sendServerMessage<Snake.Friend.CheckPlayerHistoryStandings_CTS>(checkPlayerHistoryStandings_CTS, 2u);
	}
	private void OnCmdCheckOpponentListData(object obj)
	{
		// The event payload is ignored; the request is sent with no fields set.
		Snake.Friend.CheckOpponentListData_CTS cmsg = new Snake.Friend.CheckOpponentListData_CTS();
		m_client.sendServerMessage<Snake.Friend.CheckOpponentListData_CTS>(cmsg, 2u);
	}
	private void OnCmdPlayerToOpenId(object obj)
	{
		// Same boxed-ulong rule as OnCmdAskPlayerInfo. The answer comes back through
		// OnReceivReceivePlayerIdToOpenId.
		ulong playerId = (ulong)obj;
		Snake.Friend.GetPlayerIdToOpenId_CTS getPlayerIdToOpenId_CTS = new Snake.Friend.GetPlayerIdToOpenId_CTS();
		getPlayerIdToOpenId_CTS.playerId = playerId;
		m_client.sendServerMessage<Snake.Friend.GetPlayerIdToOpenId_CTS>(getPlayerIdToOpenId_CTS, 2u);
	}
	private void OnCmdFindPlayerId(object obj)
	{
		// The reply arrives as FindPlayerId_STC and is raised whole as RefreshFindPlayerId.
		ulong playerId = (ulong)obj;
		Snake.Friend.FindPlayerId_CTS findPlayerId_CTS = new Snake.Friend.FindPlayerId_CTS();
		findPlayerId_CTS.playerId = playerId;
		m_client.sendServerMessage<Snake.Friend.FindPlayerId_CTS>(findPlayerId_CTS, 2u);
	}
	private void OnCmdJoinGame(object obj)
	{
		Snake.Friend.JoinGame_CTS cmsg = (Snake.Friend.JoinGame_CTS)obj;
		m_client.sendServerMessage<Snake.Friend.JoinGame_CTS>(cmsg, 2u);
		// The click is logged right after the send, without waiting for a result. A refusal comes
		// back later as error codes 10 to 14, which ErrorCodeService logs as
		// othersinfo-joingame-fail.
		MySkyNet.OnDlogCustomEvent("othersinfo-joingame-click", string.Empty, string.Empty, string.Empty);
	}
	private void OnCmdPlayerPraise(object obj)
	{
		// Answered by PlayerPraise_STC, which reaches listeners as RefreshPlayerPraise.
		Snake.Friend.PlayerPraise_CTS cmsg = new Snake.Friend.PlayerPraise_CTS
		{
			playerId = (ulong)obj
		};
		m_client.sendServerMessage<Snake.Friend.PlayerPraise_CTS>(cmsg, 2u);
	}
	private void OnCmdMSDKFriendListChanged(object obj)
	{
		Snake.Friend.MSDKFriendListChanged_CTS cmsg = (Snake.Friend.MSDKFriendListChanged_CTS)obj;
		m_client.sendServerMessage<Snake.Friend.MSDKFriendListChanged_CTS>(cmsg, 2u);
	}
	private void OnReceiveFriendListData(Snake.Friend.AskFriendListData_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// Hands the full list from the server to FriendData; no refresh event is raised here.
		gameData.RefreshFriendData(message);
	}
	private void OnReceiveFriendListDataChange(Snake.Friend.FriendListDataChange_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// FriendData is changed before the two events fire, so listeners that read it see the new
		// entry. RefreshModificationPlayerFlag carries the changed player's id, taken from
		// message.friendData.
		gameData.ChangeFriendData(message);
		EventManager.Instance.TriggerEvent(EventType.RefreshFriendPlaneMessage, null);
		EventManager.Instance.TriggerEvent(EventType.RefreshModificationPlayerFlag, message.friendData.playerId);
	}
	private void OnReceivCheckPlayerInfo(Snake.Friend.CheckPlayerInfo_STC message)
	{
		// Lookups like this are not stored in FriendData; the whole message becomes the event
		// payload.
		EventManager.Instance.TriggerEvent(EventType.RefreshCheckPlayerInfoMessage, message);
	}
	private void OnReceivCheckPlayerHistoryStandings(Snake.Friend.CheckPlayerHistoryStandings_STC message)
	{
		EventManager.Instance.TriggerEvent(EventType.RefreshHistoryStandingsMessage, message);
	}
	private void OnReceivSubscriptionRemindData(Snake.Friend.SubscriptionRemindData_STC message)
	{
		EventManager.Instance.TriggerEvent(EventType.SubscriptionRemindDataMessage, message);
	}
	private void OnReceivModifyFriendSubscriptionState(Snake.Friend.ModifyFriendState_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// Only the stored subscription state changes; no refresh event follows.
		gameData.ChangeFriendSubscriptionState(message);
	}
	private void OnReceivModifyModifyFriendType(Snake.Friend.ModifyFriendType_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// Same update-then-notify order as the list-change handler, but the id comes straight from
		// the message.
		gameData.ChangeFriendType(message);
		EventManager.Instance.TriggerEvent(EventType.RefreshFriendPlaneMessage, null);
		EventManager.Instance.TriggerEvent(EventType.RefreshModificationPlayerFlag, message.playerId);
	}
	private void OnReceivDeleteFriend(Snake.Friend.DeleteFriend_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// Removes the entry by player id, then refreshes the panel and the flag display for that
		// id.
		gameData.DelectFriend(message.playerId);
		EventManager.Instance.TriggerEvent(EventType.RefreshFriendPlaneMessage, null);
		EventManager.Instance.TriggerEvent(EventType.RefreshModificationPlayerFlag, message.playerId);
	}
	private void OnReceivFriendFlagChanged(Snake.Friend.FriendFlagChanged_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// Unlike the type-change and delete handlers, this one raises only the panel refresh, not
		// RefreshModificationPlayerFlag.
		gameData.FriendTypeChanged(message.playerId, message.type);
		EventManager.Instance.TriggerEvent(EventType.RefreshFriendPlaneMessage, null);
	}
	private void OnReceivCheckOpponentListData(Snake.Friend.CheckOpponentListData_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// Builds the rival entries from message.friendDatas before RefreshOpponentListData is
		// raised with true, so its listeners find them ready.
		gameData.CreateRivalData(message.friendDatas);
		EventManager.Instance.TriggerEvent(EventType.RefreshOpponentListData, true);
	}
	private void OnReceivReceivePlayerIdToOpenId(Snake.Friend.ReceivePlayerIdToOpenId_STC message)
	{
		// Only the openId field is passed on, not the whole message.
		EventManager.Instance.TriggerEvent(EventType.RefreshPlayerToOpenId, message.openId);
	}
	private void OnReceivFindPlayerId(Snake.Friend.FindPlayerId_STC message)
	{
		EventManager.Instance.TriggerEvent(EventType.RefreshFindPlayerId, message);
	}
	private void OnReceivPlayerPraise(Snake.Friend.PlayerPraise_STC message)
	{
		EventManager.Instance.TriggerEvent(EventType.RefreshPlayerPraise, message);
	}
	private void OnReceivMSDKFriendListChanged(Snake.Friend.MSDKFriendListChanged_STC message)
	{
		FriendData gameData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		// The server's MSDKFriendListChanged_STC message updates FriendData without raising any
		// event.
		gameData.MSDKFriendListChanged(message);
	}
}
