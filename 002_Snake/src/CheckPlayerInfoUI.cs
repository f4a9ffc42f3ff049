/*
 * Shows a player's profile by ID in three tabbed planes: info, history and photos. Toggles are
 * matched by array index to eCheckInfoToggle values. OnCheckToggles opens a plane when its toggle
 * turns on and closes it when it turns off, tracking the open tab in mCurrentCheckInfo. Reset runs
 * from Init and Close, clearing the toggles and planes and setting the state back to nor, so each
 * Open starts clean. Analytics events are named personinfo or othersinfo depending on whether the
 * ID equals the player's mAwardPlayerID.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPlayerInfoUI : MyWndBase {

	public GameObject		mCloseBtn;
	public Toggle[]			mCheckInfoToggles;

	public PlayerInfoPlane	mPlayerInfoPlane;				// 信息界面
	public HistoryStandingsPlane	mHistoryStandingsPlane;	// 战绩界面
	public PhotoPlane		mPhotoPlane;					// 照片界面

	/// <summary>
	/// Set from param[0] in Open, which must be a boxed ulong, or the cast throws.
	/// </summary>
	private ulong			mPlayerID;

	// text
	public Text				mTitle_text;					// 标题文字
	public Text[]			mToggle_text;

	// 状态
	private eCheckInfoToggle mCurrentCheckInfo = eCheckInfoToggle.nor;


	public override void Init ()
	{
		base.Init ();

		Reset ();

		mPhotoPlane.Init ();
	}

	public override void AddWidgetListener ()
	{
		MyUIEventListener.AddEventLister (mCloseBtn, my_UiEventType.click, OnCloseBtn);
		
		for (int i = 0; i < mCheckInfoToggles.Length; ++i) {
			MyWidgetEvent.RegisterUIEvent(mCheckInfoToggles[i].gameObject, my_WidgetEvent.toggle, OnCheckToggles);
		}
	}


	#region logic callback

	void OnCloseBtn(GameObject go) {
		Close ();
	}

	/// <summary>
	/// Each branch opens its plane for mPlayerID and logs a self or other analytics event when on,
	/// and only closes the plane when off.
	/// </summary>
	void SetTogglePlaneState(eCheckInfoToggle state, bool isOn) {

		if (state == eCheckInfoToggle.playerInfo)
		{
			if (isOn)
			{
				mPlayerInfoPlane.Open(mPlayerID);

				if (mPlayerID == GlobalData.playerData.mAwardPlayerID)
				{
					MySkyNet.OnDlogCustomEvent("personinfo-profile-click", string.Empty, string.Empty, string.Empty);
				}
				else 
				{
					MySkyNet.OnDlogCustomEvent("othersinfo-profile-click", string.Empty, string.Empty, string.Empty);
				}
			}
			else
			{
				mPlayerInfoPlane.Close();
			}
		}
		else if (state == eCheckInfoToggle.historyStandings) {
			if (isOn)
			{
				mHistoryStandingsPlane.Open(mPlayerID);

				if (mPlayerID == GlobalData.playerData.mAwardPlayerID)
				{
					MySkyNet.OnDlogCustomEvent("personinfo-history-click", string.Empty, string.Empty, string.Empty);
				}
				else 
				{
					MySkyNet.OnDlogCustomEvent("othersinfo-history-click", string.Empty, string.Empty, string.Empty);
				}
			}
			else
			{
				mHistoryStandingsPlane.Close();
			}
		}
		else if (state == eCheckInfoToggle.photo) {
			if (isOn)
			{
				mPhotoPlane.Open(mPlayerID);

				if (mPlayerID == GlobalData.playerData.mAwardPlayerID)
				{
					MySkyNet.OnDlogCustomEvent("personinfo-photo-click", string.Empty, string.Empty, string.Empty);
				}
				else 
				{
					MySkyNet.OnDlogCustomEvent("othersinfo-photo-click", string.Empty, string.Empty, string.Empty);
				}
			}
			else
			{
				mPhotoPlane.Close();
			}
		}
	}

	void OnCheckToggles(params object[] arr) {
		// The toggle event passes the new on state first and the toggle's GameObject second.
		bool isChange = (bool)arr[0];
		GameObject go = (GameObject)arr[1];

		for (int i = 0; i < mCheckInfoToggles.Length; ++i) {
			if (go == mCheckInfoToggles[i].gameObject) {
				if (isChange) {
					// An on event for the tab already current is ignored, so that plane is not
					// reopened; an off event always closes its plane.
					if ((int)mCurrentCheckInfo != i) {
						mCurrentCheckInfo=(eCheckInfoToggle)i;
						SetTogglePlaneState((eCheckInfoToggle)i, isChange);
					}
				}
				else {
					SetTogglePlaneState((eCheckInfoToggle)i, isChange);
				}

				// The active tab's label is deep blue and the others are shallow blue.
				Color32 color = isChange ? ColorConfig.COMMON_DEEP_BLUE : ColorConfig.COMMON_SHALLOW_BLUE;
				mToggle_text[i].color = color;

				break;
			}
		}
	}
	#endregion
	
	public override void RefreshView ()
	{
		base.RefreshView ();

		mTitle_text.text = LanguageTextManager.GetString ("IDS_FRIEND_TITLE_PLAYERINFO");
		// This assumes mToggle_text has at least three entries: index 0 info, 1 photos, 2 records.
		for (int i = 0; i < 3; ++i) {
			if (i == 0) {
				mToggle_text[i].text = LanguageTextManager.GetString("IDS_FRIEND_TAB_INFOMATION");
			}
			else if (i == 1) {
				mToggle_text[i].text = LanguageTextManager.GetString("IDS_FRIEND_TAB_PHOTOS");
			}
			else if (i == 2) {
				mToggle_text[i].text = LanguageTextManager.GetString("IDS_FRIEND_TAB_RECORDS");
			}
		}

		// ui
		mPlayerInfoPlane.RefreshLanguage ();
		mHistoryStandingsPlane.RefreshLanguage ();
		mPhotoPlane.RefreshLanguage ();
	}

	public override void Open (params object[] param)
	{
		base.Open ();
		mPlayerID = (ulong)param [0];

		// 默认
		mCheckInfoToggles [0].isOn = true;

		
		
		// An optional second parameter, a boxed int, is sent as the analytics argument for the
		// show event.
		if (param.Length > 1) {
			if (mPlayerID == GlobalData.playerData.mAwardPlayerID) {
				MySkyNet.OnDlogCustomEvent("personinfo-show", ((int)param[1]).ToString(), string.Empty, string.Empty);
			}
			else {
				MySkyNet.OnDlogCustomEvent("othersinfo-show", ((int)param[1]).ToString(), string.Empty, string.Empty);
			}
		}


		MiroToActivityData xunfammgData = GameDataMgr.Instance.GetGameData<MiroToActivityData> (eGameDataType.mirotoActivity);
		// The second toggle is hidden unless that activity is available.
		if (xunfammgData.isActivityAvaible(10035.ToString())) {
			mCheckInfoToggles[1].gameObject.SetActive(true);
		}
		else {
			mCheckInfoToggles[1].gameObject.SetActive(false);
		}
	}

	public override void JumpTab (MyWndJumpTemple jumpTemple=null)
	{
		// tab1 is used as the toggle index; without it the first tab is selected.
		if (jumpTemple != null && jumpTemple.tab1 != null)
			mCheckInfoToggles [(int)jumpTemple.tab1].isOn = true;
		else
			mCheckInfoToggles [0].isOn = true;
	}

	void Reset() {
		for (int i = 0; i < mCheckInfoToggles.Length; ++i) {
			mCheckInfoToggles[i].isOn = false;
		}

		mPlayerInfoPlane.Close (); mPlayerInfoPlane.Clear ();
		mHistoryStandingsPlane.Close (); mHistoryStandingsPlane.Clear ();
		mPhotoPlane.Close (); mPhotoPlane.Clear ();

		mCurrentCheckInfo = eCheckInfoToggle.nor;
	}

	public override void Close ()
	{
		base.Close ();

		Reset ();
	}

	public override void LoseFocus ()
	{
		base.LoseFocus ();

		// The dan grading icons are hidden while another window holds focus and are shown again in
		// OnFocus.
		mPlayerInfoPlane.mDanGradingContent.SetIconRootActive (false);
	}

	public override void OnFocus ()
	{
		base.OnFocus ();

		mPlayerInfoPlane.mDanGradingContent.SetIconRootActive (true);
	}
}
