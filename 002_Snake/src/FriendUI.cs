/*
 * A friend window shows one of the msdkFriend, care, fans and rival lists in a paged panel, chosen
 * by a row of toggles. Open registers event handlers, requests opponent list data and shows a
 * loading view. PrepareOk then reveals the window and switches on the starting toggle, whose
 * handler opens the matching panel and calls RefreshUI. The toggle index, the eFriendToggle value,
 * the panel index in mPlaneContenArr and the count label index in mTextListTotleNum all refer to
 * the same list, so these arrays must be ordered alike. Close unregisters the handlers and resets
 * both the window and FriendData.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendUI : MyWndBase
{
    /// <summary>
    /// Values 0 to 3 also serve as indices into mToggleList, mPlaneContenArr and mTextListTotleNum;
    /// nor means no list is selected.
    /// </summary>
    public enum eFriendToggle
    {
        msdkFriend,
        care,       //关注
        fans,       //粉丝
        rival,
        nor,    //未开始
    }

    public GameObject mCloseBtn;
    public GameObject mLeftPageBtn;
    public GameObject mRightPageBtn;
	public GameObject mFindFriendsBtn;
    public Text mPageText;
    public Toggle[] mToggleList;
    public Text[] mTextListTotleNum;

    public PlaneContenBase[] mPlaneContenArr;

	public FindPlayerPlane mFindPlayerPlane;

    /// <summary>
    /// Page number starting at 1. It is set to 1 when a list is selected and replaced by RefreshUI
    /// when an event passes a page.
    /// </summary>
    private uint mCurrentPage;
    /// <summary>
    /// Page count of the shown list, read in RefreshPage; it is the upper bound for the paging
    /// clamp and for the next-page button.
    /// </summary>
    private uint mMaxPage;
    private eFriendToggle mCurrentFriendStateState = eFriendToggle.nor;
    /// <summary>
    /// Toggle switched on once loading finishes; JumpTab sets it and Reset puts it back to
    /// msdkFriend.
    /// </summary>
    private eFriendToggle mOpenToggle;

	public GameObject mFansTip;
	public GameObject mRoot;
	public LoadingImgContent mWaitMessageLoading;

    /// <summary>
    /// Builds each panel's rows first, then Reset turns every toggle off and closes every panel, so
    /// the window starts with nothing selected.
    /// </summary>
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < mPlaneContenArr.Length; i++)
        {
            mPlaneContenArr[i].Init();
        }
        Reset();
        mOpenToggle = eFriendToggle.msdkFriend;
        mToggleList[0].gameObject.SetActive(true);
    }

    public override void AddWidgetListener()
    {
        //关闭按钮
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        //向上翻页按钮
        MyUIEventListener.AddEventLister(mLeftPageBtn, my_UiEventType.click, OnLeftPageBtn);
        //向下翻页按钮
        MyUIEventListener.AddEventLister(mRightPageBtn, my_UiEventType.click, OnRightPageBtn);
		//查找 好友按钮
		MyUIEventListener.AddEventLister(mFindFriendsBtn, my_UiEventType.click, OnFindFriendsBtn);
        //切换状态List
        for (int i = 0; i < mToggleList.Length; i++)
        {
            // The toggle handler receives an array holding the new isOn value and the toggle's
            // GameObject.
            MyWidgetEvent.RegisterUIEvent(mToggleList[i].gameObject, my_WidgetEvent.toggle, OnToggleList);
        }
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
    }

    private void OnLeftPageBtn(GameObject go)
    {
        // At page 1 the decrement gives 0, and at 0 a uint wraps to uint.MaxValue, which casts to
        // int -1; in both cases the clamp returns 1.
        mCurrentPage--;
        mCurrentPage = (uint)Mathf.Clamp((int)mCurrentPage, 1, (int)mMaxPage);
        RefreshUI();
    }

    private void OnRightPageBtn(GameObject go)
    {
        mCurrentPage++;
        // The clamp holds the page at the last one, for example page 3 of 3 stays 3; RefreshUI
        // then redraws that page.
        mCurrentPage = (uint)Mathf.Clamp((int)mCurrentPage, 1, (int)mMaxPage);
        RefreshUI();
    }

	private void OnFindFriendsBtn(GameObject go)
	{
		mFindPlayerPlane.Open ();
		MySkyNet.OnDlogCustomEvent ("frontui-search-click", string.Empty, string.Empty, string.Empty);
	}

    /// <summary>
    /// Finds the toggle that raised the event, opens or closes the panel with the same index, and
    /// recolors the label of the selected list.
    /// </summary>
    private void OnToggleList(object[] arr)
    {
        bool isOn = (bool)arr[0];
        GameObject obj = (GameObject)arr[1];
        //查找到对应的list
        for (int i = 0; i < mToggleList.Length; i++)
        {
            if (mToggleList[i].gameObject == obj)
            {
                if (isOn)
                {
                    // Only a change of list resets to page 1 and refreshes; an on event for the
                    // list already shown changes nothing here.
                    if (mCurrentFriendStateState != (eFriendToggle)i)
                    {
                        mCurrentFriendStateState = (eFriendToggle)i;
                        mCurrentPage = 1;
                        mPlaneContenArr[i].Open();
                        RefreshUI();
                    }
                }
                else
                {
                    // Switching a toggle off only hides its panel; mCurrentFriendStateState keeps
                    // its value.
                    mPlaneContenArr[i].Close();
                }
                Color32 selectedColor = isOn ? ColorConfig.COMMON_DEEP_BLUE : ColorConfig.COMMON_SHALLOW_BLUE;
                // The label recolored is chosen by mCurrentFriendStateState, not by the index i of
                // the toggle that fired.
                switch (mCurrentFriendStateState)
                {
                    case eFriendToggle.care:
                        {
                            mCareToggle_text.color = selectedColor;
                            break;
                        }
                    case eFriendToggle.fans:
                        {
                            mFansToggle_text.color = selectedColor;
                            break;
                        }
                    case eFriendToggle.rival:
                        {
                            mRivalToggle_text.color = selectedColor;
                            break;
                        }
                    case eFriendToggle.msdkFriend:
                        {
                            mMsdkFriendToggle_text.color = selectedColor;
                            break;
                        }
                }
                break;
            }
        }
    }

	public Text mTitle_text;
	public Text mCareToggle_text;
	public Text mFansToggle_text;
	public Text mRivalToggle_text;
	public Text mMsdkFriendToggle_text;
	public Text mFindFriend_text;
	public Text mMsdkFriend_text;

	/// <summary>
	/// Runs when loading completes, either as the loading view's callback or through the
	/// RefreshOpponentListData event. A null argument counts as failure: the window closes and a
	/// load-fail tip is shown.
	/// </summary>
	private void PrepareOk(object obj)
	{
		if (obj == null) {
			Close ();
			MyWndManager.Instance.Get<TipsUI> (MyWndID.TipsUI).ShowText (LanguageTextManager.GetString ("IDS_COMMONTIP_LOADFAIL"));
			return;
		}
		mRoot.SetActive (true);
		mWaitMessageLoading.Close ();
        if (tween != null)
        {
            tween.PlayForward();
        }
		var friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		friendData.SortFriendToMap ();
		// Setting isOn raises the toggle event, so OnToggleList opens the starting panel and fills
		// it through RefreshUI.
		mToggleList [(int)mOpenToggle].isOn = true;
	}

    /// <summary>
    /// Maps a toggle to the FriendData list it shows; nor and any other value give eFriendType.max.
    /// </summary>
    private eFriendType FriendToggleToType(eFriendToggle toggleType, bool isShowCareList)
    {
        eFriendType type = eFriendType.max;
        switch (toggleType)
        {
            case eFriendToggle.care:
                {
                    // When FriendData.mIsOnlyShowCare is set, the care toggle counts and pages the
                    // eachOtherCare list instead.
                    type = isShowCareList ? eFriendType.eachOtherCare : eFriendType.care;
                    break;
                }
            case eFriendToggle.fans:
                {
                    type = eFriendType.fans;
                    break;
                }
            case eFriendToggle.rival:
                {
                    type = eFriendType.rival;
                    break;
                }
            case eFriendToggle.msdkFriend:
                {
                    type = eFriendType.msdkFriend;
                    break;
                }
        }
        return type;
    }

    /// <summary>
    /// Registers the handlers, requests data, sets the find button and platform label, then hides
    /// the content behind the loading view until PrepareOk runs.
    /// </summary>
    public override void Open(params object[] param)
    {
        base.Open();
        //ui刷新完毕
        EventManager.Instance.RegisteEvent(EventType.RefreshFriendPlaneMessage, RefreshUI);

		EventManager.Instance.RegisteEvent(EventType.RefreshOpponentListData, PrepareOk);

        EventManager.Instance.RegisteEvent(EventType.RefreshFriendTip, RefreshFriendTip);

		// The handlers are registered above, before this request is raised, so a reply sent
		// through RefreshOpponentListData reaches PrepareOk.
		EventManager.Instance.TriggerEvent(EventType.AskCheckOpponentListData,null);

        var xf = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The find-friends button is shown only while the activity with id 10032 is available.
        if (xf.isActivityAvaible(10032.ToString()) == true)
        {
            mFindFriendsBtn.SetActive(true);
        }
        else
        {
            mFindFriendsBtn.SetActive(false);
        }

        var friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        var msdkFriendType = friendData.GetCurrentMsdkFriendType();
        // For any other friend type neither branch runs and the label keeps its current text.
        if (msdkFriendType == (byte)eMsdkFriendType.qqFriend)
        {
            mMsdkFriend_text.text = LanguageTextManager.GetString("IDS_FRIEND_QQ");
        }
        else if(msdkFriendType == (byte)eMsdkFriendType.wxFriend)
        {
            mMsdkFriend_text.text = LanguageTextManager.GetString("IDS_FRIEND_WX");
        }

		RefreshFriendTip (null);
		// Content stays hidden while loading; PrepareOk makes it visible again.
		mRoot.SetActive (false);
		mWaitMessageLoading.Open(PrepareOk);
    }
	/// <summary>
	/// tab1 is read as an eFriendToggle value. It takes effect only when PrepareOk switches on
	/// mOpenToggle, and Reset, run by Close, sets it back to msdkFriend.
	/// </summary>
	public override void JumpTab(MyWndJumpTemple jumpTemple = null)
	{
		if (jumpTemple != null)
		{
			if (jumpTemple.tab1 != null)
			{
				mOpenToggle = (eFriendToggle)jumpTemple.tab1;
			}
		}
	}

    /// <summary>
    /// Reloads every localized label, including each panel's titles through RefreshLanguage.
    /// </summary>
    public override void RefreshView()
    {
        base.RefreshView();
		mFindPlayerPlane.RefreshView ();

		mTitle_text.text = LanguageTextManager.GetString ("IDS_FRIEND_TITLE");
		mCareToggle_text.text = LanguageTextManager.GetString ("IDS_FRIEND_BUTTON_FOLLOW");
		mFansToggle_text.text = LanguageTextManager.GetString ("IDS_FRIEND_BUTTON_FANS");
		mRivalToggle_text.text = LanguageTextManager.GetString ("IDS_FRIEND_BUTTON_OPPONENTS");
		mFindFriend_text.text = LanguageTextManager.GetString ("IDS_FRIEND_BUTTON_SEARCH");
		for (int i = 0; i < mPlaneContenArr.Length; i++) {
			mPlaneContenArr [i].RefreshLanguage ();
		}
    }

    public override void Close()
    {
        // The same three handlers registered in Open are removed, so no event reaches the window
        // while it is closed.
        base.Close();

        EventManager.Instance.RemoveEventHandel(EventType.RefreshFriendPlaneMessage, RefreshUI);

		EventManager.Instance.RemoveEventHandel(EventType.RefreshOpponentListData, PrepareOk);

        EventManager.Instance.RemoveEventHandel(EventType.RefreshFriendTip, RefreshFriendTip);

        Reset();
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        // The shared friend data is also reset, so the next Open starts from a fresh request.
        friendData.Reset();
    }

    private void RefreshPage()
    {
        // With no list selected there is no page count to read, so the page text keeps its last
        // value.
        if (mCurrentFriendStateState != eFriendToggle.nor)
        {
            FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
            mMaxPage = friendData.GetFriendMaxPage(FriendToggleToType(mCurrentFriendStateState,friendData.mIsOnlyShowCare));
            mPageText.text = mCurrentPage + "/" + mMaxPage;
        }
    }

    private void RefreshCutBtn()
    {
        // With page 1 of 1 both buttons hide; with page 2 of 3 both show.
        mLeftPageBtn.SetActive(mCurrentPage > 1);
        mRightPageBtn.SetActive(mCurrentPage < mMaxPage);
    }

    /// <summary>
    /// Called on list changes, on page buttons and on the RefreshFriendPlaneMessage event, which
    /// may pass a page number.
    /// </summary>
    private void RefreshUI(object obj = null)
    {
        if (obj != null)
        {
            // The event argument must be a boxed uint for this unboxing to succeed.
            mCurrentPage = (uint)obj;
        }
        // RefreshPage runs first so that RefreshCutBtn sees the new mMaxPage.
        RefreshPage();
        RefreshCutBtn();
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
		friendData.SortFriendToMap ();
        for (int i = 0; i < mTextListTotleNum.Length; i++)
        {
            // Count labels are filled for every list, not just the shown one, with the loop index
            // read as a toggle value.
            mTextListTotleNum[i].text = string.Empty + friendData.GetFriendTotleNum(FriendToggleToType((eFriendToggle)i, friendData.mIsOnlyShowCare));
        }
        // Only the panel of the selected list is redrawn, for the current page.
        mPlaneContenArr[(int)mCurrentFriendStateState].Refresh(mCurrentPage);
    }

    /// <summary>
    /// Uses each toggle index as a panel index as well, so there must be at least as many panels as
    /// toggles. Clear lets each panel's rows release their downloaded avatars.
    /// </summary>
    private void Reset()
    {
        mFindPlayerPlane.Close ();
        for (int i = 0; i < mToggleList.Length; i++)
        {
            mToggleList[i].isOn = false;
            mPlaneContenArr[i].Clear();
            mPlaneContenArr[i].Close();
        }
        mCurrentFriendStateState = eFriendToggle.nor;
        mOpenToggle = eFriendToggle.msdkFriend;
    }

    public override void LoseFocus()
    {
        // While the window is unfocused, panels hide the rank widget on every row; OnFocus shows
        // them again.
        base.LoseFocus();
        for (int i = 0; i < mPlaneContenArr.Length; i++)
        {
            mPlaneContenArr[i].SetIsFocus(false);
        }
    }

    public override void OnFocus()
    {
        base.OnFocus();
        for (int i = 0; i < mPlaneContenArr.Length; i++)
        {
            mPlaneContenArr[i].SetIsFocus(true);
        }
    }

    private void RefreshFriendTip(object obj)
    {
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        // The fans tip is shown only when FriendData reports new fans; Open runs this once and the
        // RefreshFriendTip event runs it again.
        mFansTip.SetActive(friendData.IsNewFans());
    }
}
