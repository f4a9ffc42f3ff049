/*
 * Resets a password by phone number: the player requests an SMS code, then sends the phone, code
 * and new password to the SDK. Open clears the fields, shows the request button and subscribes to
 * the SDK's reset and code-request callbacks, and Close unsubscribes them and clears any running
 * countdown. A successful code request swaps the button for a label counting down from 60, and the
 * button comes back when the timer ends. A successful reset shows a tip and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

//找回密码界面
public class FindPasswordUI : MyWndBase
{
    public GameObject mCloseBtn;
    public GameObject mGetVerifyCodeBtn;
    public GameObject mSureBtn;
    public GameObject mAgainAcquireVerifyObj;
    public InputField mPhoneInput;
    public InputField mVerifyCodeInput;
    public InputField mNewPasswordInput;
    public Text mAgainAcquireVerifyLable;       //重新获取验证码文本

    /// <summary>
    /// Holds the running countdown and is null when none is running; the timer's end callback and
    /// Close both set it back to null.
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

    void OnGetVerifyCodeBtn(GameObject go)
    {
        if (string.IsNullOrEmpty(mPhoneInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("手机号不能为空!");
            return;
        }
        // Sends only the phone number; the SDK reply arrives later in
        // GetMessageVerifyCodeFaileEvent, which handles success as well as failure.
        MySkyNet.GetMessageVerifyCode(mPhoneInput.text,1);
        MySkyNet.OnDlogCustomEvent("passwordui-getcode-click",string.Empty,string.Empty,string.Empty);
    }

    void OnSureBtn(GameObject go)
    {
        // Fields are checked in the order phone, code, new password; the first empty one gets its
        // tip and nothing is sent.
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
        if (string.IsNullOrEmpty(mNewPasswordInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("新密码不能为空!");
            return;
        }
        ShowLoadingImg();
        MySkyNet.FindPhonePasswordWithPhoneNum(mPhoneInput.text,mNewPasswordInput.text,mVerifyCodeInput.text);
        MySkyNet.OnDlogCustomEvent("passwordui-confirm-click",string.Empty,string.Empty,string.Empty);
    }
    void OnPhoneInput(object[] arr)
    {
        string phoneValue = (string)arr[0];
        // Any length other than 11 clears the field and shows a tip, so an empty entry is rejected
        // this way too.
        if (phoneValue.Length != 11)
        {
            mPhoneInput.text = string.Empty;
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("手机号不合法");
        }
    }
    void OnVerifyCodeInput(object[] arr)
    {

    }
    void OnGetVerifyCodeBtn(object[] arr)
    {
        if (string.IsNullOrEmpty(mPhoneInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("手机号不能为空!");
            return;
        }
        MySkyNet.GetMessageVerifyCode(mPhoneInput.text,1);
    }

    void OnNewPasswordInput(object[] arr)
    {

    }
    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mGetVerifyCodeBtn, my_UiEventType.click, OnGetVerifyCodeBtn);
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
        MyWidgetEvent.RegisterUIEvent(mPhoneInput.gameObject, my_WidgetEvent.inputField_E, OnPhoneInput);
        MyWidgetEvent.RegisterUIEvent(mVerifyCodeInput.gameObject, my_WidgetEvent.inputField_E, OnVerifyCodeInput);
        MyWidgetEvent.RegisterUIEvent(mNewPasswordInput.gameObject, my_WidgetEvent.inputField_E, OnNewPasswordInput);
    }
    public override void RefreshView()
    {
        base.RefreshView();
    }
    void FindPhonePasswordCallBack(string json)
    {
        CloseLoadingImg();
        // Success is signalled by the exact string "true"; any other text is shown to the player
        // as the error.
        if (json == "true")
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("重新设置密码成功");
            Close();
            MySkyNet.OnDlogCustomEvent("passwordui-success",string.Empty,string.Empty,string.Empty);
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(json);
        }
    }
    void GetMessageVerifyCodeFaileEvent(string str)
    {
        // Same rule: "true" starts the countdown, and anything else is shown as a tip.
        if (str == "true")
        {
            mGetVerifyCodeBtn.SetActive(false);
            mAgainAcquireVerifyObj.SetActive(true);
            int annTime = 60;
            // {0:D2} pads the number to two digits, so the label starts at 60 and later reads, for
            // example, 09.
            mAgainAcquireVerifyLable.text = "重新获取" + string.Format("{0:D2}", annTime);
            mMyTimerData = MyTimer.Instance.AddIntervalTimer(annTime, () =>
            {
             mGetVerifyCodeBtn.SetActive(true);
             mAgainAcquireVerifyObj.SetActive(false);
             mMyTimerData = null;
            }, 1, () =>
            {
                // The tick callback decrements the captured annTime, so each tick lowers the shown
                // number by one: 60, 59, 58 and so on.
                annTime--;
                mAgainAcquireVerifyLable.text = "重新获取" + string.Format("{0:D2}", annTime);
            }, false);
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(str);
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        mPhoneInput.text = string.Empty;
        mVerifyCodeInput.text = string.Empty;
        mNewPasswordInput.text = string.Empty;
        CloseLoadingImg();
        SkyNetSDKController.FindPhonePasswordCallBack += FindPhonePasswordCallBack;
        SkyNetSDKController.GetMessageVerifyCodeFaileEvent += GetMessageVerifyCodeFaileEvent;
        // Resetting these means a reopened window starts with the request button usable, even if
        // it was closed mid-countdown.
        mAgainAcquireVerifyObj.SetActive(false);
        mGetVerifyCodeBtn.SetActive(true);
    }
    public override void Close()
    {
        base.Close();
        // Passes the running countdown to Clear and drops the reference; the next Open restores
        // the button and hides the label.
        if (mMyTimerData != null)
        {
            mMyTimerData.Clear();
            mMyTimerData = null;
        }
        SkyNetSDKController.FindPhonePasswordCallBack -= FindPhonePasswordCallBack;
        SkyNetSDKController.GetMessageVerifyCodeFaileEvent -= GetMessageVerifyCodeFaileEvent;
    }
}
