/*
 * Shows a short floating text tip. ShowText sets the text, widens the background to fit, replays
 * the position and alpha tweens, and keeps the tip visible until a timer runs out. The timer
 * length is the tween's delay plus its duration plus 0.2. A new tip arriving while one is showing
 * replaces the text and restarts both tweens and the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TipsUI : MyWndBase
{
    [SerializeField] private RectTransform m_text_rt;
    [SerializeField] private uTools.uTweenPosition m_text_tween;
    [SerializeField] private uTools.uTweenMyAlpha m_text_alphaTween;
    [SerializeField] private Text m_text_tips;
    private float mMoveTotleTime;
    private MyTimer.TimerData mMoveTimeTick;
    Queue<string> queue = new Queue<string>();

    public override void Init()
    {
        base.Init();
        m_text_rt.gameObject.SetActive(false);
        // Example: a delay of 0.5 and a duration of 1 give a visible time of 1.7.
        mMoveTotleTime = m_text_tween.delay + m_text_tween.duration + 0.2f;
    }
    public override void Open(params object[] param)
    {
        base.Open(param);
       
    }
    public override void RefreshView()
    {
        base.RefreshView();

    }
    public override void Close()
    {
        base.Close();

    }
    public void ShowText(string txt)
    {
        Move(txt);
    }
    //动画放完
    private void MoveEnd()
    {
        m_text_rt.gameObject.SetActive(false);
        mMoveTimeTick = null;
    }
	
    //提示动画		
    private void Move(string text) {
        string str = text;
        m_text_tips.text = str;
        AdjustTipsImage();
		m_text_tween.ResetToBeginning();
		m_text_tween.PlayForward();
		
		m_text_alphaTween.ResetToBeginning();
		m_text_alphaTween.PlayForward();
        m_text_rt.gameObject.SetActive(true);
        if(mMoveTimeTick == null)
        {
            mMoveTimeTick = MyTimer.Instance.AddTimer(mMoveTotleTime, MoveEnd);
        }
        else
        {
            mMoveTimeTick.Reset();
        }
         
	}
	
    //调整提示图片大小
    private void AdjustTipsImage()
    {
        // The background is sized to the text's preferred width plus 30 of padding, with its
        // height unchanged. The text must therefore be set before this runs.
        m_text_rt.sizeDelta = new Vector2(m_text_tips.preferredWidth + 30, m_text_rt.sizeDelta.y);
    }
}
