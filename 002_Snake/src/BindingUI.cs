/*
 * Shows a window for binding the current player's account by QQ or WeChat SDK login, or by opening
 * a separate account-login window. Open subscribes to the SDK login success and failure delegates
 * and to two EventManager events, and Close removes all four, so these handlers only run while the
 * window is open. A successful SDK login turns the returned mode into that mode's openID and
 * raises IsBindingAccounts. The IsBindingAccountsResult answer then closes the window, and either
 * asks the player to confirm through a common tip or reports BindingAccounts as false at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

public class BindingUI : MyWndBase {

	public DynamicIcon		mPlayerIcon;
	public Text				mPlayerName;
	public GameObject		mPhoneLoginBtn;
	public GameObject		mPriroNorLoginBtn;
	public GameObject		mQQLoginBtn;
	public GameObject		mWxLoginBtn;
	public GameObject		mAccountBindingBtn;
	public GameObject		mCloseBtn;

	public Text				mTitle_text;
	public Text				mDes_text;
	public Text				mOtherLogin_text;
	public Text				mQQLogin_text;
	public Text				mWxLogin_text;

	public override void AddWidgetListener () {
		MyUIEventListener.AddEventLister (mPhoneLoginBtn, 	my_UiEventType.click, OnPhoneLoginBtn);
		MyUIEventListener.AddEventLister (mPriroNorLoginBtn, 	my_UiEventType.click, OnPriroNorLoginBtn);
		MyUIEventListener.AddEventLister (mQQLoginBtn, 	my_UiEventType.click, OnQQLoginBtn);
		MyUIEventListener.AddEventLister (mWxLoginBtn, 	my_UiEventType.click, OnWxLoginBtn);
		MyUIEventListener.AddEventLister (mAccountBindingBtn, 	my_UiEventType.click, OnAccountBindingBtn);
		MyUIEventListener.AddEventLister (mCloseBtn.gameObject, my_UiEventType.click, OnCloseBtn);
	}

	#region logic callback

	void OnPhoneLoginBtn(GameObject go) {

	}

	void OnPriroNorLoginBtn(GameObject go) {
	
	}

	void OnAccountBindingBtn(GameObject go) {
		MyWndManager.Instance.Open(MyWndID.AccountLoginUI);
		MySkyNet.OnDlogCustomEvent("idslogin-click", string.Empty, string.Empty, string.Empty);
	}
	
	void OnQQLoginBtn(GameObject go) {
		// player my sdk login 
		Msdk_SkyNet.Instance.Login (LoginMode.qq);

		// The loading image stays up until SDKBindlingFaile or the next Open calls
		// CloseLoadingImg.
		ShowLoadingImg();

		MySkyNet.OnDlogCustomEvent("qqlogin-click", string.Empty, string.Empty, string.Empty);
	}

	void OnWxLoginBtn(GameObject go) {
		// Open already hides this button without WeChat, but the click is checked again and a tip
		// is shown instead of starting the login.
		if (!MySkyNet.isInstalledWeChat ()) {
			MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_LOGINUI_NOWECHAT"));
			return ;
		}
		
		// player my sdk login 
		Msdk_SkyNet.Instance.Login (LoginMode.wx);

		ShowLoadingImg();

		MySkyNet.OnDlogCustomEvent("wxlogin-click", string.Empty, string.Empty, string.Empty);
	}
	
	void OnCloseBtn(GameObject go) {
		Close ();
	}

	// sdk 绑定返回(已有账号)
	void SDKBindlingSuccess(string str) {
		// The string carries the LoginMode as decimal integer text, cast below; int.Parse throws
		// on anything non-numeric.
		int type = int.Parse(str);
		
		LoginData data = GlobalData.playerData.GetLoginData ((LoginMode)type);
		// Only the openID is sent on; the answer returns through IsBindingAccountsResult to
		// IsBindlingResult.
		EventManager.Instance.TriggerEvent (EventType.IsBindingAccounts, data.openID);
	}
	void SDKBindlingFaile(string str) {
		// 账号错误
		CloseLoadingImg();
	}
	void IsBindlingResult(object obj) {
		// Closing first also unsubscribes every handler, so no further SDK or binding callbacks
		// reach this window.
		Close ();
		bool isIsBinle = (bool)obj;
		if (isIsBinle) {
			// The tip's end callback forwards the player's yes or no as the BindingAccounts
			// result.
			System.Action<bool > cb = (bool isOk) => {
				EventManager.Instance.TriggerEvent(EventType.BindingAccounts, isOk);
			};
			
			ComonTipUI commonTip = MyWndManager.Instance.Open<ComonTipUI> (MyWndID.commonTip, new object[]{LanguageTextManager.GetString ("IDS_ISINHERIT")});
			commonTip.mEndCallBack = cb;

			FrontUI ui = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
			// FrontUI's loading image covers the wait, because this window is already closed.
			ui.ShowLoadingImg();
		}else {
			EventManager.Instance.TriggerEvent (EventType.BindingAccounts, false);
		}
	}

	void RefreshIcon(object obj) {
		mPlayerIcon.SetIcon (GlobalData.playerData.GetIconTexture ());
	}
	#endregion

	public override void Open (params object[] param)
	{
		base.Open (param);

		// These subscriptions are paired with the removals in Close; opening again without closing
		// would add each handler a second time.
		SkyNetSDKController.OnLoginSuccess += SDKBindlingSuccess;
		SkyNetSDKController.OnLoginFaile += SDKBindlingFaile;

		mPlayerName.text = GlobalData.playerData.mName;
		RefreshIcon (null);

		// Clears any loading image left over from an earlier login attempt.
		CloseLoadingImg ();


		EventManager.Instance.RegisteEvent(EventType.IsBindingAccountsResult, IsBindlingResult);
		EventManager.Instance.RegisteEvent (EventType.changeHeadUrl, RefreshIcon);



		mWxLoginBtn.SetActive (MySkyNet.isInstalledWeChat ());


		MiroToActivityData xunfammgData = GameDataMgr.Instance.GetGameData<MiroToActivityData> (eGameDataType.mirotoActivity);
		// The account-binding button is shown only while that activity is available.
		if (xunfammgData.isActivityAvaible(10030.ToString())) {
			mAccountBindingBtn.SetActive(true);
		}
		else {
			mAccountBindingBtn.SetActive(false);
		}
	}

	public override void RefreshView ()
	{
		base.RefreshView ();

		mTitle_text.text = LanguageTextManager.GetString("IDS_LOGINUI_TITLE");
		MiroToActivityData xunfammgData = GameDataMgr.Instance.GetGameData<MiroToActivityData> (eGameDataType.mirotoActivity);
		if (xunfammgData.isActivityAvaible("10014"))    //审核
		{
		mDes_text.text = LanguageTextManager.GetString("IDS_REVIEW_LOGINTEXT");
		}
		else
		{
		mDes_text.text = LanguageTextManager.GetString("IDS_LOGINUI_MAINBODY");
		}

		mOtherLogin_text.text = LanguageTextManager.GetString("IDS_LOGINUI_OTHERTITLE");
		mQQLogin_text.text = LanguageTextManager.GetString("IDS_LOGINUI_QQLOGIN");
		mWxLogin_text.text = LanguageTextManager.GetString("IDS_LOGINUI_WECHATLOGIN");
	}
	

	public override void Close ()
	{
		base.Close ();
		
		SkyNetSDKController.OnLoginSuccess -= SDKBindlingSuccess;
		SkyNetSDKController.OnLoginFaile -= SDKBindlingFaile;
		
		EventManager.Instance.RemoveEventHandel (EventType.IsBindingAccountsResult, IsBindlingResult);
		EventManager.Instance.RemoveEventHandel (EventType.changeHeadUrl, RefreshIcon);
	}
}
