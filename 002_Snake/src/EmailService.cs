/*
 * Links mail features to the server: five incoming mail messages are re-raised as events, and the
 * request methods build outgoing messages stamped with the player's award id. Player and email
 * data are fetched once from GameDataMgr on first access and cached after that.
 */
using System;
using SkyNet;
using Snake.Email;


public class EmailService : Service
{
    PlayerData m_playeData = null;
    /// <summary>
    /// Lazy lookup: if GameDataMgr returns null, the next access tries again.
    /// </summary>
    private PlayerData playeData
    {
        get
        {
            if (m_playeData == null)
            {
                m_playeData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
            }
            return m_playeData;
        }
    }


    EmailData m_emailData = null;
    private EmailData emailData
    {
        get
        {
            if (m_emailData == null)
            {
                m_emailData = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);
            }
            return m_emailData;
        }
    }

    public EmailService(Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        // Each reply type is mapped to a handler that raises a matching event with the message as
        // its payload.
        m_client.addProtocol<EmailSum_STC>(OnReceiveGetEmailSum);
        m_client.addProtocol<EmailReadResult_STC>(OnReceiveEmailReadResult);
        m_client.addProtocol<AttachGetResult_STC>(OnReceiveAttachGetResult);
        m_client.addProtocol<DeleteReaded_STC>(OnReceiveDeleteReaded);
        m_client.addProtocol<OneKeyAttachGet_STC>(OnReceiveOneKeyAttachGet);
    }

    public override void RegisterEvents()
    {

    }

    public override void UnRegisterEvent()
    {

    }

    private void OnReceiveGetEmailSum(EmailSum_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.EmailGetEmailSum, message);
    }

    private void OnReceiveEmailReadResult(EmailReadResult_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.EmailReadResult, message);
    }

    public void OnReceiveAttachGetResult(AttachGetResult_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.EmailAttachGetResult, message);
    }

    private void OnReceiveDeleteReaded(DeleteReaded_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.EmailDeleteReaded, message);
    }
    private void OnReceiveOneKeyAttachGet(OneKeyAttachGet_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.EmailOneKeyAttachGet, message);
    }

    /******************** Send **********************/
    public void OnRequestEmailRead_CTS(UInt32 emailId)
    {
        EmailRead_CTS msg = new EmailRead_CTS();
        msg.emailId = emailId;
        // The player's award id is narrowed to UInt32 to fit the message field; every request in
        // this class sets the same field this way.
        msg.playerId = (UInt32)playeData.mAwardPlayerID;

        //发送
        m_client.sendServerMessage(msg, 2u);
    }

    public void OnRequestEmailAttachGet_CTS(UInt32 emailId)
    {
        EmailAttachGet_CTS msg = new EmailAttachGet_CTS();
        msg.emailId = emailId;
        msg.playerId = (UInt32)playeData.mAwardPlayerID;

        //发送
        m_client.sendServerMessage(msg, 2u);
    }

    /// <summary>
    /// Takes no email id: the request targets all of the player's read mail.
    /// </summary>
    public void OnRequestDeleteReaded_CTS()
    {
        DeleteReaded_CTS msg = new DeleteReaded_CTS();
        msg.playerId = (UInt32)playeData.mAwardPlayerID;

        //发送
        m_client.sendServerMessage(msg, 2u);
    }

    /// <summary>
    /// Takes no email id: the request collects attachments for the whole player rather than for one
    /// email.
    /// </summary>
    public void OnRequestOneKeyAttachGet_CTS()
    {
        OneKeyAttachGet_CTS msg = new OneKeyAttachGet_CTS();
        msg.playerId = (UInt32)playeData.mAwardPlayerID;

        //发送
        m_client.sendServerMessage(msg, 2u);
    }
}
