/*
 * Shows a mail without attachments: its title and body, with close and confirm buttons that both
 * just close the window. Open reads the EmailReadResult_STC from param[0] and fits the text area
 * to the body height.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Email;

public class EmailPopupWithoutAwardUI : MyWndBase {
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
    private Text m_sureButtonTXT;
    [SerializeField]
    private RectTransform m_layoutRT;

    public EmailPopupWithoutAwardUI() {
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
        EmailReadResult_STC readEmail = param[0] as EmailReadResult_STC;
        m_title.text = readEmail.title;
        m_content.text = readEmail.content;
        SetContent();
    }

    public override void RegisteEvent() {
    }

    public override void RemoveEvent() {}

    public override void RefreshView() {
        base.RefreshView();
        // The confirm button is labelled as "confirm read" here, not "get attachment".
        this.m_sureButtonTXT.text = LanguageTextManager.GetString("IDS_MAILUI_CONFIRMREAD");
    }

    public override void Close() {
        base.Close();
    }

    void OnClickCloseButton(GameObject go) {
        Close();
    }

    void OnClickSureButton(GameObject go) {
        Close();
    }

    void SetContent() {
        // The height becomes the body's preferred height plus 30, so 120 becomes 150; the width is
        // kept.
        this.m_layoutRT.sizeDelta = new Vector2(this.m_layoutRT.sizeDelta.x, this.m_content.preferredHeight + 30);
    }
}
