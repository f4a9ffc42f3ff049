/*
 * Shows the mailbox list with one prefab row per mail, plus buttons to delete read mails and to
 * claim every attachment at once. SetupContent sorts EmailData and builds the rows, DestoryContent
 * removes them, and the EmailUpdateEmailUI event rebuilds the list by calling both in that order.
 * The two bulk buttons only send EmailService requests. The list height is corrected one frame
 * after the rows are built.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class EmailUI : MyWndBase {

    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_systemEmail;
    [SerializeField]
    private Text m_deleteButtonTxt;
    [SerializeField]
    private Text m_oneKeyGetButtonTxt;
    [SerializeField]
    private Text m_noEmailTipsTxt;
    [SerializeField]
    private Button m_closeButton;
    [SerializeField]
    private GameObject m_contentPrefab;
    [SerializeField]
    private GameObject m_contentRoot;
    [SerializeField]
    private GridLayoutGroup m_layout;
    [SerializeField]
    private RectTransform m_layoutRt;
    [SerializeField]
    private Button m_deleteReadedButton;
    [SerializeField]
    private Button m_oneKeyGetAwardButton;
    [SerializeField]
    private GameObject m_noEmailTips;

    /// <summary>
    /// Cached in FirstOpen; SetupContent reads it, so it has to be set before the list is built.
    /// </summary>
    private EmailData m_emailData;
    /// <summary>
    /// Rows created by SetupContent, kept so DestoryContent can destroy exactly those.
    /// </summary>
    List<EmailContent> m_content = new List<EmailContent>();
    public EmailUI() {
    }

    public override void Init() {
        base.Init();
    }

    public override void AddWidgetListener() {
        MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, OnClickCloseButton, true);
        MyUIEventListener.AddEventLister(m_deleteReadedButton, my_UiEventType.click, DeleteAllReadedEmail, true);
        MyUIEventListener.AddEventLister(m_oneKeyGetAwardButton, my_UiEventType.click, OneKeyGetAward, true);
    }

    public override void FirstOpen() {
        // Fetched before base.FirstOpen so the data is already there for any later SetupContent
        // call.
        m_emailData = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);

        base.FirstOpen();
    }

    public override void Open(params object[] param) {
        base.Open(param);
    
        SetupContent();
    }

    public override void RegisteEvent() {
        // The handler is added here and removed in RemoveEvent with the same method, so the two
        // calls stay paired.
        EventManager.Instance.RegisteEvent(EventType.EmailUpdateEmailUI, EmailUpdateEmailUI);
    }

    public override void RemoveEvent() {
        EventManager.Instance.RemoveEventHandel(EventType.EmailUpdateEmailUI, EmailUpdateEmailUI);
    }

    public override void RefreshView() {
        base.RefreshView();
        this.m_title.text = LanguageTextManager.GetString("IDS_MAILUI_TITLE");
        this.m_systemEmail.text = LanguageTextManager.GetString("IDS_MAILUI_SYSTEM");
        this.m_deleteButtonTxt.text = LanguageTextManager.GetString("IDS_MAILUI_DELETEMAIL");
        this.m_oneKeyGetButtonTxt.text = LanguageTextManager.GetString("IDS_MAILUI_GETALL");
        this.m_noEmailTipsTxt.text = LanguageTextManager.GetString("IDS_MAILUI_NOEMAIL_TIPS");
    }

    public override void Close() {
        base.Close();

        // Rows are destroyed on close, and Open builds them again from the current data.
        DestoryContent();
    }

    public void SetupContent() {
        // The rows follow the order of the sorted data.
        this.m_emailData.SortData();

        int dataLength = this.m_emailData.emailData.Count;
        // The "no mail" hint shows only when the data has no entries, in which case the loop adds
        // no rows.
        this.m_noEmailTips.SetActive(dataLength == 0);
        for (int i = 0; i < dataLength; i++) {
            GameObject emailItem = Instantiate(this.m_contentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            emailItem.transform.SetParent(this.m_contentRoot.transform, false);
            EmailContent emailContent = emailItem.GetComponent<EmailContent>();
            // An emailState of 1 is treated as read; every other value is treated as unread.
            bool isReaded = this.m_emailData.emailData[i].emailState == 1;
            emailContent.Open(isReaded, this.m_emailData.emailData[i].emailTitle, this.m_emailData.emailData[i].emailId);
            this.m_content.Add(emailContent);
        }
        this.SetContentSizeNextFlame();
    }

    void OnClickCloseButton(GameObject go) {
        // The window closes first, then TipCircle is raised.
        this.Close();
        EventManager.Instance.TriggerEvent(EventType.TipCircle);
    }

    void SetContentSizeNextFlame() {
        this.StartCoroutine(SetContentSizeNextFlameCoroutine());
    }

    IEnumerator SetContentSizeNextFlameCoroutine() {
        // Waiting one frame lets the GridLayoutGroup lay out the new rows, so preferredHeight
        // includes them.
        yield return null;
        // The height becomes the grid's preferred height plus 5, so 400 becomes 405; the width is
        // kept.
        this.m_layoutRt.sizeDelta = new Vector2(this.m_layoutRt.sizeDelta.x, this.m_layout.preferredHeight + 5);

    }

    void DeleteAllReadedEmail(GameObject go) {
        MySkyNet.OnDlogCustomEvent("mailui-deletemail-click", string.Empty, string.Empty, string.Empty);
        EmailData emailData = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);
        EmailService emailService = NetWorkManager.Instance.GetServiceData<EmailService>(eNetWorkType.EmailService);
        // Only sends the request; this handler does not change the rows.
        emailService.OnRequestDeleteReaded_CTS();
    }

    void OneKeyGetAward(GameObject go) {
        MySkyNet.OnDlogCustomEvent("mailui-getall-click", string.Empty, string.Empty, string.Empty);
        EmailData emailData = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);
        EmailService emailService = NetWorkManager.Instance.GetServiceData<EmailService>(eNetWorkType.EmailService);
        // Only sends the request; this handler does not change the rows.
        emailService.OnRequestOneKeyAttachGet_CTS();
    }

    public void DestoryContent() {
        for (int i = 0; i < this.m_content.Count; i++) {
            Destroy(this.m_content[i].gameObject);
        }
        // Without clearing, the next destroy pass would touch rows that were already destroyed.
        this.m_content.Clear();
    }

    /// <summary>
    /// Destroying first keeps the old rows from being duplicated alongside the new ones.
    /// </summary>
    public void EmailUpdateEmailUI(object mess) {
        DestoryContent();
        SetupContent();
    }
}
