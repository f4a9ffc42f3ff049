/*
 * Shows a player profile panel and turns its button presses into requests sent through
 * EventManager. PlayerInfoPlane.Open registers event handlers and then either reuses the cached
 * mCurrentPlayerInfo or sends a request while a loading image is shown. RefreshUI fills the panel
 * when the reply arrives, and the follow, praise and name/sex/age/avatar events redraw parts of it
 * from that same cached record. Close removes the handlers again, and Clear drops the cache so the
 * next Open must fetch. PlayerInfoTeamGame and SubscriptionUI are child panels opened from the
 * profile, and CommonItemEx adds lock and count toggles to an item view.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Snake.Friend;
using Snake.WatchSystem;

/// <summary>
/// Profile panel used both for the local player and for other players. Almost every handler reads
/// mCurrentPlayerInfo, so it assumes RefreshUI has already stored a record. The record stays cached
/// across Close and Open until Clear is called.
/// </summary>
public class PlayerInfoPlane : MonoBehaviour
{
    /// <summary>
    /// 关注按钮
    /// </summary>
    public GameObject mCareBtn;
    /// <summary>
    /// 取消关注按钮
    /// </summary>
    public GameObject mCancleBtn;
    /// <summary>
    /// 聊天按钮
    /// </summary>
    public GameObject mChatBtn;
    /// <summary>
    /// 订阅按钮
    /// </summary>
    public GameObject mSubscriptionBtn;
    /// <summary>
    /// 观战按钮
    /// </summary>
    public GameObject mObserveBtn;
    /// <summary>
    /// 参与游戏按钮
    /// </summary>
    public GameObject mJoinGameBtn;
    /// <summary>
    /// 点赞按钮
    /// </summary>
    public GameObject mZanBtn;
    /// <summary>
    /// 点击段位详情按钮
    /// </summary>
    public GameObject mDanGradingDesBtn;
    /// <summary>
    /// 修改个人信息按钮
    /// </summary>
    public GameObject mModificationSelfBtn;
    /// <summary>
    /// 查看修改头像按钮
    /// </summary>
    public GameObject mCheckPlayerIconBtn;
    /// <summary>
    /// 与头像重叠的照相机
    /// </summary>
    public GameObject mCameraObj;
    /// <summary>
    /// 玩家名称
    /// </summary>
    public Text mPlayerNameText;
    /// <summary>
    /// 男
    /// </summary>
    public GameObject mManObj;
    /// <summary>
    /// 女
    /// </summary>
    public GameObject mWomanObj;
    /// <summary>
    /// 性别
    /// </summary>
    public Text mSexText;
    /// <summary>
    /// 年龄
    /// </summary>
    public Text mAgeText;
    /// <summary>
    /// 玩家ID
    /// </summary>
    public InlieSpriteText mPlayerID;
    /// <summary>
    /// 被赞
    /// </summary>
    public Text mZanText;
    /// <summary>
    /// 关注数量
    /// </summary>
    public Text mCareNumText;
    /// <summary>
    /// 粉丝数量
    /// </summary>
    public Text mFansText;
    /// <summary>
    /// 五杀数量
    /// </summary>
    public Text mFiveKillText;
    /// <summary>
    /// 超神数量
    /// </summary>
    public Text mHolyShitText;
    /// <summary>
    /// 总场次
    /// </summary>
    public Text mTotlePlayGameText;
    /// <summary>
    /// 总击杀数
    /// </summary>
    public Text mTotleKillNumText;
    /// <summary>
    /// 圈地总面积
    /// </summary>
    public Text mTotleAreaText;
    /// <summary>
    /// 最高击杀数
    /// </summary>
    public Text mSingleMaxKillNumText;
    /// <summary>
    /// 头像
    /// </summary>
    public DynamicIcon mIcon;
    /// <summary>
    /// 段位信息
    /// </summary>
    public RankInfoContent mDanGradingContent;
    /// <summary>
    /// 加载中
    /// </summary>
    public LoadingImgContent mLoadingImage;

    /// <summary>
    /// 玩家簿记文件
    /// </summary>
    private Snake.Friend.PlayerInfoData mCurrentPlayerInfo;
    /// <summary>
    /// 查看其他玩家操作按钮对象
    /// </summary>
    public GameObject mOtherInfoBtnObj;
    /// <summary>
    /// 查看自己玩家信息按钮对象
    /// </summary>
    public GameObject mSelfInfoBtnObj;
    /// <summary>
    /// 订阅UI
    /// </summary>
    public SubscriptionUI mSubscriptionUI;
    /// <summary>
    /// MSDK 头像ui
    /// </summary>
    public RefreshRelationIcon mMsdkIcon;
    /// <summary>
    /// UI总物体
    /// </summary>
    public GameObject mRoot;
    /// <summary>
    /// 没有数据显示
    /// </summary>
    public InlieSpriteText mNoDataTip_Text;
    /// <summary>
    /// 组队游戏界面
    /// </summary>
    public PlayerInfoTeamGame mPlayerInfoTeamGame;
    /// <summary>
    /// 正常观察相关
    /// </summary>
    public GameObject mObserveNomalImage;
    /// <summary>
    /// 禁用的观察相关
    /// </summary>
    public GameObject mObserveDisableImage;
    /// <summary>
    /// 正常参战相关
    /// </summary>
    public GameObject mJoinGameNomalImage;
    /// <summary>
    /// 禁用的参战相关
    /// </summary>
    public GameObject mJoinGameDisableImage;

    /// <summary>
    /// Label texts filled by RefreshLanguage. That method assigns each one it uses with no null
    /// check, so those fields must all be set in the inspector.
    /// </summary>
    public Text mPlayerId_Des_text;
    public Text mZan_Des_text;
    public Text mCare_Des_text;
    public Text mFans_Des_text;
    public Text mDetail_Des_text;
    public Text mDanGrading_Des_text;
    public Text mFiveKill_Des_text;
    public Text mHolyShit_Des_text;
    public Text mTotlePlayGame_Des_text;
    public Text mKill_Des_text;
    public Text mMaxArea_text;
    public Text mSingleMaxKill_text;
    public Text mCareBtn_text;
    public Text mCancleCareBtn_text;
    public Text mChatBnt_text;
    public Text mSubscriptionBtn_text;
    public Text mObserveBtn_text;
    public Text mJoinGameBtn_text;
    public Text mObserveBnt_text;
    public Text mZanBtn_text;
    public Text mModificationSelfBtn_text;

    /// <summary>
    /// Click listeners are attached once, when Unity first starts this component. The two href
    /// listeners receive the href value of the clicked link. For mPlayerID that value is the player
    /// id written by RefreshUI. For mNoDataTip_Text it comes from the localized
    /// IDS_PLAYERINFO_REFRESHFAIL string formatted with the id. AskPlayerIdInfo passes that value
    /// to ulong.Parse, so a non-numeric href would throw a FormatException.
    /// </summary>
    public void Start()
    {
        MyUIEventListener.AddEventLister(mCareBtn, my_UiEventType.click, OnCareBtn);
        MyUIEventListener.AddEventLister(mCancleBtn, my_UiEventType.click, OnCancleBtn);
        MyUIEventListener.AddEventLister(mChatBtn, my_UiEventType.click, OnChatBtn);
        MyUIEventListener.AddEventLister(mSubscriptionBtn, my_UiEventType.click, OnSubscriptionBtn);
        MyUIEventListener.AddEventLister(mObserveBtn, my_UiEventType.click, OnObserveBtnClick);
        MyUIEventListener.AddEventLister(mJoinGameBtn, my_UiEventType.click, OnJoinGameBtn);
        MyUIEventListener.AddEventLister(mZanBtn, my_UiEventType.click, OnZanBtn);
        MyUIEventListener.AddEventLister(mDanGradingDesBtn, my_UiEventType.click, OnDanGradingDesBtn);
        MyUIEventListener.AddEventLister(mModificationSelfBtn, my_UiEventType.click, OnModificationSelfBtn);
        MyUIEventListener.AddEventLister(mCheckPlayerIconBtn, my_UiEventType.click, OnCheckPlayerIconBtn);
        mPlayerID.onHrefClick.AddListener(CopyPlayerId);
        mNoDataTip_Text.onHrefClick.AddListener(AskPlayerIdInfo);
    }

    /// <summary>
    /// 查看修改头像按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnCheckPlayerIconBtn(GameObject go)
    {
        // Opens the same window as OnModificationSelfBtn, but with an extra true argument. This
        // button is only shown for the local player outside LoginMode.yk.
        MyWndManager.Instance.Open(MyWndID.ModifiyPlayerInfo, true);
    }
    /// <summary>
    /// 复制玩家ID按钮
    /// </summary>
    /// <param name="playerId"></param>
    private void CopyPlayerId(string playerId)
    {
        // Copies the id taken from the clicked link, not from mCurrentPlayerInfo. A tip window
        // then confirms the copy.
        SoundManager.Instance.PlaySoundEffect("Click");
        MySkyNet.CopyToClipBoard(playerId);
        MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_PLAYERINFO_COPIED"));
        // dlog上报
        if (mCurrentPlayerInfo.playerId == GlobalData.playerData.mAwardPlayerID)
        {
            MySkyNet.OnDlogCustomEvent("personinfo-copyid-click", string.Empty, string.Empty, string.Empty);
        }
        else
        {
            MySkyNet.OnDlogCustomEvent("othersinfo-copyid-click", string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 修改个人信息按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnModificationSelfBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.ModifiyPlayerInfo);
        MySkyNet.OnDlogCustomEvent("changeinfo-click", string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// 关注好友按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnCareBtn(GameObject go)
    {
        // Only sends the follow request and does not toggle any buttons itself. The follow and
        // unfollow buttons are redrawn by RefreshFlagBtn when a RefreshModificationPlayerFlag
        // event arrives.
        ModifyFriendState_CTS body = new ModifyFriendState_CTS();
        body.playerId = mCurrentPlayerInfo.playerId;
        body.type = (uint)EnumModifyFriendStateType.careofplayer;
        EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, body);
        MySkyNet.OnDlogCustomEvent("othersinfo-follow-click", string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// 取消关注按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnCancleBtn(GameObject go)
    {
        // Unfollowing needs a confirmation dialog. The request is sent only from its callback, and
        // only when isOk is true.
        ComonTipUI tipUi = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip);
        tipUi.Open(LanguageTextManager.GetString("IDS_FRIEND_POPUP_CANCELFOLLOW"), LanguageTextManager.GetString("IDS_FRIEND_BUTTON_CONFIRM"), LanguageTextManager.GetString("IDS_FRIEND_BUTTON_CANCEL"), LanguageTextManager.GetString("IDS_FRIEND_POPUP_CANCELFOLLOW_TITLE"));
        // The lambda reads the mCurrentPlayerInfo field when it runs, not when the dialog opens.
        // So the id sent is whichever player is cached at the moment of confirmation.
        tipUi.mEndCallBack = isOk =>
        {
            if (isOk)
            {
                ModifyFriendState_CTS body = new ModifyFriendState_CTS();
                body.playerId = mCurrentPlayerInfo.playerId;
                body.type = (uint)EnumModifyFriendStateType.delCareTheplayer;
                EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, body);
                MySkyNet.OnDlogCustomEvent("othersinfo-unfollowconfirm-click", string.Empty, string.Empty, string.Empty);
            }
        };
        // This click event is logged as soon as the dialog opens, whether or not the user later
        // confirms.
        MySkyNet.OnDlogCustomEvent("othersinfo-unfollow-click", string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// 聊天按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnChatBtn(GameObject go)
    {
        // Only records a log event. RefreshFlagBtn keeps this button hidden.
        MySkyNet.OnDlogCustomEvent("othersinfo-chat-click", string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// 订阅按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnSubscriptionBtn(GameObject go)
    {
        // SubscriptionUI sets its toggles from FriendData for this player's id.
        mSubscriptionUI.Open(mCurrentPlayerInfo);
        MySkyNet.OnDlogCustomEvent("othersinfo-subscribe-click", string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// 观战按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnObserveBtnClick(GameObject go)
    {
        JoinWatch_CTS body = new JoinWatch_CTS();
        // The target id is written to GlobalData.playerData.mObserverPlayerID before the watch
        // request is sent.
        GlobalData.playerData.mObserverPlayerID = mCurrentPlayerInfo.playerId;//可以被观看的人
        body.playerId = mCurrentPlayerInfo.playerId;
        EventManager.Instance.TriggerEvent(EventType.SendJoinWatch, body);
    }
    /// <summary>
    /// 参战按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnJoinGameBtn(GameObject go)
    {
        // A team relation opens the team sub-panel, where the user picks whether to help or oppose
        // the player. Any other relation sends a direct join request with helpHim left unset.
        if (mCurrentPlayerInfo.type == (uint)EnumFlagRelationType.team)
        {
            // 组队游戏界面
            mPlayerInfoTeamGame.Open(mCurrentPlayerInfo.playerId);
        }
        else
        {
            // 参战游戏按钮
            JoinGame_CTS body = new JoinGame_CTS();
            body.bePlayerId = mCurrentPlayerInfo.playerId;
            EventManager.Instance.TriggerEvent(EventType.AskJoinGame, body);
        }
    }
    /// <summary>
    /// 被赞按钮点击
    /// </summary>
    /// <param name="go"></param>
    private void OnZanBtn(GameObject go)
    {
        // Only the player id is sent. The result comes back as a RefreshPlayerPraise event and is
        // handled in RefreshPlayerPraise.
        EventManager.Instance.TriggerEvent(EventType.AskPlayerPraise, mCurrentPlayerInfo.playerId);
    }
    /// <summary>
    /// 段位详情按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnDanGradingDesBtn(GameObject go)
    {
        //self info?
        bool isSelf = mCurrentPlayerInfo.playerId == GlobalData.playerData.mAwardPlayerID;
        // The rank window gets the grade fields cast to int and a flag saying whether this is the
        // local player's profile.
        MyWndManager.Instance.Open(MyWndID.RankInfoUI, (int)mCurrentPlayerInfo.grade, (int)mCurrentPlayerInfo.gradeLevel, (int)mCurrentPlayerInfo.gradeStart, isSelf);
        MySkyNet.OnDlogCustomEvent("othersinfo-rankdetail-click", string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// 多语言刷新
    /// </summary>
    public void RefreshLanguage()
    {
        // Reloads every localized label from LanguageTextManager, then passes the refresh on to
        // the subscription panel so its labels use the same language.
        mPlayerId_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_PLAYERID");
        mZan_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_LIKENO");
        mCare_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_FOLLOW");
        mFans_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_FANS");
        mDetail_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_DETAILS");
        mDanGrading_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_PRESENTTIER");
        mFiveKill_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_FIVEKILLS");
        mHolyShit_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_EIGHTKILLS");
        mTotlePlayGame_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_TOTLEMATCH");
        mKill_Des_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_TOTLEKILL");
        mMaxArea_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_MAXIMUMAREA");
        mSingleMaxKill_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_MAXIMUMKILL");
        mCareBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_FOLLOW");
        mCancleCareBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_FOLLOWED");
        mChatBnt_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_WISPER");
        mSubscriptionBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_SUBSCRIBE");
        mJoinGameBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_JOIN");
        mZanBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_LIKE");
        mObserveBnt_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_BUTTON_WATCH");
        mModificationSelfBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_SELFINFO_MODIFICATION");
        mSubscriptionUI.Refresh();
    }

    /// <summary>
    /// 更新被赞数目
    /// </summary>
    private void RefreshPlayerPraise(object obj)
    {
        // The cast assumes the event payload is a PlayerPraise_STC; any other type throws
        // InvalidCastException. Error codes other than the two checked here show nothing.
        PlayerPraise_STC body = (PlayerPraise_STC)obj;
        if (body.errorcode == (uint)ErrorPlayerPraise.errorcode_isOk)
        {
            // The cached count is updated only when the reply is for the player currently shown. A
            // reply that arrives after switching to another profile still shows the tip but leaves
            // this panel's number alone.
            if (body.playerId == mCurrentPlayerInfo.playerId)
            {
                mCurrentPlayerInfo.zanNum = body.praiseCount;
                // Concatenating with string.Empty gives the decimal text, so a praise count of 12
                // shows as "12".
                mZanText.text = string.Empty + mCurrentPlayerInfo.zanNum;
            }
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_BUTTON_ONCE"));
            MySkyNet.OnDlogCustomEvent("othersinfo-like-click", string.Empty, string.Empty, string.Empty);
        }
        else if (body.errorcode == (uint)ErrorPlayerPraise.errorcode_be_praise)
        {
            // This error code means the player has already been praised, so only a tip is shown.
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_INFO_LIKED"));
        }
    }
    /// <summary>
    /// 询问用户某个玩家信息
    /// </summary>
    /// <param name="playerId"></param>
    private void AskPlayerIdInfo(string playerId)
    {
        // The failure tip is hidden and the loading image is opened with RefreshUI as its callback
        // before the request goes out. The id string must parse as a ulong, so it must be all
        // digits and no larger than 18446744073709551615.
        mNoDataTip_Text.gameObject.SetActive(false);
        mLoadingImage.Open(RefreshUI);
        EventManager.Instance.TriggerEvent(EventType.AskCheckPlayerInfo, ulong.Parse(playerId));
    }

    /// <summary>
    /// 打开
    /// </summary>
    /// <param name="playerID"></param>
    public void Open(ulong playerID)
    {
        // Seven handlers are registered here. Close removes the same seven, so the two lists must
        // be kept in step.
        gameObject.SetActive(true);
        EventManager.Instance.RegisteEvent(EventType.RefreshModificationPlayerFlag, RefreshFlagBtn);
        EventManager.Instance.RegisteEvent(EventType.RefreshCheckPlayerInfoMessage, RefreshUI);
        EventManager.Instance.RegisteEvent(EventType.RefreshPlayerPraise, RefreshPlayerPraise);
        EventManager.Instance.RegisteEvent(EventType.changeHeadUrl, RefreshBaseIconUI);
        EventManager.Instance.RegisteEvent(EventType.changeSex, RefreshBasePropertyUI);
        EventManager.Instance.RegisteEvent(EventType.changeAge, RefreshBasePropertyUI);
        EventManager.Instance.RegisteEvent(EventType.ChangeName, RefreshBasePropertyUI);
        //缓存
        if (mCurrentPlayerInfo == null || mCurrentPlayerInfo.playerId != playerID)
        {
            AskPlayerIdInfo(playerID.ToString());
            mRoot.SetActive(false);
        }
        else
        {
            mLoadingImage.Close();
            mRoot.SetActive(true);
        }
        //退出订阅界面
        mSubscriptionUI.Close();
        mMsdkIcon.Open(playerID);
        //隐藏界面
        mNoDataTip_Text.text = string.Format(LanguageTextManager.GetString("IDS_PLAYERINFO_REFRESHFAIL"), playerID);
        mNoDataTip_Text.gameObject.SetActive(false);
        //关闭组队
        mPlayerInfoTeamGame.Close();
        //开启观战
        MiroToActivityData miroToData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The watch button is shown only while MiroToActivityData reports activity "10038" as
        // available. This happens on every Open, including cache hits.
        mObserveBtn.SetActive(miroToData.isActivityAvaible((10038).ToString()));
    }

    /// <summary>
    /// 更新关注按钮
    /// </summary>
    /// <param name="obj"></param>
    private void RefreshFlagBtn(object obj = null)
    {
        // A null obj means a direct call, as from RefreshUI, and skips the id check. An event
        // payload must be a boxed ulong, or the cast throws. Events for other players are ignored.
        if (obj == null || (ulong)obj == mCurrentPlayerInfo.playerId)
        {
            FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
            bool isMeetFriendCareFlag = friendData.IsMeetFriendCareFlag(mCurrentPlayerInfo.playerId);
            //观察UI
            bool isMeetFriendFlagInStatu = mCurrentPlayerInfo.type == (uint)EnumFlagRelationType.friend || mCurrentPlayerInfo.type == (uint)EnumFlagRelationType.team;
            mObserveNomalImage.SetActive(isMeetFriendFlagInStatu);
            mObserveDisableImage.SetActive(!isMeetFriendFlagInStatu);
            mJoinGameNomalImage.SetActive(isMeetFriendFlagInStatu);
            mJoinGameDisableImage.SetActive(!isMeetFriendFlagInStatu);
            mObserveBnt_text.color = isMeetFriendFlagInStatu ? ColorConfig.COMMON_GREEN : ColorConfig.COMMON_GARY;
            mJoinGameBtn_text.color = isMeetFriendFlagInStatu ? ColorConfig.COMMON_GREEN : ColorConfig.COMMON_GARY;
            mChatBtn.SetActive(false);
            // Follow and unfollow are mutually exclusive. Subscribe appears only while the player
            // is followed, because SubscriptionUI changes the subscriptions of a followed player.
            mCareBtn.SetActive(!isMeetFriendCareFlag);
            mCancleBtn.SetActive(isMeetFriendCareFlag);
            mSubscriptionBtn.SetActive(isMeetFriendCareFlag);
        }
    }

    /// <summary>
    /// 刷新玩家头像
    /// </summary>
    /// <param name="obj"></param>
    private void RefreshBaseIconUI(object obj = null)
    {
        // Chooses the avatar source. The local player uses the texture held in GlobalData. An
        // avatarType of 0 downloads avatarUrl. Any other value asks for the built-in icon with
        // that index. Both lookups call mIcon.SetIcon when the image is ready.
        bool isSelf = mCurrentPlayerInfo.playerId == GlobalData.playerData.mAwardPlayerID;
        if (isSelf)
        {
            mIcon.SetIcon(GlobalData.playerData.GetIconTexture());
        }
        else if (mCurrentPlayerInfo.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(mCurrentPlayerInfo.avatarUrl, mIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)mCurrentPlayerInfo.avatarType, mIcon.SetIcon);
        }
    }
    /// <summary>
    /// 客户端广播数据
    /// </summary>
    /// <param name="obj"></param>
    private void RefreshBasePropertyUI(object obj = null)
    {
        // For the local player the values come from GlobalData rather than the server record. That
        // way changeSex, changeAge and ChangeName events show local edits without a new request.
        bool isSelf = mCurrentPlayerInfo.playerId == GlobalData.playerData.mAwardPlayerID;
        Sex sex = (Sex)(isSelf ? GlobalData.playerData.mSex : mCurrentPlayerInfo.sex);
        ushort age = isSelf ? GlobalData.playerData.mAge : mCurrentPlayerInfo.age;
        string playerName = isSelf ? GlobalData.playerData.mName : mCurrentPlayerInfo.name;
        //服务器广播数据
        if (sex == Sex.None)
        {
            mSexText.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_SEXUNKNOW");
        }
        else if (sex == Sex.Male)
        {
            mSexText.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_MALE");
        }
        else if (sex == Sex.Female)
        {
            mSexText.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_FEMALE");
        }
        mPlayerNameText.text = playerName;
        mManObj.SetActive(Sex.Male == sex);
        mWomanObj.SetActive(Sex.Female == sex);

        // 65535 is the ushort maximum, so the >= test only matches that value, which is shown as
        // unknown age. For example, 25 shows "25".
        mAgeText.text = age >= 65535 ? LanguageTextManager.GetString("IDS_FRIEND_INFO_AGEUNKNOW") : string.Empty + age;
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshUI(object obj)
    {
        // A null reply is treated as a failed lookup. The retry tip is shown, and the cache and
        // the root object are left as they were.
        if (obj == null)
        {
            mNoDataTip_Text.gameObject.SetActive(true);
            return;
        }
        mNoDataTip_Text.gameObject.SetActive(false);
        mRoot.SetActive(true);
        mLoadingImage.Close();
        // Replaces the cache read by every handler in this class. This has to happen before the
        // refresh calls below.
        mCurrentPlayerInfo = ((CheckPlayerInfo_STC)obj).playerInfo;
        // 玩家ID
        mPlayerID.text = string.Empty + mCurrentPlayerInfo.playerId + "<a href=" + mCurrentPlayerInfo.playerId + ">[复制]</a>";
        // 被赞
        mZanText.text = string.Empty + mCurrentPlayerInfo.zanNum;
        // 关注人数
        mCareNumText.text = string.Empty + mCurrentPlayerInfo.careNum;
        // 粉丝人数
        mFansText.text = string.Empty + mCurrentPlayerInfo.fansNum;
        // 五杀数量
        mFiveKillText.text = string.Empty + mCurrentPlayerInfo.killFiveNum;
        // 超神数量
        mHolyShitText.text = string.Empty + mCurrentPlayerInfo.holyShitNum;
        // 总对局数量
        mTotlePlayGameText.text = string.Empty + mCurrentPlayerInfo.playGameNum;
        // 总击杀数
        mTotleKillNumText.text = string.Empty + mCurrentPlayerInfo.killNum;
        // 圈地总面积
        mTotleAreaText.text = string.Empty + mCurrentPlayerInfo.areaNum;
        // 最高击杀数
        mSingleMaxKillNumText.text = string.Empty + mCurrentPlayerInfo.singleMaxKillNum;
        mDanGradingContent.OnRefresh(mCurrentPlayerInfo.grade, mCurrentPlayerInfo.gradeLevel, mCurrentPlayerInfo.gradeStart, false);
        //更新关注按钮
        RefreshFlagBtn();
        //self info?
        bool isSelf = mCurrentPlayerInfo.playerId == GlobalData.playerData.mAwardPlayerID;
        // The other-player and self button groups are mutually exclusive.
        mOtherInfoBtnObj.SetActive(!isSelf);
        mSelfInfoBtnObj.SetActive(isSelf);
        //global login mode show
        mModificationSelfBtn.SetActive(isSelf && GlobalData.playerData.mLonginMode != LoginMode.yk);
        mCheckPlayerIconBtn.SetActive(isSelf && GlobalData.playerData.mLonginMode != LoginMode.yk);
        mCameraObj.SetActive(isSelf && GlobalData.playerData.mLonginMode != LoginMode.yk);
        // Both calls read the record just stored, so they must run after the assignment above.
        RefreshBaseIconUI();
        RefreshBasePropertyUI();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Hides the panel and removes the seven handlers added by Open. The cached record is kept,
        // so reopening the same id shows it without a request.
        gameObject.SetActive(false);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshModificationPlayerFlag, RefreshFlagBtn);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshCheckPlayerInfoMessage, RefreshUI);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshPlayerPraise, RefreshPlayerPraise);
        EventManager.Instance.RemoveEventHandel(EventType.changeHeadUrl, RefreshBaseIconUI);
        EventManager.Instance.RemoveEventHandel(EventType.changeSex, RefreshBasePropertyUI);
        EventManager.Instance.RemoveEventHandel(EventType.changeAge, RefreshBasePropertyUI);
        EventManager.Instance.RemoveEventHandel(EventType.ChangeName, RefreshBasePropertyUI);
    }
    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        // With the cache empty, the null test in Open is true, so the next Open always sends a
        // request.
        mCurrentPlayerInfo = null;
    }
}

/// <summary>
/// 组队游戏界面
/// </summary>
public class PlayerInfoTeamGame : MonoBehaviour
{
    public GameObject mHelpJoinTeamGameBtn;
    public GameObject mHateJoinTeamGameBtn;
    public GameObject mCloseBtn;

    /// <summary>
    /// Target player id, set by Open and read by both join buttons. It is 0 until Open is first
    /// called.
    /// </summary>
    private ulong mPlayerId;
    private void Start()
    {
        MyUIEventListener.AddEventLister(mHateJoinTeamGameBtn, my_UiEventType.click, OnHateJoinTeamGameBtn);
        MyUIEventListener.AddEventLister(mHelpJoinTeamGameBtn, my_UiEventType.click, OnHelpJoinTeamGameBtn);
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
    }

    /// <summary>
    /// Stores the target before activating the panel, so the buttons always use the id from the
    /// most recent Open.
    /// </summary>
    public void Open(ulong playerId)
    {
        mPlayerId = playerId;
        gameObject.SetActive(true);

    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The two join buttons leave the panel open; only this close button, or PlayerInfoPlane
    /// calling Close, hides it.
    /// </summary>
    private void OnCloseBtn(GameObject go)
    {
        Close();
    }
    // 组队辅助参战
    private void OnHelpJoinTeamGameBtn(GameObject go)
    {
        // Join request that sets helpHim to true, for helping the target.
        JoinGame_CTS body = new JoinGame_CTS();
        body.bePlayerId = mPlayerId;
        body.helpHim = true;
        EventManager.Instance.TriggerEvent(EventType.AskJoinGame, body);
    }
    // 组队敌对参战
    private void OnHateJoinTeamGameBtn(GameObject go)
    {
        // The same request as the help button, but with helpHim set to false, for opposing the
        // target.
        JoinGame_CTS body = new JoinGame_CTS();
        body.bePlayerId = mPlayerId;
        body.helpHim = false;
        EventManager.Instance.TriggerEvent(EventType.AskJoinGame, body);
    }
}
/// <summary>
/// 订阅活动界面
/// </summary>
public class SubscriptionUI : MonoBehaviour
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public GameObject mCloseBtn;
    /// <summary>
    /// 确认按钮
    /// </summary>
    public GameObject mSureBtn;
    /// <summary>
    /// 上下线订阅类型
    /// </summary>
    public Toggle mOnlineToggle;
    /// <summary>
    /// 游戏提示订阅类型
    /// </summary>
    public Toggle mGameToggle;

    /// <summary>
    /// 玩家信息数据
    /// </summary>
    private Snake.Friend.PlayerInfoData mPlayerInfoData;

    public Text mTitle_text;
    public Text mOnline_Tip_text;
    public Text mJoinGame_Tip_text;
    public Text mSureBtn_text;

    private void Start()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Closes the panel and then sends two requests on the same body object. The first sets online
    /// or unOnline from mOnlineToggle. The second sets startGame or unStartGame from mGameToggle.
    /// Both states are sent every time, whether or not a toggle changed.
    /// </summary>
    private void OnSureBtn(GameObject go)
    {
        Close();
        ModifyFriendState_CTS body = new ModifyFriendState_CTS();
        body.playerId = mPlayerInfoData.playerId;

        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {
                body.type = mOnlineToggle.isOn ? (uint)EnumModifyFriendStateType.online : (uint)EnumModifyFriendStateType.unOnline;
            }
            else
            {
                body.type = mGameToggle.isOn ? (uint)EnumModifyFriendStateType.startGame : (uint)EnumModifyFriendStateType.unStartGame;
            }
            EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, body);
        }
    }
    /// <summary>
    /// 刷新状态
    /// </summary>
    private void RefreshUI()
    {
        // Sets the toggles from the subscription flags held in FriendData, so they show the stored
        // state each time the panel opens.
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        mOnlineToggle.isOn = friendData.IsMeetFriendSubscriptionType(mPlayerInfoData.playerId, eFriendSubscriptionFlags.online);
        mGameToggle.isOn = friendData.IsMeetFriendSubscriptionType(mPlayerInfoData.playerId, eFriendSubscriptionFlags.game);
    }

    public void Open(Snake.Friend.PlayerInfoData playerInfo)
    {
        gameObject.SetActive(true);
        // The record must be stored before RefreshUI, because RefreshUI reads its playerId.
        mPlayerInfoData = playerInfo;
        RefreshUI();
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called from PlayerInfoPlane.RefreshLanguage to reload this panel's localized labels.
    /// </summary>
    public void Refresh()
    {
        mTitle_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_TITLE_SUBSCRIBE");
        mOnline_Tip_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_ONLINENOTICE");
        mJoinGame_Tip_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_STARTGAMENOTICE");
        mSureBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_INFO_SUREBTN_DES");
    }
}

/// <summary>
/// 扩展CommonItem
/// 扩展功能:
///     1.锁状态提示
/// </summary>
public class CommonItemEx : EmailAwardContent
{
    public GameObject mLockObj;
    public GameObject mNumTextObj;

    /// <summary>
    /// Inserts isLock and isShowNumText ahead of the base parameters, then runs the base Open
    /// first. Each extra object is toggled only if it is assigned, so prefabs without a lock or
    /// count object still work.
    /// </summary>
    public void Open(uint itemId, uint count, bool isLock, bool isShowNumText, bool showText = false, bool isApplySize = false)
    {
        base.Open(itemId, count, showText, isApplySize);
        
        if (mLockObj != null)
        {
            mLockObj.SetActive(isLock);
        }
        if (mNumTextObj != null)
        {
            mNumTextObj.SetActive(isShowNumText);
        }
    }
}
