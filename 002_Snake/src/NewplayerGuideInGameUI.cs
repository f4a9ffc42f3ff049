/*
 * In-game tutorial overlay with a tip bubble, a pointer triangle, a hand that points at a control,
 * and a skip button. Callers set the text with SetTipsContent, aim the hand with
 * NewplayerWaittingInput, and show or fade the bubble with SetTipsActive. The bubble's position
 * follows NewplayerUpdateTipsPos events, which are subscribed through RegisteEvent while the
 * window is open. Skipping stops any fade and reports the guide as over to NewplayerGuideManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewplayerGuideInGameUI : MyWndBase
{
    [SerializeField]
    private RectTransform m_text_rt;
    [SerializeField]
    private RectTransform m_triangle_rt;
    [SerializeField]
    private Text m_text_tips;
    [SerializeField]
    private RectTransform m_up_point;
    [SerializeField]
    private RectTransform m_down_point;
    [SerializeField]
    private RectTransform m_left_point;
    [SerializeField]
    private RectTransform m_right_point;
    [SerializeField]
    private RectTransform m_speed_point;

    [SerializeField]
    private RectTransform m_hand;
    [SerializeField]
    private CanvasGroup m_canvasGroup;
    [SerializeField]
    private Button m_skipButton;

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_skipButton, my_UiEventType.click, SkipButtonOnClick);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.NewplayerUpdateTipsPos, NewplayerUpdateTipsPos);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.NewplayerUpdateTipsPos, NewplayerUpdateTipsPos);
    }

    public override void RefreshView()
    {
        base.RefreshView();
    }

    public override void Close()
    {
        base.Close();
    }

    public void SetTipsContent(string tips)
    {
        m_text_tips.text = tips;
        // The bubble is sized to the text plus padding of 30 in width and 50 in height. For
        // example, text of 200 by 40 gives a 230 by 90 bubble.
        m_text_rt.sizeDelta = new Vector2(m_text_tips.preferredWidth + 30, m_text_tips.preferredHeight + 50);
        // This puts the triangle under the bubble, overlapping it by 6. For a 90-tall bubble and a
        // 20-tall triangle, y = -45 - 10 + 6 = -49.
        m_triangle_rt.anchoredPosition = new Vector2(0, -m_text_rt.sizeDelta.y / 2 - m_triangle_rt.sizeDelta.y / 2 + 6);
    }

    public void SetTipsActive(bool isShow)
    {
        if (isShow)
        {
            m_canvasGroup.alpha = 1;
            // Showing the bubble cancels any fade in progress so it does not keep lowering alpha.
            StopCoroutine("SetAlpha");
        }
        else
        {
            // The fade is skipped if the tip is already hidden. A fade still running is replaced
            // by one that continues from the current alpha.
            if (m_canvasGroup.alpha != 0)
            {
                StopCoroutine("SetAlpha");
                StartCoroutine("SetAlpha");
            }
        }
    }

    public void SetHandActive(bool isShow)
    {
        m_hand.gameObject.SetActive(isShow);
    }

    private IEnumerator SetAlpha()
    {
        // The fade starts from the current alpha and drops by deltaTime/0.3 each frame. From full
        // alpha it takes 0.3 seconds, about 18 frames at 60 fps.
        float alpha = m_canvasGroup.alpha;
        while (alpha > 0)
        {
            alpha -= Time.deltaTime / 0.3f;
            m_canvasGroup.alpha = alpha;
            yield return null;
        }
        // Alpha is clamped to 0, because the last step can leave it below zero.
        m_canvasGroup.alpha = 0;
        yield return null;
    }

    public void NewplayerWaittingInput(CmdControl cmd)
    {
        // The up point is the default, so a command not listed below also aims the hand at the up
        // point.
        RectTransform rt = m_up_point;
        if (cmd == CmdControl.Up)
        {
            rt = m_up_point;
        }
        if (cmd == CmdControl.Down)
        {
            rt = m_down_point;
        }
        if (cmd == CmdControl.Left)
        {
            rt = m_left_point;
        }
        if (cmd == CmdControl.Right)
        {
            rt = m_right_point;
        }
        if (cmd == CmdControl.SpeedUpBegin)
        {
            rt = m_speed_point;
        }
        // The hand takes the chosen point's pivot, anchors and anchored position, so it lands at
        // the same layout spot rather than copying a world position.
        m_hand.pivot = rt.pivot;
        m_hand.anchorMin = rt.anchorMin;
        m_hand.anchorMax = rt.anchorMax;
        m_hand.anchoredPosition3D = rt.anchoredPosition3D;
    }

    void NewplayerUpdateTipsPos(object mess)
    {
        // The message must be a boxed Vector2. The bubble is placed 80 units above it.
        Vector2 pos = (Vector2)mess;
        m_text_rt.anchoredPosition = pos + Vector2.up * 80;
    }

    void SkipButtonOnClick(GameObject go)
    {
        StopCoroutine("SetAlpha");
        // The fade is stopped before the guide ends.
        NewplayerGuideManager.Instance.NewplayerGuideOver(true);
    }
}
