/*
 * Drives the login and account-binding exchange with the server. Local events build requests from
 * the player's stored login data for the mode being attempted, plus GlobalData values, and send
 * them straight to the server. Replies are either forwarded as events or, on login success,
 * committed to GlobalData.playerData. That data is then persisted and the game data cache is
 * cleared before loading finishes.
 */
using UnityEngine;
using SkyNet;
using Snake.Login;

public class LoadingService : Service
{
    string mShareUrl = "https://act.gamehost.example/qd/get_link.php";
    public LoadingService(Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        #region 返回加入系统信息
        m_client.addProtocol<LoginInSuccess_STC>(OnReceiveLoginSuccessCommond);
        m_client.addProtocol<BindAccount_STC>(OnReceiveAccountDataInherit);
        m_client.addProtocol<LoginOut_STC>(OnReceiveLoginOut);
        m_client.addProtocol<AccountIsBind_STC>(OnReceiveAccountIsBind);
        m_client.addProtocol<UpdateWaitPlayerCount_STC>(OnReceiveLoginLimit);
        m_client.addProtocol<DisConnectGameOver_STC>(OnReceiveDisConnectGameOver);
        #endregion
    }

    public override void RegisterEvents()
    {
        // UnRegisterEvent removes the same four handlers, so the two lists must stay in step.
        EventManager.Instance.RegisteEvent(EventType.BindingAccounts, OnCmdAccountDataInherit);
        EventManager.Instance.RegisteEvent(EventType.cmdLoginIn, OnCmdLoginIn);
        EventManager.Instance.RegisteEvent(EventType.LoginOut, OnCmdLoginOut);
        EventManager.Instance.RegisteEvent(EventType.IsBindingAccounts, OnCmdAccountIsBind);
    }
    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.cmdLoginIn, OnCmdLoginIn);
        EventManager.Instance.RemoveEventHandel(EventType.BindingAccounts, OnCmdAccountDataInherit);
        EventManager.Instance.RemoveEventHandel(EventType.LoginOut, OnCmdLoginOut);
        EventManager.Instance.RemoveEventHandel(EventType.IsBindingAccounts, OnCmdAccountIsBind);
    }

    //登录 封装协议
    private void OnCmdLoginIn(object obj)
    {
        PlayerData playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        // The attempted mode selects which stored credentials are sent; it becomes the confirmed
        // mode only in OnReceiveLoginSuccessCommond.
        LoginMode mode = playerData.mTryLonginMode;
        LoginIn_CTS message = new LoginIn_CTS();
        LoginData data = playerData.GetLoginData(mode);
        message.openId = data.openID;
        message.sessionId = data.sessionId;
        message.gameId = data.gameId;
        message.versionNum = GlobalData.VersionNum;
        message.terminalType = GlobalData.TerminalType;
        // Every mode except yk is reported as a third-party account.
        message.isThirdPartyAccount = mode == LoginMode.yk ? false : true;
        // ulong.Parse throws if the stored uuid is null, not a decimal number, or outside the
        // ulong range, and then nothing is sent.
        message.uuid = ulong.Parse(GlobalData.playerData.mUuid);
        message.channelId = MySkyNet.GetChannelId();
        message.loginType = 1;
        // Maps the mode to a sub-login type: yk is 3, qq is 1 and wx is 2. Any other mode leaves
        // subLoginType unset.
        if (mode == LoginMode.yk)
        {
            message.subLoginType = 3;
        }
        else if (mode == LoginMode.qq)
        {
            message.subLoginType = 1;
        }
        else if (mode == LoginMode.wx)
        {
            message.subLoginType = 2;
        }
        m_client.sendServerMessage<LoginIn_CTS>(message);
    }

    private void OnCmdAccountDataInherit(object obj)
    {
        // The event payload must be a boxed bool saying whether existing data should be inherited
        // by the bound account.
        bool isInherit = (bool)obj;
        BindAccount_CTS message = new BindAccount_CTS();
        PlayerData playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        LoginData data = playerData.GetLoginData(playerData.mTryLonginMode);
        message.openId = data.openID;
        message.gameId = data.gameId;
        message.sessionId = data.sessionId;
        message.inheritData = isInherit;
        message.terminalType = GlobalData.TerminalType;
        message.versionNum = GlobalData.VersionNum;
        m_client.sendServerMessage<BindAccount_CTS>(message);
    }

    private void OnCmdLoginOut(object obj)
    {
        LoginOut_CTS message = new LoginOut_CTS();
        m_client.sendServerMessage<LoginOut_CTS>(message);
    }

    private void OnCmdAccountIsBind(object obj)
    {
        AccountIsBind_CTS message = new AccountIsBind_CTS();
        // The payload must be a string open id (or null); any other type makes the cast throw.
        message.openId = (string)obj;
        m_client.sendServerMessage<AccountIsBind_CTS>(message);
    }

    #region 接收服务器返回的信息
    private void OnReceiveLoginSuccessCommond(LoginInSuccess_STC message)
    {
        // The client's current session id becomes the user name used by NetWorkManager.
        NetWorkManager.onlyUserName = m_client.sessionId;
        // For yk logins the avatar is treated as already set, whatever message.isSet says.
        if (GlobalData.playerData.mTryLonginMode != LoginMode.yk)
        {
            GlobalData.playerData.mIsSetAvatar = message.isSet;
        }
        else
        {
            GlobalData.playerData.mIsSetAvatar = true;
        }
        GlobalData.playerData.mAwardPlayerID = message.playerId;
        // Only now is the attempted mode promoted to the login mode, and it is written locally
        // before GameDataMgr is cleared.
        GlobalData.playerData.mLonginMode = GlobalData.playerData.mTryLonginMode;  
        GlobalData.playerData.WriteLocalData();
        GameDataMgr.Instance.Clear();
        // For a game that can be reconnected, the state switch happens before LoadingFinish, and
        // the false payload distinguishes this path from a normal login, which sends true.
        if (message.isReconnectGame)
        {
            GameManager.Instance.GotoState(GameManager.GameState.RECONNECTGAME);
            EventManager.Instance.TriggerEvent(EventType.LoadingFinish, false);
        }
        else
        {
            EventManager.Instance.TriggerEvent(EventType.LoadingFinish, true);
        }
    }

    private void OnReceiveAccountDataInherit(BindAccount_STC message)
    {
        if (message.isBind)
        {
            
        }
    }

    private void OnReceiveLoginOut(LoginOut_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveLoginOut, null);
    }

    private void OnReceiveAccountIsBind(AccountIsBind_STC message)
    {
        // Only the bool result is forwarded, not the whole message.
        EventManager.Instance.TriggerEvent(EventType.IsBindingAccountsResult, message.isBind);
    }

    private void OnReceiveLoginLimit(UpdateWaitPlayerCount_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.RefreshQueueLogin, message);
    }

    private void OnReceiveDisConnectGameOver(DisConnectGameOver_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReconnectGameResult, message);
    }

    #endregion
}
