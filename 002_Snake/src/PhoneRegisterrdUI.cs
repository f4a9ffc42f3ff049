/*
 * Window for registering an account by phone: the user enters a phone number, a verification code
 * and a password, requests the code and confirms. Requests go through MySkyNet, and each button
 * click is also logged as a custom event. Results come back as strings on SkyNetSDKController
 * events, which Open subscribes and Close unsubscribes. A successful code request swaps the
 * request button for a 60-second countdown, and a successful registration logs in with the entered
 * credentials.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneRegisterrdUI : MyWndBase
{
    public GameObject mCloseBtn;
    public InputField mPhoneInput;
    public InputField mVerifyCodeInput;
    public InputField mPasswordInput;
    public GameObject mGetVerifyCodeBtn;
    public GameObject mSureBtn;
    public Text mAgainAcquireVerifyLable;
    public GameObject mAgainAcquireVerifyObj;
    /// <summary>
    /// Countdown handle, or null when none is running; Close clears it so the callbacks do not fire
    /// on a closed window.
    /// </summary>
    MyTimer.TimerData mMyTimerData;

    public override void Init()
    {
        base.Init();
    }
    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    /// <summary>
    /// Only emptiness is checked here; the 11-character rule is applied while the phone field is
    /// edited.
    /// </summary>
    void OnGetVerifyCodeBtn(GameObject go)
    {
        if (string.IsNullOrEmpty(mPhoneInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("手机号不能为空!");
            return;
        }
        // MySkyNet.GetMessageVerifyCode is passed 0 here, while the binding window passes 2 for
        // its code request.
        MySkyNet.GetMessageVerifyCode(mPhoneInput.text, 0);
        MySkyNet.OnDlogCustomEvent("registerui-getcode-click", string.Empty, string.Empty, string.Empty);
    }
    void OnSureBtn(GameObject go)
    {
        if (string.IsNullOrEmpty(mPhoneInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("手机号不能为空!");
            return;
        }
        if (string.IsNullOrEmpty(mVerifyCodeInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("验证码不能为空!");
            return;
        }
        if (string.IsNullOrEmpty(mPasswordInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("密码不能为空!");
            return;
        }
        // The loading image stays on until the registration callback reports a failure or the next
        // Open clears it.
        ShowLoadingImg();
        MySkyNet.PhoneRegister(mPhoneInput.text, mPasswordInput.text, mVerifyCodeInput.text);
        MySkyNet.OnDlogCustomEvent("registerui-confirm-click", string.Empty, string.Empty, string.Empty);
    }
    void OnPhoneInput(object[] arr)
    {

        string input = (string)arr[0];
        // Input that is not exactly 11 characters clears the field and shows a tip; nothing else
        // is reset.
        if (input.Length != 11)
        {
            this.mPhoneInput.text = string.Empty;
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("手机号不合法");
        }
    }
    void OnVerifyCodeInput(object[] arr)
    {

    }
    void OnPasswordInput(object[] arr)
    {

    }
    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mGetVerifyCodeBtn, my_UiEventType.click, OnGetVerifyCodeBtn);
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
        MyWidgetEvent.RegisterUIEvent(mPhoneInput.gameObject, my_WidgetEvent.inputField_E, OnPhoneInput);
        MyWidgetEvent.RegisterUIEvent(mVerifyCodeInput.gameObject, my_WidgetEvent.inputField_E, OnVerifyCodeInput);
        MyWidgetEvent.RegisterUIEvent(mPasswordInput.gameObject, my_WidgetEvent.inputField_E, OnPasswordInput);
    }
    public override void RefreshView()
    {
        base.RefreshView();
    }
    void PhoneRegisterCallBack(string json)
    {
        if (json == "true")
        {
            // Logs in with the same phone number and password the user typed; the loading image is
            // left on while that login runs.
            MySkyNet.AccountLogin(this.mPhoneInput.text, this.mPasswordInput.text);
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("恭喜注册成功!");
            MySkyNet.OnDlogCustomEvent("registerui-success", string.Empty, string.Empty, string.Empty);
        }
        else
        {
            CloseLoadingImg();
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(json);
        }
    }
    void GetMessageVerifyCodeFaileEvent(string str)
    {
        // "true" means the code was sent; the request button is then hidden behind a countdown
        // label starting at 60, and any other string is shown as the error.
        if (str == "true")
        {
            this.mGetVerifyCodeBtn.SetActive(false);
            this.mAgainAcquireVerifyObj.SetActive(true);
            int originalTime = 60;
            mAgainAcquireVerifyLable.text = "重新获取" + string.Format("{0:D2}", originalTime);
            // The first callback brings the request button back and drops the handle; the second
            // one decrements the counter and redraws the two-digit label on each tick.
            mMyTimerData = MyTimer.Instance.AddIntervalTimer(originalTime, () =>
            {
                this.mGetVerifyCodeBtn.SetActive(true);
                this.mAgainAcquireVerifyObj.SetActive(false);
                mMyTimerData = null;
            }, 1, () =>
            {
                originalTime--;
                mAgainAcquireVerifyLable.text = "重新获取" + string.Format("{0:D2}", originalTime);
            });
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(str);
        }
    }
    public override void Open(params object[] param)
    {
        base.Open(param);
        // Clears any loading image left from an earlier registration attempt.
        CloseLoadingImg();
        // These subscriptions are undone in Close, so every Open must be matched by a Close or the
        // handlers would run twice.
        SkyNetSDKController.PhoneRegisterCallBack += PhoneRegisterCallBack;
        SkyNetSDKController.GetMessageVerifyCodeFaileEvent += GetMessageVerifyCodeFaileEvent;
        // Resets the buttons and fields so each opening starts empty.
        this.mAgainAcquireVerifyObj.SetActive(false);
        this.mGetVerifyCodeBtn.SetActive(true);
        this.mPhoneInput.text = string.Empty;
        this.mVerifyCodeInput.text = string.Empty;
        this.mPasswordInput.text = string.Empty;
    }
    public override void Close()
    {
        base.Close();
        if (mMyTimerData != null)
        {
            mMyTimerData.Clear();
            mMyTimerData = null;
        }
        SkyNetSDKController.PhoneRegisterCallBack -= PhoneRegisterCallBack;
        SkyNetSDKController.GetMessageVerifyCodeFaileEvent -= GetMessageVerifyCodeFaileEvent;
    }
}
