/*
 * Drives login through the SkyNet SDK once the game server connection is up. Init subscribes
 * ConnectState to both connect events. The requested mode is kept in mPreLoginMode, so a login
 * requested before the connection succeeds is replayed when ConnectState sees ConnectSuccess. SDK
 * results arrive through SkyNetSDKController events, and success raises cmdLoginIn.
 */
using LitJson;
using UnityEngine;

public class LD_SdkLogin : ILoginBase
{
    SkyNet.Client.Event mCurrentState = SkyNet.Client.Event.SessionClosed;//初始状态为错误
    LoginMode mPreLoginMode = LoginMode.nor;
    public void Init()
    {
        EventManager.Instance.RegisteEvent(EventType.kConnectFaile, ConnectState);
        EventManager.Instance.RegisteEvent(EventType.kConnectSucceed, ConnectState);
        MySkyNet.Awake();
        MySkyNet.Init();
    }
    void ConnectState(object obj)
    {
        // The event payload arrives boxed as an int, so it is unboxed to int before the cast to
        // the event enum.
        mCurrentState = (SkyNet.Client.Event)(int)obj;
        if (mCurrentState == SkyNet.Client.Event.ConnectSuccess)
        {
            ConnectSDK(mPreLoginMode);
        }
    }
    //试图连接到sdk服务器
    public void ConnectSDK(LoginMode mode)
    {
        // With no connection, it only asks NetWorkManager to connect and keeps the mode for
        // replay. Auto becomes yk when the stored mode is nor. With the SDK disabled, it reports
        // success directly.
        mPreLoginMode = mode;
        if (mCurrentState == SkyNet.Client.Event.ConnectSuccess)
        {
            SkyNetSDKController.OnLoginSuccess += SDKConnectSuccess;
            SkyNetSDKController.OnLoginFaile += SDKConnectFaile;
            
            if (MySkyNet.IsEnabled())
            {
                if (mode == LoginMode.auto)
                {
                    mode = GlobalData.playerData.mLonginMode == LoginMode.nor ? LoginMode.yk : mode;//若上一登录小于自动登录，则游客登录// messagePlugin 提供游客登录的接口
                }
                MySkyNet.Login((int)mode, false);
            }
            else
            {
                SDKConnectSuccess(string.Empty);//自动登录 
            }
        }
        else if (mCurrentState == SkyNet.Client.Event.ConnectFaile || mCurrentState == SkyNet.Client.Event.SessionClosed)
        {
            NetWorkManager.Instance.ConnectToServer(string.Empty);
        }
    }

    public void SDKConnectSuccess(string json)
    {
        SkyNetSDKController.OnLoginSuccess -= SDKConnectSuccess;
        SkyNetSDKController.OnLoginFaile -= SDKConnectFaile;
        EventManager.Instance.TriggerEvent(EventType.cmdLoginIn);
    }

    /// <summary>
    /// QQ and WX failures retry that same platform. Any other failure shows a tip whose confirm
    /// retries as yk.
    /// </summary>
    public void SDKConnectFaile(string json)
    {
        SkyNetSDKController.OnLoginSuccess -= SDKConnectSuccess;
        SkyNetSDKController.OnLoginFaile -= SDKConnectFaile;
        //  go 根据抛出的异常分情况QQ

        if (json == "talkFaileQQLoginFaile")
        {
            ConnectSDK(LoginMode.qq);
        }
        else if (json == "talkFaileWXLoginFaile") {
            ConnectSDK(LoginMode.wx);
        }
        else//go 若sdk登录失败则以游客身份进入 玩家选择
        {
            System.Action action = () => {
                ConnectSDK(LoginMode.yk);
            };
            var obj = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[] { LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL04"), LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM") });
            obj.mEndCallBack = action;
        }
        
    }

    public void LoginOut()
    {

    }
    public void GetFriendInfo()
    {
    }
}
