/*
 * Shows the "rewards received" window after mail attachments are claimed, with one prefab entry
 * per reward item. Open builds the entries, Close destroys them, and the confirm button closes the
 * window and raises EmailCloseGetAwardResultUI. The list of reward entries is the only state kept
 * between Open and Close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Snake.Email;
using Snake.GameData;

public class EmailGetAwardResultUI : MyWndBase {
    [SerializeField]
    private Text m_title;
    [SerializeField]
    private GameObject m_awardRootRt;
    [SerializeField]
    private GameObject m_awardContentPrefab;
    [SerializeField]
    private Button m_sureButton;
    [SerializeField]
    private Text m_sureButtonTxt;
    /// <summary>
    /// Holds every entry that Open instantiated, so Close can destroy exactly those.
    /// </summary>
    List<EmailAwardContent> m_awardContent = new List<EmailAwardContent>();

    public EmailGetAwardResultUI() {
    }

    public override void Init() {
        base.Init();
    }

    public override void AddWidgetListener() {
        MyUIEventListener.AddEventLister(m_sureButton, my_UiEventType.click, OnClickSureButton,true);
    }

    public override void FirstOpen() {
        base.FirstOpen();
    }

    public override void Open(params object[] param) {
        base.Open(param);
        SoundManager.Instance.PlaySoundEffect("Getitem");
        // param[0] can be one of two list types. The code first tries List<EmailItem>, and when
        // that cast yields null it reads the value as List<SingleItem>.
        List<EmailItem> emailItems = param[0] as List<EmailItem>;
        if (emailItems != null) {
            for (int i = 0; i < emailItems.Count; i++) {
                GameObject emailItem = Instantiate(this.m_awardContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                // Passing false keeps the prefab's local layout, so the parent's layout group
                // places the entry.
                emailItem.transform.SetParent(this.m_awardRootRt.transform, false);
                EmailAwardContent emailAwardContent = emailItem.GetComponent<EmailAwardContent>();
                this.m_awardContent.Add(emailAwardContent);
                // Both branches build the same entry from an id and a count; only the source field
                // names differ.
                emailAwardContent.Open(emailItems[i].itemId, emailItems[i].num, true, true);
            }
            
        } else {
            List<SingleItem> emailAwardItems = param[0] as List<SingleItem>;
            for (int i = 0; i < emailAwardItems.Count; i++) {
                GameObject emailItem = Instantiate(this.m_awardContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                emailItem.transform.SetParent(this.m_awardRootRt.transform, false);
                EmailAwardContent emailAwardContent = emailItem.GetComponent<EmailAwardContent>();
                this.m_awardContent.Add(emailAwardContent);
                emailAwardContent.Open(emailAwardItems[i].id_, emailAwardItems[i].count, true, true);
            }
        }
    }

    public override void RegisteEvent() {
    }

    public override void RemoveEvent() {}

    public override void RefreshView() {
        base.RefreshView();
        this.m_title.text = LanguageTextManager.GetString("IDS_MAILUI_MAILTITLE");
        this.m_sureButtonTxt.text = LanguageTextManager.GetString("IDS_MAILUI_GETSUCCESS");
    }

    public override void Close() {
        base.Close();
        for (int i = 0; i < this.m_awardContent.Count; i++) {
            Destroy(this.m_awardContent[i].gameObject);
        }
        // The list is emptied after the destroy loop so a later Open does not revisit destroyed
        // entries.
        this.m_awardContent.Clear();
    }

    private void OnClickSureButton(GameObject go) {
        this.Close();
        // Closing comes before the event, so listeners see this window already shut.
        EventManager.Instance.TriggerEvent(EventType.EmailCloseGetAwardResultUI, null);
    }
}
