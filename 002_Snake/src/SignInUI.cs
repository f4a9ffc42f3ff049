/*
 * Shows the daily sign-in reward list for one sign-in type and sends the sign-in request
 * automatically. Open rebuilds the SignInContent entries from the cached SignInData and scrolls
 * the list. It then waits 0.6 s before TrySignIn sends RequsestSign_CTS, if today is not yet
 * signed. Server replies arrive as events: a full list refresh, a single-day mark, or an
 * open-state change that closes the window when sign-in is unavailable.
 */
using Snake.SignIn;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignInUI : MyWndBase
{

    [SerializeField]
    Text m_title;
    [SerializeField]
    Text m_des;

    [SerializeField]
    Text m_confirmButtonTxt;

    [SerializeField]
    Button m_closeButton;

    [SerializeField]
    Button m_confirmButton;

    [SerializeField]
    private GameObject m_contentPrefab;

    [SerializeField]
    private GameObject m_contentRoot;

    [SerializeField]
    private ScrollRect m_scrollRect;

    private SignInType m_signInType;
    private SignInData m_signInData;
    private SignInfo m_signInfo;

    /// <summary>
    /// One entry per award, in day order, so index i is day i + 1. RefreshContents keeps the list
    /// length equal to the award count.
    /// </summary>
    private List<SignInContent> m_contents = new List<SignInContent>();

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, OnClickCloseButton);
        MyUIEventListener.AddEventLister(m_confirmButton, my_UiEventType.click, OnClickConfirmButton);
    }

    public override void FirstOpen()
    {
        // Caches the data object that Open and RefreshContents read from; it must be set before
        // they run.
        m_signInData = GameDataMgr.Instance.GetGameData<SignInData>(eGameDataType.signIn);
        m_signInfo = m_signInData.GetSignInfo(m_signInType);
        base.FirstOpen();
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        m_signInfo = m_signInData.GetSignInfo(m_signInType);

        // With no usable sign-in info, every entry is destroyed and no request is sent.
        if (m_signInfo == null
           || m_signInfo.isOpen == false
            || m_signInfo.awards == null
            || m_signInfo.awards.Count == 0)
        {
            for (int i = 0; i < m_contents.Count; i++)
            {
                Destroy(m_contents[i].gameObject);
            }
            m_contents.Clear();
            return;
        }

        RefreshContents();

        // The scroll moves only when today is unsigned: signDay 15 or more jumps to normalized
        // (0,0), lower values to (1,1). For example, signDay 20 goes to (0,0) and signDay 3 goes
        // to (1,1).
        if (m_signInfo.signFlag == false)
        {
            if (m_signInfo.signDay >= 15)
            {
                m_scrollRect.normalizedPosition = Vector2.zero;
            }
            else
            {
                m_scrollRect.normalizedPosition = Vector2.one;
            }
        }

       
        // The request goes out after the delay, so the list is on screen first.
        StartCoroutine(TrySignInDelay(0.6f));
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.RefreshSignInUI, RefreshSignInUI);
        EventManager.Instance.RegisteEvent(EventType.RefreshSignInToday, RefreshSignInToday);
        EventManager.Instance.RegisteEvent(EventType.RefreshSignInIsOpen, RefreshSignInIsOpen);
    }
    public override void RemoveEvent()
    {

        EventManager.Instance.RemoveEventHandel(EventType.RefreshSignInUI, RefreshSignInUI);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshSignInToday, RefreshSignInToday);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshSignInIsOpen, RefreshSignInIsOpen);
    }

    public override void RefreshView()
    {
        base.RefreshView();

        m_title.text = LanguageTextManager.GetString("IDS_REGISTER_TITLE");
        m_des.text = LanguageTextManager.GetString("IDS_REGISTER_DES");
        m_confirmButtonTxt.text = LanguageTextManager.GetString("IDS_REGISTER_BTN_OK");
    }

    public override void Close()
    {
        base.Close();
        tween.onFinished.RemoveListener(Close);
    }

    /// <summary>
    /// Reuses existing entries by index, instantiates new ones for extra awards, and destroys
    /// surplus entries from the end. With 5 entries and 7 awards, indices 0–4 are reused and 5–6
    /// are created; with 7 entries and 5 awards, the last loop removes two. An award shows as
    /// signed when its index is below signDay, so signDay 3 marks days 1–3.
    /// </summary>
    private void RefreshContents()
    {
        m_signInfo = m_signInData.GetSignInfo(m_signInType);
        if (m_signInfo == null || m_signInfo.awards == null)
        {
            return;
        }

        int awardCount = m_signInfo.awards.Count;
        int contentCount = m_contents.Count;

        GameObject go = null;

        SignAward signAward = null;
        bool signed = false;

        for (int i = 0; i < awardCount; i++)
        {
            if (i > contentCount - 1)
            {
                go = Instantiate(m_contentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                // Passing false keeps the prefab's local layout rather than its world position
                // under the new parent.
                go.transform.SetParent(m_contentRoot.transform, false);
            }
            else
            {
                go = m_contents[i].gameObject;
            }

            signAward = m_signInfo.awards[i];
            signed = i < m_signInfo.signDay;

            SignInContent content = go.GetComponent<SignInContent>();
            content.Open(i + 1, signAward.goodsId, signAward.count, signed, true);

            if (i > contentCount - 1)
            {
                m_contents.Add(content);
            }
        }

        for (int i = 0; i < contentCount - awardCount; i++)
        {
            SignInContent content = m_contents[m_contents.Count - 1];
            m_contents.RemoveAt(m_contents.Count - 1);
            Destroy(content.gameObject);
        }
    }

    /// <summary>
    /// day is 1-based; 0, negative values or anything past the list are ignored.
    /// </summary>
    private void RefreshContent(int day)
    {
        if (day <= m_contents.Count && day > 0)
        {
            m_contents[day - 1].SignIn();
        }
    }

    private void OnClickCloseButton(GameObject go)
    {
        Close();
    }

    private void OnClickConfirmButton(GameObject go)
    {
        Close();
    }

    private bool TrySignIn()
    {
        // Sends only when the activity is open and today is unsigned. The return value reports
        // whether a request went out.
        if (m_signInfo.isOpen == true && m_signInfo.signFlag == false)
        {
            RequsestSign_CTS msg = new RequsestSign_CTS();
            msg.signType = (byte)m_signInType;
            EventManager.Instance.TriggerEvent(EventType.RequsestSignIn, msg);
            return true;
        }

        return false;
    }

    private IEnumerator TrySignInDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        TrySignIn();
    }

    private void RefreshSignInUI(object obj)
    {
        RefreshContents();
    }

    /// <summary>
    /// Once the cached info shows today signed, marks the entry at signDay (1-based) without
    /// rebuilding the list.
    /// </summary>
    private void RefreshSignInToday(object obj)
    {
        if (m_signInfo != null && m_signInfo.signFlag == true)
        {
            RefreshContent(m_signInfo.signDay);
        }
    }

    /// <summary>
    /// Closes the window when sign-in info is missing or no longer open.
    /// </summary>
    private void RefreshSignInIsOpen(object obj)
    {
        if (m_signInfo == null || m_signInfo.isOpen == false)
        {
            Close();
        }
    }
}
