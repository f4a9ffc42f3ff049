/*
 * Window for binding a phone number: the user types a phone number and a verification code, asks
 * the SDK for a code, then submits both. Results arrive as strings on SkyNetSDKController events,
 * which Open subscribes and Close unsubscribes. A successful code request starts a 60-second
 * countdown that hides the request button until it ends, and changing the phone number cancels the
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindingPhoneUI : MyWndBase
{
    public InputField mPhoneInput;
    public InputField mVerifInput;
    public GameObject mCloseBtn;
    public GameObject mBindingBtn;
    public GameObject mAcquireVerifyBtn;
    public GameObject mCancleAcquireVerify;
    public Text mAgainAcquireVerifyText;
    /// <summary>
    /// Handle of the running countdown, or null when none is running; it is cleared on a phone
    /// change, when the countdown expires and in Close.
    /// </summary>
    private MyTimer.TimerData mMyTimerData;
    /// <summary>
    /// The phone number and code last accepted from the inputs; the buttons read these fields, not
    /// the input boxes.
    /// </summary>
    string mStrPhone;
    string mStrVerif;
    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mBindingBtn, my_UiEventType.click, OnBindingBtn);
        MyUIEventListener.AddEventLister(mAcquireVerifyBtn, my_UiEventType.click, OnAcquireVerifyBtn);
        MyWidgetEvent.RegisterUIEvent(mPhoneInput.gameObject, my_WidgetEvent.inputField_E, OnPhoneInput);
        MyWidgetEvent.RegisterUIEvent(mVerifInput.gameObject, my_WidgetEvent.inputField_E, OnVerifInput);
    }
    void OnPhoneInput(object[] objs)
    {
        string input = (string)objs[0];
        // Any input that is not exactly 11 characters clears the field and leaves mStrPhone
        // unchanged.
        if (input.Length != 11)
        {
            this.mPhoneInput.text = string.Empty;
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("手机号不合法");
            return;
        }
        // Only a changed number cancels the countdown, so a code can be requested again right away
        // for the new number.
        if (mStrPhone != this.mPhoneInput.text)
        {
            mStrPhone = mPhoneInput.text;
            if (mMyTimerData != null)
            {
                mMyTimerData.Clear();
                mMyTimerData = null;
            }
            mAcquireVerifyBtn.SetActive(true);
            mCancleAcquireVerify.SetActive(false);
        }
    }
    void OnVerifInput(object[] objs)
    {
        mStrVerif = this.mVerifInput.text;
    }
    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    void OnBindingBtn(GameObject go)
    {
        if (string.IsNullOrEmpty(mStrPhone))
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("请输入手机号");
            return;
        }
        if (string.IsNullOrEmpty(mStrVerif))
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("请输入验证码");
            return;
        }
        MySkyNet.BindPhoneNumber(this.mStrPhone, this.mStrVerif);
    }
    void OnAcquireVerifyBtn(GameObject go)
    {
        if (string.IsNullOrEmpty(mStrPhone))
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("请输入手机号");
            return;
        }
        MySkyNet.GetMessageVerifyCode(mStrPhone, 2);
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        mStrVerif = string.Empty;
        mStrPhone = string.Empty;

        this.mPhoneInput.text = string.Empty;
        this.mVerifInput.text = string.Empty;
        this.mAcquireVerifyBtn.SetActive(true);
        this.mCancleAcquireVerify.SetActive(false);

        SkyNetSDKController.BindPhoneNumberEvent += BindPhoneNumberEvent;
        SkyNetSDKController.GetMessageVerifyCodeFaileEvent += GetMessageVerifyCodeFaileEvent;
    }
    void BindPhoneNumberEvent(string str)
    {
        // Besides "true", one specific server message is also treated as success and closes the
        // window; any other text is shown as a tip.
        if (str == "true" || str == "手机号已注册")
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("绑定手机成功");
            Close();
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(str);
        }
    }
    void GetMessageVerifyCodeFaileEvent(string str)
    {
        // "true" means the code request went through; any other string is shown as the error.
        if (str == "true")
        {
            this.mAcquireVerifyBtn.SetActive(false);
            this.mCancleAcquireVerify.SetActive(true);
            int originalTime = 60;
            // D2 pads the number to two digits, so 9 is shown as 09.
            mAgainAcquireVerifyText.text = "重新获取" + string.Format("{0:D2}", originalTime);
            // The first callback restores the request button and drops the handle; the second one
            // decrements the counter and redraws the label on each tick, so the label counts down
            // from 60.
            mMyTimerData = MyTimer.Instance.AddIntervalTimer(originalTime, () =>
            {
                this.mAcquireVerifyBtn.SetActive(true);
                this.mCancleAcquireVerify.SetActive(false);
                mMyTimerData = null;
            }, 1, () =>
            {
                originalTime--;
                mAgainAcquireVerifyText.text = "重新获取" + string.Format("{0:D2}", originalTime);
            });
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(str);
        }
    }

    public override void Close()
    {
        base.Close();
        if (mMyTimerData != null)
        {
            mMyTimerData.Clear();
            mMyTimerData = null;
        }
        // This call runs on every close, whether or not a binding succeeded.
        GlobalData.playerData.AddCurrentLoginDataTipBindingPhone();
        SkyNetSDKController.BindPhoneNumberEvent -= BindPhoneNumberEvent;
        SkyNetSDKController.GetMessageVerifyCodeFaileEvent -= GetMessageVerifyCodeFaileEvent;
    }
}
