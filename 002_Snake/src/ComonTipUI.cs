/*
 * A yes/no confirmation dialog. Open reads up to six positional parameters: description, yes text,
 * no text, title, yes button type and no button type. Missing parameters fall back to localized
 * strings or to the button types captured in Init. Either button closes the dialog and passes true
 * or false to mEndCallBack, which is cleared first so it fires once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ComonTipUI : MyWndBase
{
    public Text mTitleText;
    public Text mDesText;

    public CommonButton mYesBtn;
    public CommonButton mNoBtn;
    public Text mYesBtnText;
    public Text mNoBtnText;
    ComminButtonType mYesBtnImageDafaultType;
    ComminButtonType mNoBtnImageDafaultType;

    public Action<bool> mEndCallBack;
    public override void Init()
    {
        base.Init();
        // The designer-set button types are captured here so that an Open without parameters 4 or
        // 5 restores them after a styled call.
        mYesBtnImageDafaultType = mYesBtn.type;
        mNoBtnImageDafaultType = mNoBtn.type;
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mYesBtn, my_UiEventType.click, OnYesBtn);
        MyUIEventListener.AddEventLister(mNoBtn, my_UiEventType.click, OnNoBtn);
    }

    private void OnYesBtn(GameObject go)
    {
        Close();
        if (mEndCallBack != null)
        {
            // The callback is cleared before it is called. A handler that opens another dialog
            // with a new callback therefore keeps that new callback.
            var ac = mEndCallBack;
            mEndCallBack = null;
            ac(true);
        }
    }

    private void OnNoBtn(GameObject go)
    {
        Close();
        if (mEndCallBack != null)
        {
            var ac = mEndCallBack;
            mEndCallBack = null;
            ac(false);
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);

        // Parameters are positional. Open("Quit?") uses the default confirm and cancel labels and
        // the default title, while setting a title requires passing both button texts first. A
        // missing description keeps the old text.
        if (param.Length > 0)
        {
            mDesText.text = (string)param[0];
        }

        if (param.Length > 1)
        {
            mYesBtnText.text = (string)param[1];
        }
        else
        {
            mYesBtnText.text = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
        }

        if (param.Length > 2)
        {
            mNoBtnText.text = (string)param[2];
        }
        else
        {
            mNoBtnText.text = LanguageTextManager.GetString("IDS_LOGINTIPS_CANCEL");
        }

        if (param.Length > 3)
        {
            mTitleText.text = (string)param[3];
        }
        else
        {
            mTitleText.text = LanguageTextManager.GetString("IDS_POPUP_DEFAULT");
        }

        if (param.Length >4)
        {
            // Must be a boxed ComminButtonType, or the cast throws.
            ComminButtonType buttonType = (ComminButtonType)param[4];
            mYesBtn.type = buttonType;
        }
        else
        {
            mYesBtn.type = mYesBtnImageDafaultType;
        }

        if (param.Length >5)
        {
            ComminButtonType buttonType = (ComminButtonType)param[5];
            mNoBtn.type = buttonType;
        }
        else
        {
            mNoBtn.type = mNoBtnImageDafaultType;
        }
    }
}
