/*
 * Logs in through the Msdk bridge, in step with the game server connection state. Init subscribes
 * ConnectState to both connect events and starts the report service and Msdk. ConnectSDK keeps the
 * mode and starts the platform login. On SDK success, cmdLoginIn fires if the server is connected.
 * Otherwise a connection is started, and ConnectState raises cmdLoginIn once it succeeds, provided
 * a mode other than nor is still pending. A failure maps the result flag to a tip, logs out and
 * refreshes the login UI.
 */
using LitJson;
using Msdk;
using UnityEngine;

public class M_SdkLogin : ILoginBase
{
    SkyNet.Client.Event mCurrentState = SkyNet.Client.Event.SessionClosed;//初始状态为错误
    LoginMode mPreLoginMode = LoginMode.nor;
    public void Init()
    {
        EventManager.Instance.RegisteEvent(EventType.kConnectFaile, ConnectState);
        EventManager.Instance.RegisteEvent(EventType.kConnectSucceed, ConnectState);
        MySkyNet.Awake();//sdk报表服务
        MySkyNet.Init();//sdk报表服务
        Msdk_SkyNet.Instance.Init();
    }
    void ConnectState(object obj)
    {
        // Any state other than ConnectSuccess clears the pending mode, so a dropped connection
        // does not lead to a later automatic login.
        mCurrentState = (SkyNet.Client.Event)(int)obj;
        if (mCurrentState == SkyNet.Client.Event.ConnectSuccess)
        {
            if (mPreLoginMode != LoginMode.nor)
            {
                CmdLogin();
            }
           
        }
        else
        {
            mPreLoginMode = LoginMode.nor;//网络状态发生变化，重置登录状态
        }
    }

    void CmdLogin()
    {
        EventManager.Instance.TriggerEvent(EventType.cmdLoginIn);
    }

    //试图连接到sdk服务器
    public void ConnectSDK(LoginMode mode)
    {
        // The mode nor means no login was chosen, so nothing starts. Handlers are removed before
        // being added, so repeated calls leave one subscription each. Auto resolves to nor when
        // the stored mode is nor, and that nor is still passed to Msdk.
        mPreLoginMode = mode;
        if(mPreLoginMode == LoginMode.nor)
        {
            return;
        }
        SkyNetSDKController.OnLoginSuccess -= SDKConnectSuccess;
        SkyNetSDKController.OnLoginFaile -= SDKConnectFaile;
        SkyNetSDKController.OnLoginSuccess += SDKConnectSuccess;
        SkyNetSDKController.OnLoginFaile += SDKConnectFaile;
        if (mode == LoginMode.auto)
        {
            mode = GlobalData.playerData.mLonginMode == LoginMode.nor ? LoginMode.nor : mode;//若上一登录小于自动登录，则游客登录
        }
        Msdk_SkyNet.Instance.Login(mode);//messagePlugin 提供游客登录的接口
       
    }

    public void SDKConnectSuccess(string json)
    {
        SkyNetSDKController.OnLoginSuccess -= SDKConnectSuccess;
        SkyNetSDKController.OnLoginFaile -= SDKConnectFaile;

        if (mCurrentState == SkyNet.Client.Event.ConnectSuccess)
        {
            CmdLogin();
        }
        else if (mCurrentState == SkyNet.Client.Event.ConnectFaile || mCurrentState == SkyNet.Client.Event.SessionClosed)
        {
            NetWorkManager.Instance.ConnectToServer(string.Empty);
        }
    }

    public void SDKConnectFaile(string json)
    {
        SkyNetSDKController.OnLoginSuccess -= SDKConnectSuccess;
        SkyNetSDKController.OnLoginFaile -= SDKConnectFaile;
        // Flags 1001, 1002, 1004, 2000, 2001, 2002 and 2004 each show their own tip before falling
        // through to logout. Flag -2 retries with wx for platform 1 and with qq for platform 2,
        // and returns without logging out in every case. Any other flag logs out without a tip.
        LoginRet ret = JsonMapper.ToObject<LoginRet>(json);
        var type = ret.platform;//1 wx 2 qq
        switch (ret.flag)
        {
            case 1001:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TENCENTLOGIN_CANCELQQ")); break;
            case 2002:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TENCENTLOGIN_CANCELWX")); break;
            case 1002:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_LOGINUI_QQLOGINFAIL")); break;
            case 1004:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_LOGINUI_QQNOTINSTALL")); break;
            case 2000:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_LOGINUI_WXNOTINSTALL")); break;
            case 2001:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_LOGINUI_WXNOTSUPPORT")); break;
            case 2004:MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_LOGINUI_WXLOGINFAIL")); break;
            case -2:
                if (type == 1)
                {
                    ConnectSDK(LoginMode.wx);
                }
                else if (type == 2)
                {
                    ConnectSDK(LoginMode.qq);
                }
                return;
        }
        LoginOut();
        EventManager.Instance.TriggerEvent(EventType.RefreshLoginUI);
	}
   
    /// <summary>
    /// Clears both stored login modes and saves them locally before logging out of Msdk, so the
    /// next auto login resolves to nor.
    /// </summary>
    public void LoginOut()
    {
        GlobalData.playerData.mTryLonginMode = LoginMode.nor;
        GlobalData.playerData.mLonginMode = LoginMode.nor;
        GlobalData.playerData.WriteLocalData();
        Msdk_SkyNet.Instance.LoginOut();
    }
    public void GetFriendInfo()
    {
        Msdk_SkyNet.Instance.GetFriendInfo();
    }
}
