/*
 * A one-button message dialog. Open reads up to three positional strings: description, button text
 * and title, with the title defaulting to a localized string. Tapping the button closes the dialog
 * and runs mEndCallBack at most once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ComonOneTipUI : MyWndBase
{
    public GameObject mSureBtn;
    public Text mTitleText;
    public Text mDesText;
    public Text mSureText;

    public Action mEndCallBack;
    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
    }

    public void OnSureBtn(GameObject go)
    {
        Close();
        if (mEndCallBack !=null)
        {
            // The callback is copied and cleared before it is called. This way it runs once, and a
            // new callback set during the call is not wiped.
            var ac = mEndCallBack;
            mEndCallBack = null;
            ac();
        }
    }  

    public void SetSureBtn(bool isActive)
    {
        mSureBtn.SetActive(isActive);
    }

    public override void Open(params object[] param)
    {
        base.Open(param);

        // Each parameter must be a string. A missing description or button text keeps the text
        // from an earlier Open; only the title falls back to a default.
        if (param.Length > 0)
        {
            mDesText.text = (string)param[0];
        }

        if (param.Length > 1)
        {
            mSureText.text = (string)param[1];
        }

        if (param.Length > 2)
        {
            mTitleText.text = (string)param[2];
        }
        else
        {
            mTitleText.text = LanguageTextManager.GetString("IDS_POPUP_DEFAULT");
        }
        SetSureBtn(true);
    }
}
