/*
 * One mail row in the mail list. Open stores the mail id and title and applies the read or unread
 * look through SetIsRead. Tapping the row asks EmailData to request this mail's attachment. When
 * an EmailReadResult event names this id and EmailData reports it read, the row switches to the
 * read look.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Email;

/// <summary>
/// 邮件单元
/// </summary>
public class EmailContent : MonoBehaviour {

    //未读标志
    [SerializeField]
    private GameObject m_unreadIcon;

    //已读标志
    [SerializeField]
    private GameObject m_readIcon;

    //标题
    [SerializeField]
    private Text m_title;

    //总底色
    [SerializeField]
    private Image m_bg;

    //已读时的阅读按钮
    [SerializeField]
    private Image m_readBg;

    [SerializeField]
    private Button m_button;

    
    /// <summary>
    /// Set only by Open. It links clicks and read-result events to this row.
    /// </summary>
    private uint emailId;

    private EmailData m_emailData;

    /// <summary>
    /// Fetched on first use and then cached.
    /// </summary>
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

    void Start()
    {
        MyUIEventListener.AddEventLister(m_button, my_UiEventType.click, OnClickOpenButton);
        // Registered in Start and removed in OnDestroy, so the row keeps listening while it is
        // inactive.
        EventManager.Instance.RegisteEvent(EventType.EmailReadResult, OpenOneEmail);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveEventHandel(EventType.EmailReadResult, OpenOneEmail);
    }

    void OpenOneEmail(object mess)
    {
        var emailResult = (EmailReadResult_STC)mess;
        // Needs both a matching id and EmailData confirming the read state. Results for other
        // mails are ignored by this row.
        if (emailId == emailResult.emailId && emailData.IsReaded(emailId))
        {
            SetIsRead(true);
        }
    }

    public void Open(bool isRead, string title, uint emailId)
    {
        this.emailId = emailId;
        SetIsRead(isRead);
        m_title.text = title;
    }

    private void SetIsRead(bool isRead)
    {
        // Swaps which status icon is shown and sets both background colors from ColorConfig
        // constants.
        if (isRead)
        {
            m_unreadIcon.gameObject.SetActive(false);
            m_readIcon.gameObject.SetActive(true);
            m_bg.color = ColorConfig.EMAIL_BG_READCOLOR;
            m_readBg.color = ColorConfig.EMAIL_READBG_READCOLOR;
        }
        else
        {
            m_unreadIcon.gameObject.SetActive(true);
            m_readIcon.gameObject.SetActive(false);
            m_bg.color = ColorConfig.EMAIL_BG_UNREADCOLOR;
            m_readBg.color = ColorConfig.EMAIL_READBG_UNREADCOLOR;
        }
    }

    private void OnClickOpenButton(GameObject go)
    {
        EmailData emailData = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);
        emailData.OnRequestEmailAttachGet(emailId);
    }
}
