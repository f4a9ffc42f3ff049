using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lobby, the window of the town state. It shows the player's name and currencies, starts a free
/// battle, and opens the windows that are reached from the lobby. Windows opened over it hide its
/// animated part through SetAnimActive and show it again when they close.
/// </summary>
public class FrontUI : MyWndBase
{
    public Text mName_text;
    public Text mCoin_text;
    public Text mDiamond_text;
    /// <summary>
    /// 主界面的动画部分，被其他界面盖住时隐藏
    /// </summary>
    public GameObject mAnimRoot;
    public TreasureBoxButton mTreasureBoxButton;

    public GameObject mStartGameBtn;
    public GameObject mTeamBtn;
    public GameObject mPlayerInfoBtn;
    public GameObject mSettingBtn;
    public GameObject mRankBtn;
    public GameObject mItemBtn;
    public GameObject mEmailBtn;
    public GameObject mFriendBtn;
    public GameObject mActivityBtn;
    public GameObject mWatchBtn;
    public GameObject mSignInBtn;
    public GameObject mGiftExchangeBtn;
    public GameObject mShareAwardBtn;
    public GameObject mBindingPhoneBtn;

    private bool mIsUserDataReceived = false;

    /// <summary>
    /// The user data may arrive before the lobby opens, so its handler stays registered for the
    /// session, after PlayerData's, which stores the name first.
    /// </summary>
    public override void Init()
    {
        base.Init();
        EventManager.Instance.RegisteEvent(EventType.UserDataReceiveEvent, OnUserDataReceive);
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mStartGameBtn, my_UiEventType.click, OnStartGameBtn);
        MyUIEventListener.AddEventLister(mTeamBtn, my_UiEventType.click, OnTeamBtn);
        MyUIEventListener.AddEventLister(mPlayerInfoBtn, my_UiEventType.click, OnPlayerInfoBtn);
        MyUIEventListener.AddEventLister(mSettingBtn, my_UiEventType.click, OnSettingBtn);
        MyUIEventListener.AddEventLister(mRankBtn, my_UiEventType.click, OnRankBtn);
        MyUIEventListener.AddEventLister(mItemBtn, my_UiEventType.click, OnItemBtn);
        MyUIEventListener.AddEventLister(mEmailBtn, my_UiEventType.click, OnEmailBtn);
        MyUIEventListener.AddEventLister(mFriendBtn, my_UiEventType.click, OnFriendBtn);
        MyUIEventListener.AddEventLister(mActivityBtn, my_UiEventType.click, OnActivityBtn);
        MyUIEventListener.AddEventLister(mWatchBtn, my_UiEventType.click, OnWatchBtn);
        MyUIEventListener.AddEventLister(mSignInBtn, my_UiEventType.click, OnSignInBtn);
        MyUIEventListener.AddEventLister(mGiftExchangeBtn, my_UiEventType.click, OnGiftExchangeBtn);
        MyUIEventListener.AddEventLister(mShareAwardBtn, my_UiEventType.click, OnShareAwardBtn);
        MyUIEventListener.AddEventLister(mBindingPhoneBtn, my_UiEventType.click, OnBindingPhoneBtn);
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.ChangeName, RefreshName);
        EventManager.Instance.RegisteEvent(EventType.UpdateCurrencyEvent, RefreshCurrency);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.ChangeName, RefreshName);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCurrencyEvent, RefreshCurrency);
    }

    /// <summary>
    /// A player without a name is asked for one first, and the result of a match that ended while
    /// reconnecting is shown once.
    /// </summary>
    public override void Open(params object[] param)
    {
        // The windows that close back to the lobby open it again while it is still open: nothing
        // more is done then, so the chest button's handlers are not registered twice.
        if (IsActice)
        {
            return;
        }
        base.Open(param);
        CloseLoadingImg();
        SetAnimActive(true);
        RefreshUI();
        mTreasureBoxButton.Open();
        TryOpenSetPlayerName();
        if (GlobalData.playerData.mReconnectionGameResultData != null)
        {
            object result = GlobalData.playerData.mReconnectionGameResultData;
            GlobalData.playerData.mReconnectionGameResultData = null;
            MyWndManager.Instance.Open(MyWndID.ReconnectionGameResultUI, result);
        }
    }

    public override void Close()
    {
        base.Close();
        mTreasureBoxButton.Close();
    }

    public void SetAnimActive(bool isActive)
    {
        mAnimRoot.SetActive(isActive);
    }

    private void OnUserDataReceive(object obj)
    {
        mIsUserDataReceived = true;
        if (IsActice)
        {
            RefreshUI();
            TryOpenSetPlayerName();
        }
    }

    /// <summary>
    /// 新玩家（服务器数据中没有昵称）先起名
    /// </summary>
    private void TryOpenSetPlayerName()
    {
        if (mIsUserDataReceived && string.IsNullOrEmpty(GlobalData.playerData.mName))
        {
            MyWndManager.Instance.Open(MyWndID.SetPlayerName);
        }
    }

    private void RefreshUI()
    {
        RefreshName(null);
        mCoin_text.text = GlobalData.playerData.GetCurrency(ePriceType.coin).ToString();
        mDiamond_text.text = GlobalData.playerData.GetCurrency(ePriceType.diamond).ToString();
    }

    private void RefreshName(object obj)
    {
        mName_text.text = GlobalData.playerData.mName;
    }

    private void RefreshCurrency(object mess)
    {
        ePriceType type = (ePriceType)(int)mess;
        if (type == ePriceType.diamond)
        {
            mDiamond_text.text = GlobalData.playerData.GetCurrency(ePriceType.diamond).ToString();
        }
        else if (type == ePriceType.coin)
        {
            mCoin_text.text = GlobalData.playerData.GetCurrency(ePriceType.coin).ToString();
        }
    }

    private void OnStartGameBtn(GameObject go)
    {
        // A new player's first game is the guide, which ends by starting a real one.
        if (GlobalData.playerData.isNewPlayer)
        {
            EventManager.Instance.TriggerEvent(EventType.NewplayerGuideStartGame, null);
            return;
        }
        EventManager.Instance.TriggerEvent(EventType.ClickStartGame, null);
        ShowLoadingImg();
    }

    private void OnTeamBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.TeamUI);
    }

    private void OnPlayerInfoBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.PlayerInfo);
    }

    private void OnSettingBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.settingUI);
    }

    private void OnRankBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.RankUI).JumpTab();
    }

    private void OnItemBtn(GameObject go)
    {
        // true: the item list is sorted again on open.
        MyWndManager.Instance.Open(MyWndID.ItemBaseUI, true).JumpTab();
    }

    private void OnEmailBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.EmailUI);
    }

    private void OnFriendBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.FriendUI);
    }

    private void OnActivityBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.ActivityUI);
    }

    private void OnWatchBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.WatchUI);
    }

    private void OnSignInBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.SignInUI);
    }

    private void OnGiftExchangeBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.JGGiftExchangeUI);
    }

    private void OnShareAwardBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.ShareAwardUI);
    }

    private void OnBindingPhoneBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.BindingPhoneUI);
    }
}
