/*
 * Sign-in module. It passes three server messages, about sign-in info, its open state and its
 * changes, on unchanged through EventManager. A RequsestSignIn event sends a request to the
 * server.
 */
using Snake.SignIn;

/// <summary>
/// 签到信息服务模块.
/// </summary>
public class SignInService : Service
{
    public SignInService(SkyNet.Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        m_client.addProtocol<SignInfo_STC>(OnReceiveSignInInfo);
        m_client.addProtocol<UpdateIsOpen_STC>(OnReceiveIsOpenChanged);
        m_client.addProtocol<UpdateSignInfo_STC>(OnReceiveSignInfoChanged);
    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.RequsestSignIn, OnRequsestSignIn);
    }

    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.RequsestSignIn, OnRequsestSignIn);
    }

    #region Protocal Callback
    void OnReceiveSignInInfo(SignInfo_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveSignInInfo, message);
    }

    void OnReceiveIsOpenChanged(UpdateIsOpen_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveIsOpenChanged, message);
    }

    void OnReceiveSignInfoChanged(UpdateSignInfo_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveSignInfoChanged, message);
    }
    #endregion

    #region Protocal Send
    /// <summary>
    /// The event argument must already be a complete RequsestSign_CTS, and it is sent as is. Any
    /// other type makes the cast throw InvalidCastException.
    /// </summary>
    void OnRequsestSignIn(object obj)
    {
        RequsestSign_CTS _cts = (RequsestSign_CTS)obj;
        m_client.sendServerMessage(_cts);
    }
    #endregion
}
