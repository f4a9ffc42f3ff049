/*
 * Nickname entry window. On open it fills the field from the login data of the mode being tried
 * and raises cmdSex with the player's sex. It validates each finished edit, and on confirm raises
 * SendCmdRegisterNickName with the last accepted name. It closes itself when a ChangeName event
 * reports true. The handlers added in Open are removed in Close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SetPlayerNameUI : MyWndBase
{
    public DynamicIcon mPlayerIcon;
    public InputField mInputName;
    public GameObject mSureBtn;
    /// <summary>
    /// Holds the last name that passed the keyword check, or the initial nickname from login data.
    /// The confirm button sends this rather than the field text.
    /// </summary>
    private string mDefultName;


    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
        MyWidgetEvent.RegisterUIEvent(mInputName.gameObject, my_WidgetEvent.inputField_E, InputEnd);
    }

    private void InputEnd(object[] objs)
    {
        // Input is passed through TraceUtil.GetPlaces with nameMaxLength before checking. Empty or
        // disallowed text puts mDefultName back in the field and shows a tip; only an accepted
        // name replaces mDefultName.
        string str = (string)objs[0];
        str = TraceUtil.GetPlaces(str, GlobalData.nameMaxLength);
        eCheckStringState state =  ConfigContainer.Instance.CheckKeywordAllow(str);
        switch (state)
        {
            case eCheckStringState.empty:
                mInputName.text = mDefultName;
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_EMPTY"));
                break;
            case eCheckStringState.illegality:
                mInputName.text = mDefultName;
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_WARNING"));
                break;
            case eCheckStringState.ok:
                mDefultName = str;
                break;
            default:
                break;
        }
    }

    private void OnSureBtn(GameObject go)
    {
        // Checked again because the initial name from login data never went through InputEnd.
        eCheckStringState state = ConfigContainer.Instance.CheckKeywordAllow(mDefultName);
        switch (state)
        {
            case eCheckStringState.empty:
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_EMPTY"));
                break;
            case eCheckStringState.illegality:
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_WARNING"));
                break;
            case eCheckStringState.ok:
                EventManager.Instance.TriggerEvent(EventType.SendCmdRegisterNickName, mDefultName);
                break;
            default:
                break;
        }
    }

    private void RefreshIcon(object obj)
    {
        mPlayerIcon.SetIcon(GlobalData.playerData.GetIconTexture());
    }

    private void ChangeName(object obj)
    {
        // Only a true result closes the window; false leaves it open for another try.
        bool state = (bool)obj;
        if (state)
        {
            Close();
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        RefreshIcon(null);
        LoginData loginData = GlobalData.playerData.GetLoginData(GlobalData.playerData.mTryLonginMode);
        mDefultName = TraceUtil.GetPlaces(loginData.nickName, GlobalData.nameMaxLength);
        mInputName.text = mDefultName;
        EventManager.Instance.RegisteEvent(EventType.changeHeadUrl, RefreshIcon);
        EventManager.Instance.RegisteEvent(EventType.ChangeName, ChangeName);
        // The sex value is narrowed to a byte and passed with cmdSex.
        byte cmdSex = (byte)loginData.sex;
        EventManager.Instance.TriggerEvent(EventType.cmdSex, cmdSex);
    }

    public override void RefreshView()
    {
        base.RefreshView();
    }

    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.changeHeadUrl, RefreshIcon);
        EventManager.Instance.RemoveEventHandel(EventType.ChangeName, ChangeName);
    }
}
