/*
 * Signs a player in with account and password and passes the SDK's reply on into the game's event
 * system. Open subscribes to the SDK's login success and failure callbacks and to the
 * IsBindingAccountsResult event, and Close removes the same handlers, so the two must stay paired.
 * A login click checks the fields, shows the loading image and calls the SDK. On success the
 * window asks, through IsBindingAccounts, whether the account is bound; the answer comes back to
 * IsBindlingResult, which raises BindingAccounts.
 */
using UnityEngine;
using UnityEngine.UI;

//账号登录界面类
public class AccountLoginUI : MyWndBase
{
    public GameObject mCloseBtn;
    public InputField mAccountInput;
    public InputField mPasswordInput;
    public GameObject mLoginBtn;
    public InlieSpriteText mFindPassword;
    public InlieSpriteText mPhoneRegistered;
    public override void Init()
    {
        base.Init();
    }
    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    void OnLoginBtn(GameObject go)
    {
        // Both fields must be non-empty; otherwise the tip is shown and no SDK call, loading image
        // or analytics event happens.
        if (string.IsNullOrEmpty(mAccountInput.text) ||
            string.IsNullOrEmpty(mPasswordInput.text))
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("账号或者密码不能为空");
            return;
        }
        // The loading image stays up until a reply arrives: SDKBindlingFaile closes it, while the
        // success path here does not.
        ShowLoadingImg();
        MySkyNet.AccountLogin(mAccountInput.text,mPasswordInput.text);
        MySkyNet.OnDlogCustomEvent("loginui-loginbutton-click",string.Empty,string.Empty,string.Empty);
    }
    void OnAccountInput(object[] arr)
    {

    }
    void OnPasswordInput(object[] arr)
    {

    }
    void OnFindPassword(string param)
    {
        SoundManager.Instance.PlaySoundEffect("Click");
        MyWndManager.Instance.Open(MyWndID.FindPasswordUI);
        MySkyNet.OnDlogCustomEvent("loginui-forgetpw-click",string.Empty,string.Empty,string.Empty);
    }
    void OnPhoneRegistered(string param)
    {
        SoundManager.Instance.PlaySoundEffect("Click");
        MyWndManager.Instance.Open(MyWndID.PhoneRegisteredUI);
        MySkyNet.OnDlogCustomEvent("loginui-register-click",string.Empty,string.Empty,string.Empty);
    }
    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click,OnCloseBtn);
        MyUIEventListener.AddEventLister(mLoginBtn, my_UiEventType.click, OnLoginBtn);
        //账号或密码输入后 回调
        MyWidgetEvent.RegisterUIEvent(mAccountInput.gameObject, my_WidgetEvent.inputField_E, OnAccountInput);
        MyWidgetEvent.RegisterUIEvent(mPasswordInput.gameObject, my_WidgetEvent.inputField_E, OnPasswordInput);
        mFindPassword.onHrefClick.AddListener(OnFindPassword);
        mPhoneRegistered.onHrefClick.AddListener(OnPhoneRegistered);
    }
    public override void RefreshView()
    {
        base.RefreshView();
    }
    /// <summary>
    /// SDK返回绑定成功
    /// </summary>
    void SDKBindlingSuccess(string str)
    {
        // str must hold a number, since int.Parse throws on anything else; for example "2" selects
        // the LoginMode with value 2.
        int index = int.Parse(str);
        LoginData mLoginData = GlobalData.playerData.GetLoginData((LoginMode)index);
        //判断是否是重新绑定的
        EventManager.Instance.TriggerEvent(EventType.IsBindingAccounts, mLoginData.openID); 
    }
    void IsBindlingResult(object obj)
    {
        bool isBinding = (bool)obj;
        // Forwards the received flag unchanged: false raises BindingAccounts with false, and true
        // raises it with true.
        if(!isBinding)
        {
            EventManager.Instance.TriggerEvent(EventType.BindingAccounts,false);
        }
        else
        {
            EventManager.Instance.TriggerEvent(EventType.BindingAccounts,true);
        }
    }
    void SDKBindlingFaile(string str)
    {
        CloseLoadingImg();
        // The SDK's failure text is shown to the player as given.
        MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(str);
    }
    public override void Open(params object[] param)
    {
        base.Open(param);
        CloseLoadingImg();
        // Handlers are added on every Open and removed in Close; without the removal, each
        // reopening would add another copy and every login reply would run it again.
        SkyNetSDKController.OnLoginSuccess += SDKBindlingSuccess;
        SkyNetSDKController.OnLoginFaile += SDKBindlingFaile;
        EventManager.Instance.RegisteEvent(EventType.IsBindingAccountsResult, IsBindlingResult);
        // Only the password is cleared on open; the account text is kept.
        mPasswordInput.text = string.Empty;
    }
    public override void Close()
    {
        base.Close();
        SkyNetSDKController.OnLoginSuccess -= SDKBindlingSuccess;
        SkyNetSDKController.OnLoginFaile -= SDKBindlingFaile;
        EventManager.Instance.RemoveEventHandel(EventType.IsBindingAccountsResult, IsBindlingResult);
    }
}
