/*
 * Turns each error-code message from the server into a client reaction: a tip line, a one-button
 * dialog whose close callback retries login, an event for the loading, rename, queue or
 * connect-failure flows, or an immediate reconnect. AddProtocals must run on the client passed to
 * the constructor before any code can arrive. The event hooks are empty. OnReceiveErrorCode runs
 * two separate if-chains on the same code, so codes 10 to 14 both show a tip and log an analytics
 * event, while codes 15 and up are handled only by the second chain. A code that neither chain
 * matches, such as 37 or 42, has no effect.
 */
using System;

public class ErrorCodeService : Service
{
	/// <summary>
	/// Keeps the client for AddProtocals; nothing is registered until that method is called.
	/// </summary>
	public ErrorCodeService(SkyNet.Client client)
	{
		m_client = client;
	}
	public override void AddProtocals()
	{
		// Sends every ErrorCode_STC message to OnReceiveErrorCode. Without this call, no handler
		// here sees server errors.
		m_client.addProtocol<Snake.BasicTypes.ErrorCode_STC>(new SkyNet.Client.DelegateProtocolCallback<Snake.BasicTypes.ErrorCode_STC>(OnReceiveErrorCode));
	}
	/// <summary>
	/// No local events drive this service, so both event hooks are left empty.
	/// </summary>
	public override void RegisterEvents()
	{
	}
	public override void UnRegisterEvent()
	{
	}
	/// <summary>
	/// Dispatches on message.code. The first chain covers codes 0 to 14 and the second covers 10 to
	/// 41, so a code such as 12 matches in both. It shows the not-in-game tip and then logs a join
	/// failure.
	/// </summary>
	private void OnReceiveErrorCode(Snake.BasicTypes.ErrorCode_STC message)
	{
		if (message.code == 1)
		{
			// Code 1 opens a one-button dialog. Its end callback opens a fixed web address, then
			// opens the same dialog again with SetSureBtn(false). No end callback is given to that
			// second dialog here.
			ComonOneTipUI comonOneTipUI = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[]
			{
				LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL07"),
				LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM")
			});
			Action openSiteCallback = delegate
			{
				UnityEngine.Application.OpenURL("http://portal.example/");
				ComonOneTipUI comonOneTipUI2 = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[]
				{
					LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL07"),
					LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM")
				});
				comonOneTipUI2.SetSureBtn(false);
			};
			comonOneTipUI.mEndCallBack = openSiteCallback;
		}
		else if (message.code == 2)
		{
			// For code 2, ConnectSDK runs only when the dialog ends, and always in automatic login
			// mode.
			ComonOneTipUI comonOneTipUI3 = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[]
			{
				LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL06"),
				LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM")
			});
			Action autoLoginCallback = delegate
			{
				GameManager.Instance.ConnectSDK(LoginMode.auto);
			};
			comonOneTipUI3.mEndCallBack = autoLoginCallback;
			// Raised as soon as the code arrives, not from the callback. LoadingFinish listeners
			// therefore receive false before the player answers the dialog.
			EventManager.Instance.TriggerEvent(EventType.LoadingFinish, false);
		}
		else if (message.code == 3)
		{
			// Code 3 shows the repetition tip and then raises ChangeName with false.
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_REPETITION"));
			EventManager.Instance.TriggerEvent(EventType.ChangeName, false);
		}
		else if (message.code == 4)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_BIDINGUSER_REPETITION"));
		}
		else if (message.code == 5 || message.code == 0)
		{
			// Codes 0 and 5 show no text of their own. They raise kConnectFaile with
			// Connect_Error, so listeners of that event handle them as a connect error.
			EventManager.Instance.TriggerEvent(EventType.kConnectFaile, SkyNet.Client.Event.Connect_Error);
		}
		else if (message.code == 6)
		{
			ComonOneTipUI comonOneTipUI4 = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[]
			{
				LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL05"),
				LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM")
			});
			// Code 6 retries with GlobalData.playerData.mTryLonginMode. The delegate reads that
			// field when the dialog ends, not when the code arrives, so a mode changed in between
			// is the one used.
			Action retryLoginCallback = delegate
			{
				GameManager.Instance.ConnectSDK(GlobalData.playerData.mTryLonginMode);
			};
			comonOneTipUI4.mEndCallBack = retryLoginCallback;
			EventManager.Instance.TriggerEvent(EventType.LoadingFinish, false);
		}
		else if (message.code == 7)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_NOTFOUNDID"));
		}
		else if (message.code == 8)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_ERROE_FULLLIST"));
		}
		else if (message.code == 9)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_INFO_LIKED"));
		}
		else if (message.code == 10)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_POPUP_GRADINGGAP"));
		}
		else if (message.code == 11)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_INFO_JOIN_CLOSEEND"));
		}
		else if (message.code == 12)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_INFO_JOIN_NOTINGAME"));
		}
		else if (message.code == 13)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_INFO_JOIN_FULLROON"));
		}
		else if (message.code == 14)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_POPUP_HIGHERTIER"));
		}
		// For codes 10 to 14, the second chain logs the join-game failure using the localized tip
		// text, so the logged value depends on the player's language. It pairs with the
		// othersinfo-joingame-click event that FriendSeveice logs when the join request is sent.
		if (message.code == 10)
		{
			MySkyNet.OnDlogCustomEvent("othersinfo-joingame-fail", LanguageTextManager.GetString("IDS_FRIEND_POPUP_GRADINGGAP"), string.Empty, string.Empty);
		}
		else if (message.code == 11)
		{
			MySkyNet.OnDlogCustomEvent("othersinfo-joingame-fail", LanguageTextManager.GetString("IDS_FRIEND_INFO_JOIN_CLOSEEND"), string.Empty, string.Empty);
		}
		else if (message.code == 12)
		{
			MySkyNet.OnDlogCustomEvent("othersinfo-joingame-fail", LanguageTextManager.GetString("IDS_FRIEND_INFO_JOIN_NOTINGAME"), string.Empty, string.Empty);
		}
		else if (message.code == 13)
		{
			MySkyNet.OnDlogCustomEvent("othersinfo-joingame-fail", LanguageTextManager.GetString("IDS_FRIEND_INFO_JOIN_FULLROON"), string.Empty, string.Empty);
		}
		else if (message.code == 14)
		{
			MySkyNet.OnDlogCustomEvent("othersinfo-joingame-fail", LanguageTextManager.GetString("IDS_FRIEND_POPUP_HIGHERTIER"), string.Empty, string.Empty);
		}
		else if (message.code == 15)
		{
			// Codes 15 and 16 pass the login queue state to ShowQueueLogin: queue for 15, full for
			// 16. Both then end loading with false, as codes 2 and 6 do.
			EventManager.Instance.TriggerEvent(EventType.ShowQueueLogin, eQueueLogingState.queue);
			EventManager.Instance.TriggerEvent(EventType.LoadingFinish, false);
		}
		else if (message.code == 16)
		{
			EventManager.Instance.TriggerEvent(EventType.ShowQueueLogin, eQueueLogingState.full);
			EventManager.Instance.TriggerEvent(EventType.LoadingFinish, false);
		}
		else if (message.code == 17)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TREASURE_BOX_ERROR1"));
		}
		else if (message.code == 18)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TREASURE_BOX_ERROR2"));
		}
		else if (message.code == 19)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TREASURE_BOX_ERROR3"));
		}
		else if (message.code == 20)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_MAIL_IDWRONGTIPS"));
		}
		else if (message.code == 21)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_RECONNECTING_GAMEOVERTIPS21"));
		}
		else if (message.code == 22)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_WXUNFOLLOW"));
		}
		else if (message.code == 23)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_QQUNFOLLOW"));
		}
		else if (message.code == 24)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_TEAMFULL"));
		}
		else if (message.code == 25)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR01"));
		}
		else if (message.code == 26)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR02"));
		}
		else if (message.code == 27)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR03"));
		}
		else if (message.code == 28)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_NOSTARTGAME"));
		}
		else if (message.code == 29)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR29"));
		}
		else if (message.code == 30)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR30"));
		}
		else if (message.code == 31)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR31"));
		}
		else if (message.code == 32)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR32"));
		}
		else if (message.code == 33)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR33"));
		}
		else if (message.code == 34)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR34"));
		}
		else if (message.code == 35)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR35"));
		}
		else if (message.code == 36)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR36"));
		}
		else if (message.code == 38)
		{
			// Code 38 reconnects in automatic mode at once, with no dialog or tip.
			GameManager.Instance.ConnectSDK(LoginMode.auto);
		}
		else if (message.code == 39)
		{
			// Codes 39 and 40 show the same text.
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SPECTATORS_WARNING_CANNOTJOIN"));
		}
		else if (message.code == 40)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SPECTATORS_WARNING_CANNOTJOIN"));
		}
		else if (message.code == 41)
		{
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_ERROR41"));
		}
	}
}
