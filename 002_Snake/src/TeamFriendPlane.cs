/*
 * Lists friends in a looping scroll view for team invites, filtered by a row of toggles: all
 * mutual friends, platform friends, or mutual friends whose msdkFriendType is 0. A toggle turning
 * on sets mCurrentSelectToggleState and calls RefreshUI. RefreshUI fetches the filtered list from
 * FriendData, sorts it into the shared mFriendList, then rebuilds or resizes the scroll view,
 * whose item callbacks read that list. Open registers for the refresh event and selects the first
 * toggle, and Close removes the handler and turns every toggle off. Invite-all marks eligible
 * friends as invited and sends their ids in one event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Snake.Friend;
public class TeamFriendPlane : MonoBehaviour
{
    /// <summary>
    /// Values are cast from toggle indices in OnToggleList, so their order must match
    /// mSelectFriendToggles and mSelectFriendTexts. nor is the state Open sets before any toggle is
    /// chosen.
    /// </summary>
    private enum eSelectToggle
    {
        all,        //全部
        other,      //外网好友
        friend,     //内网好友
        nor,        //普通
    }
    public Toggle[] mSelectFriendToggles;
    public GameObject mInviteAllBtn;
    public GameObject mPrefabItem;
    public MyVerticalLoopScrollRect mLoopScrollRect;
    public Text mNoFriendTip_text;
    public Text mTip_text;
    public Text[] mSelectFriendTexts;
    public Text mInviteAll_text;
    public InlieSpriteText mInviteLink_text;
    private eSelectToggle mCurrentSelectToggleState = eSelectToggle.nor;
    private List<FriendBaseData> mFriendList = new List<FriendBaseData>();

    /// <summary>
    /// The list sorts ascending by these values, so friends at leisure come first and friends whose
    /// game is not running come last.
    /// </summary>
    enum eTeamOnlineSortType
    {
        leisure = 0,       //闲暇中
        inTeam = 1,      //组队中
        freedomFight = 2,  //自由匹配中
        tameFight = 3,     //驯养中
        offline = 4,       //离线
        login = 5,			 //游戏未运行。
    }
    void Awake()
    {
        mPrefabItem.SetActive(false);
        MyUIEventListener.AddEventLister(mInviteAllBtn, my_UiEventType.click, OnInviteAllBtn, true);
        for (int i = 0; i < mSelectFriendToggles.Length; i++)
        {
            MyWidgetEvent.RegisterUIEvent(mSelectFriendToggles[i].gameObject, my_WidgetEvent.toggle, OnToggleList, true);
        }
    }
    private void OnToggleList(object[] arr)
    {
        bool bFlag = (bool)arr[0];
        GameObject go = (GameObject)arr[1];
        for (int i = 0; i < mSelectFriendToggles.Length; i++)
        {
            if (mSelectFriendToggles[i].gameObject == go)
            {
                // The list is rebuilt only when a toggle turns on with a state that differs from
                // the current one. A toggle turning off, or firing again for the current
                // selection, refreshes nothing.
                if (bFlag && mCurrentSelectToggleState != (eSelectToggle)i)
                {
                    mCurrentSelectToggleState = (eSelectToggle)i;
                    RefreshUI(true);
                }
                // The color follows this toggle's own on/off value. The switch applies it to that
                // toggle's label only in the all, friend and other states, so in the nor state the
                // labels keep their color.
                Color32 color = bFlag ? ColorConfig.COMMON_CLAY : ColorConfig.COMMON_GREEN;
                switch (mCurrentSelectToggleState)
                {
                    case eSelectToggle.all:
                        mSelectFriendTexts[i].color = color;
                        break;
                    case eSelectToggle.friend:
                        mSelectFriendTexts[i].color = color;
                        break;
                    case eSelectToggle.other:
                        mSelectFriendTexts[i].color = color;
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 根据类型转换排序
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private eTeamOnlineSortType ChangeToSortType(eFriendOnlineType type)
    {
        // Any online type not matched below falls back to freedomFight.
        eTeamOnlineSortType sortType = eTeamOnlineSortType.freedomFight;
        switch (type)
        {
            case eFriendOnlineType.leisure:
                sortType = eTeamOnlineSortType.leisure;
                break;
            case eFriendOnlineType.inTeam:
                sortType = eTeamOnlineSortType.inTeam;
                break;
            case eFriendOnlineType.freedomFight:
                sortType = eTeamOnlineSortType.freedomFight;
                break;
            case eFriendOnlineType.tameFight:
                sortType = eTeamOnlineSortType.tameFight;
                break;
            case eFriendOnlineType.offline:
                sortType = eTeamOnlineSortType.offline;
                break;
            case eFriendOnlineType.login:
                sortType = eTeamOnlineSortType.login;
                break;
        }
        return sortType;
    }
    private int _sort(FriendBaseData src, FriendBaseData dest)
    {
        // Friends in different online states are ordered by ChangeToSortType. For example, offline
        // (4) against leisure (0) puts the leisure friend first.
        if (src.type != dest.type)
        {
            return ChangeToSortType((eFriendOnlineType)src.type).CompareTo(ChangeToSortType((eFriendOnlineType)dest.type));
        }
        // For two entries of raw type 2, isAcceptInvite maps false to 0 and true to 1, so friends
        // not yet invited come before invited ones. Every other type is ordered by grade, highest
        // first.
        if (src.type == 2)
        {
            ClientFriendBaseData a = src as ClientFriendBaseData;
            ClientFriendBaseData b = dest as ClientFriendBaseData;
            return (a.isAcceptInvite ? 1 :0).CompareTo(b.isAcceptInvite ? 1 : 0);
        }
        else
        {
            return dest.grade.CompareTo(src.grade);  //按等级排序
        }
    }
    private List<FriendBaseData> GetList()
    {
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        List<FriendBaseData> list = null;
        // In the nor state none of these branches match and null is returned.
        if (mCurrentSelectToggleState == eSelectToggle.all)
        {
            list = friendData.GetFriendListByState(eFriendType.eachOtherCare);
        }
        else if (mCurrentSelectToggleState == eSelectToggle.other)
        {
            list = friendData.GetFriendListByState(eFriendType.msdkFriend);
        }
        else if (mCurrentSelectToggleState == eSelectToggle.friend)
        {
            // Starts from the same mutual list as the all view and copies into a new list only the
            // entries whose msdkFriendType is 0.
            List<FriendBaseData> allList = friendData.GetFriendListByState(eFriendType.eachOtherCare);
            list = new List<FriendBaseData>();
            for (int i = 0; i < allList.Count; i++)
			{
                FriendBaseData baseData = allList[i];
                if (baseData.msdkFriendType == 0)
                {
                    list.Add(baseData);
                }
			}
        }
        return list;
    }
    /// <summary>
    /// 刷新关注列表项
    /// </summary>
    /// <param name="go"></param>
    private void RefreshSingleItem(GameObject go, int index, bool isFrist)
    {
        // The scroll view calls this with each visible item's data index, and the item reads its
        // entry from mFriendList. That list must therefore be current before the scroll view is
        // initialized or reset.
        TeamFriendItem item = go.GetComponent<TeamFriendItem>();
        if (item != null)
        {
            item.Refresh(mFriendList, index);
        }
    }
    private void RefreshResetSingleItem(GameObject go)
    {
        TeamFriendItem item = go.GetComponent<TeamFriendItem>();
        if (item != null)
        {
            item.ResetRefresh(mFriendList);
        }
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="isReset"></param>
    private void RefreshUI(object isReset)
    {
        mFriendList = GetList();
        mFriendList.Sort(_sort);
        mNoFriendTip_text.gameObject.SetActive(mFriendList.Count <= 0);
        // Any non-null argument, including false, takes the full rebuild path: invite flags are
        // cleared, and the scroll view is re-initialized with the item callbacks and filled for
        // the new count. A null argument keeps the invite flags and only resets the scroll view to
        // the new count.
        if (isReset != null)
        {
            ClientFriendBaseData _data = null;
            for (int i = 0; i < mFriendList.Count; i++) //设置邀请状态
            {
                _data = mFriendList[i] as ClientFriendBaseData;
                _data.isAcceptInvite = false;
            }
            mLoopScrollRect.Init(RefreshSingleItem, RefreshResetSingleItem, 0, mPrefabItem);
            mLoopScrollRect.AddPrefab(mFriendList.Count);
        }
        else
        {
            mLoopScrollRect.Reset(mFriendList.Count);
        }
    }
    /// <summary>
    /// 点击全部邀请
    /// </summary>
    /// <param name="go"></param>
    private void OnInviteAllBtn(GameObject go)
    {
        List<ulong> list = new List<ulong>();
        ClientFriendBaseData _data = null;
        // Flags are set before the event is sent, so the item refresh below and later sorts
        // already treat these friends as invited, and a second press skips them.
        for (int i = 0; i < mFriendList.Count; i++)
        {
            _data = mFriendList[i] as ClientFriendBaseData;
            if (!_data.isAcceptInvite && _data.type == 2) //空闲，可邀请
            {
                list.Add(mFriendList[i].playerId);
                _data.isAcceptInvite = true;
            }
        }
        if (list.Count > 0)
        {
            // Only item objects currently under the scroll content are refreshed here. Other items
            // read the flag from mFriendList when RefreshSingleItem next fills them.
            for (int i = 0; i < mLoopScrollRect.content.childCount; i++)
            {
                TeamFriendItem item = mLoopScrollRect.content.GetChild(i).GetComponent<TeamFriendItem>();
                item.RefreshInviteState();
            }
            EventManager.Instance.TriggerEvent(EventType.cmdTeamInviteFriend, list);
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_NOPLAYER"));
        }
    }
    /// <summary>
    /// 刷新语言
    /// </summary>
    public void RefreshLanguage()
    {
        mInviteAll_text.text = LanguageTextManager.GetString("IDS_TEAMUI_INVITEALL");
        mTip_text.text = LanguageTextManager.GetString("IDS_TEAMUI_INVITELIMIT");
        mNoFriendTip_text.text = LanguageTextManager.GetString("IDS_TEAMUI_NOFRIEND");
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void Open()
    {
        EventManager.Instance.RegisteEvent(EventType.RefreshFriendPlaneMessage, RefreshUI);
        // Setting nor first means the callback for toggle 0 sees a state change and rebuilds the
        // list as the all view. Because Close turns every toggle off, isOn = true is a real change
        // on each reopen.
        mCurrentSelectToggleState = eSelectToggle.nor;
        mSelectFriendToggles[0].isOn = true;
        //刷新文本
        for (int i = 0; i < mSelectFriendTexts.Length; i++)
        {
            // GetCurrentMsdkFriendType selects the label: 2 and 1 pick the two platform labels,
            // and any other value leaves the text as it was.
            if (i == (int)eSelectToggle.other) //好友(qq or 微信)
            {
                FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
                byte msdkType = friendData.GetCurrentMsdkFriendType();
                if (msdkType == 2)          //qq好友
                {
                    mSelectFriendTexts[i].text = LanguageTextManager.GetString("IDS_TEAMUI_QQ");
                }
                else if (msdkType == 1)     //微信好友
                {
                    mSelectFriendTexts[i].text = LanguageTextManager.GetString("IDS_TEAMUI_WECHAT");
                }
            }
            else if (i == (int)eSelectToggle.all)
            {
                mSelectFriendTexts[i].text = LanguageTextManager.GetString("IDS_TEAMUI_ALLFRIEND");
            }
            else if (i == (int)eSelectToggle.friend)
            {
                mSelectFriendTexts[i].text = LanguageTextManager.GetString("IDS_TEAMUI_INGAMEFRIEND");
            }
        }
    }
    public void Close()
    {
        // Removing the handler stops refresh events from rebuilding the list while the panel is
        // closed.
        EventManager.Instance.RemoveEventHandel(EventType.RefreshFriendPlaneMessage, RefreshUI);
        for (int i = 0; i < mSelectFriendToggles.Length; i++)
        {
            mSelectFriendToggles[i].isOn = false;
        }
    }
}
