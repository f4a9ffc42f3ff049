/*
 * Shows a mail that has attachments: its title, body, one reward entry per attached item, and a
 * claim button. Open takes the read result, remembers its email id, builds the entries and resizes
 * the text area. Claiming sends an attachment request for that id through EmailService and closes
 * the window. Close destroys the entries that Open created.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Email;
using System.Collections.Generic;

public class EmailPopupWithAwardUI : MyWndBase {
    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_content;
    [SerializeField]
    private Text m_buttonTitle;
    [SerializeField]
    private Button m_closeButton;
    [SerializeField]
    private Button m_sureButton;
    [SerializeField]
    private Text m_sureButtontXT;
    [SerializeField]
    private RectTransform m_layoutRT;
    [SerializeField]
    private GameObject m_awardContentRoot;
    [SerializeField]
    private GameObject m_awardContentPrefab;

    /// <summary>
    /// Set in Open; the claim button sends this id with its request.
    /// </summary>
    private uint m_emailId;

    List<EmailAwardContent> m_awardContent = new List<EmailAwardContent>();
    EmailData m_emailData;
    /// <summary>
    /// Fetches EmailData once on first access and reuses it afterwards.
    /// </summary>
    EmailData emailData {
        get {
            if (m_emailData == null) {
                m_emailData = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);
            }
            return m_emailData;
        }
    }

    public EmailPopupWithAwardUI() {
    }

    public override void Init() {
        base.Init();
    }

    public override void AddWidgetListener() {
        MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, OnClickCloseButton,true);
        MyUIEventListener.AddEventLister(m_sureButton, my_UiEventType.click, OnClickSureButton, true);
    }

    public override void FirstOpen() {
        base.FirstOpen();
    }

    public override void Open(params object[] param) {
        base.Open(param);
        // param[0] must be an EmailReadResult_STC; its attachment list supplies the reward
        // entries.
        EmailReadResult_STC readEmail = param[0] as EmailReadResult_STC;
        m_title.text = readEmail.title;
        m_content.text = readEmail.content;
        this.m_emailId = readEmail.emailId;
        CreatAwardContent(readEmail.attachment);
        SetContent();
    }

    public override void RegisteEvent() {
    }

    public override void RemoveEvent() {}

    public override void RefreshView() {
        base.RefreshView();
        this.m_sureButtontXT.text = LanguageTextManager.GetString("IDS_MAILUI_GETATTACHMENT");
    }

    public override void Close() {
        base.Close();

        ClearContent();
    }

    void OnClickCloseButton(GameObject go) {
        Close();
    }

    void OnClickSureButton(GameObject go) {
        MySkyNet.OnDlogCustomEvent("mailui-getitem-click", string.Empty, string.Empty, string.Empty);
        EmailService emailService = NetWorkManager.Instance.GetServiceData<EmailService>(eNetWorkType.EmailService);
        AttachGetResult_STC sTC = new AttachGetResult_STC();
        sTC.emailId = m_emailId;
        // The request carries only the stored email id. The window closes right away, without
        // waiting for the reply.
        emailService.OnRequestEmailAttachGet_CTS(m_emailId);
        Close();
    }

    void CreatAwardContent(List<EmailItem> items) {
        for (int i = 0; i < items.Count; i++) {
            GameObject emailItem = Instantiate(this.m_awardContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            emailItem.transform.SetParent(this.m_awardContentRoot.transform, false);
            EmailAwardContent emailAwardContent = emailItem.GetComponent<EmailAwardContent>();
            this.m_awardContent.Add(emailAwardContent);
            // Unlike the claim-result window, the third argument here is false.
            emailAwardContent.Open(items[i].itemId, items[i].num, false, true);
        }
    }

    void SetContent() {
        // Only the height changes, to the text's preferred height plus 30 (for example 200 becomes
        // 230); the width is kept.
        this.m_layoutRT.sizeDelta = new Vector2(this.m_layoutRT.sizeDelta.x, this.m_content.preferredHeight + 30);
    }

    /// <summary>
    /// Called from Close, so reopening the window starts with an empty reward area.
    /// </summary>
    void ClearContent() {
        for (int i = 0; i < this.m_awardContent.Count; i++) {
            Destroy(this.m_awardContent[i].gameObject);
        }
        this.m_awardContent.Clear();
    }
}
