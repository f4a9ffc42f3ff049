/*
 * Settings window with two tabs, settings and redeem code, switched by mSettingToggle and
 * mRedeemToggle. The settings tab holds the background and effect sound switches, which are saved
 * at once. It also holds the move control type and hand habit, which RefreshPlayerHandle lays out
 * live and Close saves, plus the display language and login or logout. Open loads PlayerData and
 * snapshots the control choices; Close writes them back, persists them and logs an analytics event
 * for each choice that changed. Logout takes two steps: the button raises LoginOut, and the
 * ReceiveLoginOut handler registered while the window is open returns the game to the intro state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class SettingUI : MyWndBase
{
    public GameObject mCloseBtn;
    public GameObject mLoginInBtn;
    public GameObject mCencleLoginInBtn;
    public MyToggle mBgToggle;
    public MyToggle mGameToggle;
    public Toggle virtualKeyboardToggle;
    public Toggle slideToggle;
    public Toggle analogStickToggle;
    public Toggle leftToggle;
    public Toggle rightToggle;
    public RectTransform virtualKeyboardRT;
    public RectTransform skillRT;
    public GameObject virtualKeyboardGo;
    public GameObject analogStickGo;
    public Text mLoginState;
    /// <summary>
    /// Fetched lazily in Open and set to null in Close after saving, so each opening reads current
    /// data.
    /// </summary>
    private PlayerData playerData;

    /// <summary>
    /// Anchored positions of the keyboard and skill widgets as captured in FirstOpen, used as the
    /// left-handed layout. The right-handed layout swaps them.
    /// </summary>
    private Vector2 leftButtonPos;
    private Vector2 rightButtonPos;

    /// <summary>
    /// Control choices as they were at Open, compared in Close to decide which change events to
    /// log.
    /// </summary>
    private PlayerHandleType mPlayerHandleType;
    private PlayerHandleHabit mPlayerHandleHabit;
    public uTweenScale mTipBindingObj;
    public enum SettingUIState
    {
        setting,
        redeem,
    }

    SettingUIState mState = SettingUIState.setting;

    /// <summary>
    /// Shows exactly one of the two panels; the default branch leaves both as they are.
    /// </summary>
    private void UpdateState(SettingUIState state)
    {
        mState = state;
        switch (mState)
        {
            case SettingUIState.setting:
                mSettingWindows.SetActive(true);
                mRedeemWindows.SetActive(false);
                break;
            case SettingUIState.redeem:
                mSettingWindows.SetActive(false);
                mRedeemWindows.SetActive(true);
                break;
            default:
                break;
        }
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mLoginInBtn, my_UiEventType.click, OnLoginInBtn);
        MyUIEventListener.AddEventLister(mCencleLoginInBtn, my_UiEventType.click, OnCencleLoginInBtn);
        MyUIEventListener.AddEventLister(mBgToggle.gameObject, my_UiEventType.click, OnBgToggleBtn);
        MyUIEventListener.AddEventLister(mGameToggle.gameObject, my_UiEventType.click, OnGameToggleBtn);
        MyWidgetEvent.RegisterUIEvent(virtualKeyboardToggle, my_WidgetEvent.toggle, RefreshPlayerHandle);
        MyWidgetEvent.RegisterUIEvent(slideToggle, my_WidgetEvent.toggle, RefreshPlayerHandle);
        MyWidgetEvent.RegisterUIEvent(analogStickToggle, my_WidgetEvent.toggle, RefreshPlayerHandle);
        MyWidgetEvent.RegisterUIEvent(leftToggle, my_WidgetEvent.toggle, RefreshPlayerHandle);
        MyWidgetEvent.RegisterUIEvent(rightToggle, my_WidgetEvent.toggle, RefreshPlayerHandle);
        MyWidgetEvent.RegisterUIEvent(mSettingToggle, my_WidgetEvent.toggle, OnToggleSetting);
        MyWidgetEvent.RegisterUIEvent(mRedeemToggle, my_WidgetEvent.toggle, OnToggleRedeem);
        MyUIEventListener.AddEventLister(mRedeemButton, my_UiEventType.click, OnClickRedeemButton);
        dropDown.onValueChanged.AddListener(DropDownChanged);
        mAgreementBtn.onHrefClick.AddListener(OnAgreementBtn);
    }

    private void OnAgreementBtn(string link)
    {
        // The clicked link text is ignored; the URL always comes from the localized string table.
        Application.OpenURL(LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_URL"));
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
    }

    private void OnLoginInBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.BindingUI);
        // The binding window opens for every login mode. Only for an unbound guest is mIsBinding
        // set and saved before TipCircle is raised, which makes RefreshTip hide the binding tip
        // from then on.
        if (GlobalData.playerData.mLonginMode == LoginMode.yk && !GlobalData.playerData.mIsBinding)
        {
            GlobalData.playerData.mIsBinding = true;
            GlobalData.playerData.WriteLocalData();
            EventManager.Instance.TriggerEvent(EventType.TipCircle);
        }
        MySkyNet.OnDlogCustomEvent("pleaselogin-click", string.Empty, string.Empty, string.Empty);


    }
    private void OnCencleLoginInBtn(GameObject go)
    {
        // Only requests logout. The logout itself runs in LoginOut when ReceiveLoginOut arrives
        // while the window is open.
        EventManager.Instance.TriggerEvent(EventType.LoginOut);
        ShowLoadingImg();

        MySkyNet.OnDlogCustomEvent("exitlogin-click", string.Empty, string.Empty, string.Empty);
    }

    private void OnBgToggleBtn(GameObject go)
    {
        // Each click flips the toggle and maps it to full or zero volume, on giving 1 and off
        // giving 0, then saves immediately.
        mBgToggle.IsToggle = !mBgToggle.IsToggle;
        playerData.mIsOpenBgSound = mBgToggle.IsToggle;
        SoundManager.Instance.SetBgmVolume(mBgToggle.IsToggle ? 1 : 0);
        playerData.WriteLocalData();
    }

    private void OnGameToggleBtn(GameObject go)
    {
        mGameToggle.IsToggle = !mGameToggle.IsToggle;
        playerData.mIsOpenGameSound = mGameToggle.IsToggle;
        SoundManager.Instance.SetSfxVolume(mGameToggle.IsToggle ? 1 : 0);
        playerData.WriteLocalData();
    }

    private string GetLoginStateText()
    {
        // Login modes not listed below give an empty label.
        string loginStr = string.Empty;
        switch (playerData.mLonginMode)
        {
            case LoginMode.yk:
                loginStr = LanguageTextManager.GetString("IDS_SETTINGUI_GUEST");
                break;
            case LoginMode.qq:
                loginStr = LanguageTextManager.GetString("IDS_SETTINGUI_QQ");
                break;
            case LoginMode.wx:
                loginStr = LanguageTextManager.GetString("IDS_SETTINGUI_WECHAT");
                break;
            case LoginMode.account:
                loginStr = LanguageTextManager.GetString("IDS_SETTINGUI_DALNOREX");
                break;
            default:
                break;
        }
        return loginStr;
    }

    private void UpdataUI()
    {
        mBgToggle.IsToggle = playerData.mIsOpenBgSound;
        mGameToggle.IsToggle = playerData.mIsOpenGameSound;
        virtualKeyboardToggle.isOn = playerData.playerHandleType == PlayerHandleType.virtualKeyboard;
        slideToggle.isOn = playerData.playerHandleType == PlayerHandleType.fixedStick;
        analogStickToggle.isOn = playerData.playerHandleType == PlayerHandleType.analogStick;
        leftToggle.isOn = playerData.playerHandleHabit == PlayerHandleHabit.left;
        rightToggle.isOn = playerData.playerHandleHabit == PlayerHandleHabit.right;

        // Guests see the login button and others see the logout button, never both.
        bool isGuestLogin = playerData.mLonginMode == LoginMode.yk;
        mLoginInBtn.SetActive(isGuestLogin);
        mCencleLoginInBtn.SetActive(!isGuestLogin);
        mLoginState.text = GetLoginStateText();
    }

    private void LoginOut(object obj)
    {
        // Reached only while the window is open, since the handler is registered in Open and
        // removed in Close.
        GameManager.Instance.LoginOut();
        GameManager.Instance.GotoState(GameManager.GameState.INTRO);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
        // Captured here and never updated. RefreshPlayerHandle only assigns from these values, so
        // the two positions survive its swapping of the widgets.
        leftButtonPos = virtualKeyboardRT.anchoredPosition;
        rightButtonPos = skillRT.anchoredPosition;

        // Options are the eLanguageType names minus the enumEnd marker, so an option index is used
        // as the enum value. This holds while the names are declared in value order starting at 0.
        var names = new List<string>(Enum.GetNames(typeof(eLanguageType)));
        names.Remove(eLanguageType.enumEnd.ToString());
        dropDown.ClearOptions();
        dropDown.AddOptions(names);
        dropDown.value = (int)LanguageTextManager.LanguageType;
    }

    private void DropDownChanged(int index)
    {
        // Casts the dropdown index straight back to eLanguageType, relying on the same
        // index-to-value match as FirstOpen.
        EventManager.Instance.TriggerEvent(EventType.ChangeLanguegeType, (eLanguageType)index);
    }

    /// <summary>
    /// The optional parameter lets Open call it with no argument.
    /// </summary>
    private void RefreshTip(object obj = null)
    {
        MiroToActivityData miroToActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The binding tip shows only for an unbound guest while activity 10034 is available. When
        // shown, the scale tween restarts from its beginning.
        bool state = GlobalData.playerData.mLonginMode == LoginMode.yk && !GlobalData.playerData.mIsBinding && miroToActivityData.isActivityAvaible(10034.ToString());
        mTipBindingObj.gameObject.SetActive(state);
        if (state)
        {
            mTipBindingObj.ResetToBeginning();
            mTipBindingObj.Play(true);
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        if (playerData == null)
        {
            playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        }
        // Selects the settings tab each time the window opens.
        mSettingToggle.isOn = true;
        MiroToActivityData miroToActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The redeem tab is shown only while activity 10024 is available.
        mRedeemToggle.gameObject.SetActive(miroToActivityData.isActivityAvaible(10024.ToString()));
        UpdataUI();
        // A true argument passes the isOn guard, so the control widgets are laid out from the
        // toggles UpdataUI has just set.
        RefreshPlayerHandle(new object[] { true });
        CloseLoadingImg();
        RefreshTip();
        EventManager.Instance.RegisteEvent(EventType.ReceiveLoginOut, LoginOut);
        FrontUI mFrontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        mFrontUI.SetAnimActive(false);
        // Snapshot taken after UpdataUI, from the PlayerData that Close writes to.
        mPlayerHandleType = playerData.playerHandleType;
        mPlayerHandleHabit = playerData.playerHandleHabit;
        mAgreementBtn.gameObject.SetActive(true);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        mTitle_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_TITLE");
        mSoundTitle_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_MUSIC");
        mBg_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_BGM");
        mGame_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_SFX");
        mAccountTitle_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_ACCOUNT");
        mLoginBtn_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_LOGIN");
        mQuitLoginBtn_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_QUIT");
        mOperateModeTitle_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_MOVECONTROL");
        mOperateHabitTitle_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_CONTROLTYPE");
        mDir_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_DPAD");
        mCrossScreen_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_SWIPE");
        mLeft_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_LEFTHAND");
        mRight_text.text = LanguageTextManager.GetString("IDS_SETTINGUI_RIGHTHAND");
        mSettingToggle_text.text = LanguageTextManager.GetString("IDS_TITLEUI_SETTING");
        mRedeemToggle_text.text = LanguageTextManager.GetString("IDS_REDEEM_TITLE");
        mRedeemTitle.text = LanguageTextManager.GetString("IDS_REDEEM_TITLE");
        mRedeemInput.text = LanguageTextManager.GetString("IDS_REDEEM_INPUTFIELD");
        mRedeemTips.text = LanguageTextManager.GetString("IDS_REDEEM_COMMENT");
        mRedeemButtonText.text = LanguageTextManager.GetString("IDS_REDEEM_BUTTONTEXT");
    }

    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveLoginOut, LoginOut);
        // The first toggle found on wins; if none of the three is on, the stored type is kept.
        // Habit has no such case: anything but left is saved as right.
        if (virtualKeyboardToggle.isOn)
        {
            playerData.playerHandleType = PlayerHandleType.virtualKeyboard;
        }
        else if (slideToggle.isOn)
        {
            playerData.playerHandleType = PlayerHandleType.fixedStick;
        }
        else if (analogStickToggle.isOn)
        {
            playerData.playerHandleType = PlayerHandleType.analogStick;
        }

        if (leftToggle.isOn)
        {
            playerData.playerHandleHabit = PlayerHandleHabit.left;
        }
        else
        {
            playerData.playerHandleHabit = PlayerHandleHabit.right;
        }
        if (playerData != null)
        {
            playerData.WriteLocalData();
            playerData = null;
        }
        FrontUI mFrontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        mFrontUI.SetAnimActive(true);
        // One analytics event per changed setting, compared against GlobalData.playerData. The
        // event name is chosen by the new value.
        if (mPlayerHandleType != GlobalData.playerData.playerHandleType)
        {
            switch (GlobalData.playerData.playerHandleType)
            {
                case PlayerHandleType.analogStick:
                    MySkyNet.OnDlogCustomEvent("rocker-change", string.Empty, string.Empty, string.Empty);
                    break;
                case PlayerHandleType.fixedStick:
                    MySkyNet.OnDlogCustomEvent("slidscreen-change", string.Empty, string.Empty, string.Empty);
                    break;
                case PlayerHandleType.virtualKeyboard:
                    MySkyNet.OnDlogCustomEvent("directkey-change", string.Empty, string.Empty, string.Empty);
                    break;
                default:
                    break;
            }
        }
        if (mPlayerHandleHabit != GlobalData.playerData.playerHandleHabit)
        {
            switch (GlobalData.playerData.playerHandleHabit)
            {
                case PlayerHandleHabit.left:
                    MySkyNet.OnDlogCustomEvent("lefthand-click", string.Empty, string.Empty, string.Empty);
                    break;
                case PlayerHandleHabit.right:
                    MySkyNet.OnDlogCustomEvent("righthand-click", string.Empty, string.Empty, string.Empty);
                    break;
                default:
                    break;
            }
        }
    }
    // 改变操作方式
    public void RefreshPlayerHandle(object[] arr)
    {
        // Off events are ignored. The layout is rebuilt from the current state of all toggles, not
        // from the one that fired.
        bool isOn = (bool)arr[0];
        if (!isOn)
        {
            return;
        }
        virtualKeyboardGo.gameObject.SetActive(virtualKeyboardToggle.isOn);
        // The analog stick object serves both the analog stick and the slide mode.
        analogStickGo.gameObject.SetActive(analogStickToggle.isOn || slideToggle.isOn);
        // Left habit keeps the captured layout; right habit swaps the keyboard and skill
        // positions.
        if (leftToggle.isOn)
        {
            virtualKeyboardRT.anchoredPosition = leftButtonPos;
            skillRT.anchoredPosition = rightButtonPos;
        }
        else
        {
            virtualKeyboardRT.anchoredPosition = rightButtonPos;
            skillRT.anchoredPosition = leftButtonPos;
        }
    }

    public void OnToggleSetting(object[] arr)
    {
        // Only the tab being turned on acts, so an off event for a tab changes nothing.
        bool isOn = (bool)arr[0];
        if (isOn)
        {
            UpdateState(SettingUIState.setting);
        }
    }
    public void OnToggleRedeem(object[] arr)
    {
        bool isOn = (bool)arr[0];
        if (isOn)
        {
            // The analytics event is logged each time the redeem tab is turned on, before the
            // panel switches.
            MySkyNet.OnDlogCustomEvent("redeempage-click", string.Empty, string.Empty, string.Empty);
            UpdateState(SettingUIState.redeem);
        }
    }

    public Button mRedeemButton;
    public Toggle mSettingToggle;
    public Toggle mRedeemToggle;
    public GameObject mSettingWindows;
    public GameObject mRedeemWindows;
    /// <summary>
    /// The redeem code is read from this field. mRedeemInput below is a separate Text that receives
    /// the localized placeholder string.
    /// </summary>
    public InputField m_RedeemInput;
    public Dropdown dropDown;
    public InlieSpriteText mAgreementBtn;
    public Text mTitle_text;
    public Text mSoundTitle_text;
    public Text mBg_text;
    public Text mGame_text;
    public Text mAccountTitle_text;
    public Text mLoginBtn_text;
    public Text mQuitLoginBtn_text;
    public Text mOperateModeTitle_text;
    public Text mOperateHabitTitle_text;
    public Text mDir_text;
    public Text mCrossScreen_text;
    public Text mLeft_text;
    public Text mRight_text;
    public Text mSettingToggle_text;
    public Text mRedeemToggle_text;
    public Text mRedeemTitle;
    public Text mRedeemInput;
    public Text mRedeemTips;
    public Text mRedeemButtonText;
    private void OnClickRedeemButton(GameObject go)
    {
        MySkyNet.OnDlogCustomEvent("redeemcode-redeem-click", string.Empty, string.Empty, string.Empty);
        GameDaraService mGameDaraService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
        // The code is trimmed of surrounding whitespace before it is passed to the game data
        // service.
        mGameDaraService.OnReceiveRedeemCodeUse(m_RedeemInput.text.Trim());
    }
}
