/*
 * Window for editing the player's name, age, sex and head icon. Edits are not written locally:
 * each button or finished input raises an EventManager event (cmdSex, cmdAge or
 * SendCmdRegisterNickName). The fields are redrawn from GlobalData.playerData when change events
 * come back to UpdateUI or RefreshIcon. Open has two modes. With any argument it goes straight to
 * the icon picker, passing Close as its callback; without one it subscribes to the change events
 * and fills the fields. Close removes those subscriptions whichever mode was used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModifiyPlayerInfoUI : MyWndBase
{
    public GameObject mCloseBtn;
    public MyToggle mSexManBtn;
    public MyToggle mSexWomanBtn;
    public GameObject mIconBtn;
    public InputField mNameInput;
    public InputField mAgeInput;
    public DynamicIcon mPlayerIcon;
    public PlayerIconContent mPlayerIconContent;

    /// <summary>
    /// Set by Open when any argument is passed. When true, the window was opened only to show the
    /// icon picker, and the change events were not registered.
    /// </summary>
    private bool mIsTriggerIcon = false;

    public Text mUserNameDes_text;
    public Text mAgeDes_text;
    public Text mSexDes_text;
    public Text mSexNanState_text;
    public Text mSexNvState_text;

    public override void Init()
    {
        base.Init();
        // The icon picker is set up after the base window, so it is already parented and placed
        // when this runs.
        mPlayerIconContent.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mSexManBtn.gameObject, my_UiEventType.click, OnSexManBtn);
        MyUIEventListener.AddEventLister(mSexWomanBtn.gameObject, my_UiEventType.click, OnSexWomanBtn);
        MyUIEventListener.AddEventLister(mIconBtn, my_UiEventType.click, OnIconBtn);
        MyWidgetEvent.RegisterUIEvent(mNameInput.gameObject, my_WidgetEvent.inputField_E, OnInputNameEnd);
        MyWidgetEvent.RegisterUIEvent(mAgeInput.gameObject, my_WidgetEvent.inputField_E, OnInputAgeEnd);
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
    }

    private void OnSexManBtn(GameObject go)
    {
        // 1 stands for man and 2 for woman, the same values UpdateUI tests when it sets the
        // toggles.
        byte sex = 1;
        EventManager.Instance.TriggerEvent(EventType.cmdSex, sex);
    }

    private void OnSexWomanBtn(GameObject go)
    {
        byte sex = 2;
        EventManager.Instance.TriggerEvent(EventType.cmdSex, sex);
    }

    private void OnIconBtn(GameObject go)
    {
        mPlayerIconContent.Open();
        MySkyNet.OnDlogCustomEvent("changehead--click");
    }

    private void OnInputNameEnd(object[] objArr)
    {
        string txt = (string)objArr[0];
        // The text is passed through TraceUtil.GetPlaces with GlobalData.nameMaxLength. The
        // result, not the raw input, is what gets checked and sent.
        txt = TraceUtil.GetPlaces(txt, GlobalData.nameMaxLength);

        eCheckStringState state = ConfigContainer.Instance.CheckKeywordAllow(txt);
        switch (state)
        {
            // For an empty or disallowed name, the field is reset to the stored name and a
            // localized tip is shown. Nothing is sent.
            case eCheckStringState.empty:
                mNameInput.text = GlobalData.playerData.mName;
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_EMPTY"));
                break;
            case eCheckStringState.illegality:
                mNameInput.text = GlobalData.playerData.mName;
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_WARNING"));
                break;
            case eCheckStringState.ok:
                // Only an accepted name is sent. The field keeps the typed text until a
                // PlayerDataName event makes UpdateUI rewrite it from player data.
                EventManager.Instance.TriggerEvent(EventType.SendCmdRegisterNickName, txt);
                break;
        }

        MySkyNet.OnDlogCustomEvent("changeuser-click");
    }

    private void OnInputAgeEnd(object[] objArr)
    {
        string txt = (string)objArr[0];
        // An empty age is ignored, as is text that is not a number from 0 to 65535.
        ushort age;
        if (!string.IsNullOrEmpty(txt) && ushort.TryParse(txt, out age))
        {
            EventManager.Instance.TriggerEvent(EventType.cmdAge, age);
        }
    }

    private void RefreshIcon(object obj)
    {
        mPlayerIcon.SetIcon(GlobalData.playerData.GetIconTexture());
    }

    private void UpdateUI(object obj)
    {
        mNameInput.text = GlobalData.playerData.mName;
        // A stored age of 65535 or more shows an empty field instead of a number. For example,
        // 65535 gives "" while 30 gives "30".
        if (GlobalData.playerData.mAge >= 65535)
        {
            mAgeInput.text = "";
        }
        else
        {
            mAgeInput.text = GlobalData.playerData.mAge.ToString();
        }
        // Each toggle is set from mSex on its own, so a value other than 1 or 2 leaves both off.
        mSexManBtn.IsToggle = GlobalData.playerData.mSex == 1;
        mSexWomanBtn.IsToggle = GlobalData.playerData.mSex == 2;
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // Any non-empty argument list selects icon-only mode; the argument values themselves are
        // never read.
        mIsTriggerIcon = param != null && param.Length > 0;
        if (mIsTriggerIcon)
        {
            mPlayerIconContent.Open(Close);
            MySkyNet.OnDlogCustomEvent("changehead--click");
        }
        else
        {
            // The icon and fields are filled once now. The registrations that follow keep them
            // current while the window stays open.
            RefreshIcon(null);
            EventManager.Instance.RegisteEvent(EventType.changeHeadUrl, RefreshIcon);
            EventManager.Instance.RegisteEvent(EventType.PlayerDataName, UpdateUI);
            EventManager.Instance.RegisteEvent(EventType.changeSex, UpdateUI);
            EventManager.Instance.RegisteEvent(EventType.changeAge, UpdateUI);	
            UpdateUI(null);
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // Labels are filled from the current language. The base call records that language, so
        // Open refreshes again only after a language switch.
        mUserNameDes_text.text = LanguageTextManager.GetString("IDS_CHANGEINFOUI_NICKNAME");
        mAgeDes_text.text = LanguageTextManager.GetString("IDS_CHANGEINFOUI_AGE");
        mSexDes_text.text = LanguageTextManager.GetString("IDS_CHANGEINFOUI_GENDER");
        mSexNanState_text.text = LanguageTextManager.GetString("IDS_CHANGEINFOUI_MALE");
        mSexNvState_text.text = LanguageTextManager.GetString("IDS_CHANGEINFOUI_FEMALE");
        mPlayerIconContent.RefreshView();
    }

    public override void Close()
    {
        base.Close();
        // These removals run in both modes, including icon-only mode, where nothing was
        // registered.
        EventManager.Instance.RemoveEventHandel(EventType.changeHeadUrl, RefreshIcon);
        EventManager.Instance.RemoveEventHandel(EventType.PlayerDataName, UpdateUI);
        EventManager.Instance.RemoveEventHandel(EventType.changeSex, UpdateUI);
        EventManager.Instance.RemoveEventHandel(EventType.changeAge, UpdateUI);
    }
}
