/*
 * Shows queued scrolling notices one at a time inside a masked strip. Notices arrive through the
 * Marquee event and wait in a queue. Marquee shows the next one and schedules itself again after
 * that notice's staySecond, hiding the strip once the queue is empty. Text wider than the mask
 * starts left-aligned, then after 3 begins moving left in Update. On reaching the end it jumps
 * back to the right and scrolls again until the next notice replaces it.
 */
using System;
using System.Collections;
using Snake.GameData;
using UnityEngine;
using UnityEngine.UI;

public class MarqueeUI : MyWndBase
{
    public GameObject mRoot;//节点
    public RectTransform mMask;//遮罩
    public Text mContent;//文字
    private Queue mMarqueeQueues;


    private bool mIsMarquee;//滚动中
    /// <summary>
    /// Bumped on every Marquee call; the delayed start-scroll callback compares against it, so a
    /// timer left over from an earlier notice does nothing.
    /// </summary>
    private int mMarqueeSerial;
 

    //文字滚动方向向量
    private Vector3 mMoveDir;
    //文字滚动移动速度
    private float mMoveSpeed = 60f;
    //文字滚动移动的起始位置
    private Vector3 mStartPos;
    //文字滚动移动的结束位置
    private Vector3 mEndPos;
    //文字开始移动标识
    private bool mIsMove = false;


    public override void Init()
    {
        base.Init();
        mMarqueeQueues = new Queue();
        // Registered in Init rather than Open, so notices are collected for as long as this window
        // exists.
        EventManager.Instance.RegisteEvent(EventType.Marquee, AddMarqueeData);
        mRoot.SetActive(false);
    }

    //公告数据入栈并开始轮播
    private void AddMarqueeData(object obj)
    {
        mMarqueeQueues.Enqueue(obj);
        // While a notice is already showing, its pending staySecond timer will pick up the new
        // entry, so Marquee is started here only when idle.
        if (!mIsMarquee)
        {
            Marquee();
        }
    }

    //滚动公告
    private void Marquee()
    {
        var serial = ++mMarqueeSerial;
        if (mMarqueeQueues.Count <= 0)
        {
            mRoot.SetActive(false);
            mIsMarquee = false;
            return;
        }

        mIsMove = false;
        mIsMarquee = true;
        mRoot.SetActive(true);

        var tween = mContent.GetComponent<uTools.uTweenPosition>();
        if(tween!=null)
            tween.enabled = false;

        var sd = mMarqueeQueues.Dequeue() as ScrollNotice_STC;
        mContent.text = sd.content;

        //文字长度小于遮罩，则居中显示，否则左对齐
        var isCenter = (mContent.preferredWidth - mMask.sizeDelta.x) > 0 ? false : true;
        float xPos = isCenter ? 0 : (mContent.preferredWidth - mMask.sizeDelta.x)/2;
        mContent.transform.localPosition = new Vector3(xPos, 0, 0);


        // The next notice follows after staySecond whether or not the scroll has finished.
        MyTimer.Instance.AddTimer(sd.staySecond, () => { Marquee(); });

        if (!isCenter)
        {
            //滚动文字右到左等待时间
            MyTimer.Instance.AddTimer(3f, () => {
                if (serial != mMarqueeSerial)
                    return;
                mIsMove = true;
                mStartPos = mContent.transform.localPosition;
                // With the numbers above the end is x = -(500 + 300) / 2 = -400, and since both
                // points have y = 0 the direction is (-1, 0, 0).
                mEndPos = new Vector3((-(mContent.preferredWidth + mMask.sizeDelta.x) / 2), 0, 0);
                mMoveDir = (mEndPos - mStartPos).normalized;
            });
        }


    }

    //循环滚动
    private void LoopMarquee()
    {

        // Restarts from x = (width + mask) / 2, which is 400 in the example, the mirror of the end
        // point.
        mContent.transform.localPosition = new Vector3((mContent.preferredWidth + mMask.sizeDelta.x) / 2, 0, 0);

        mStartPos = mContent.transform.localPosition;
        mEndPos = new Vector3((-(mContent.preferredWidth + mMask.sizeDelta.x) / 2), 0, 0);
        mMoveDir = (mEndPos - mStartPos).normalized;
    }

    private void Update()
    {
		if (!mIsMove)
            return;

        // Uses unscaled time, so the text moves 60 units per second regardless of Time.timeScale.
        mContent.transform.localPosition += mMoveDir * mMoveSpeed * Time.unscaledDeltaTime;
        if (Vector3.Distance(mContent.transform.localPosition, mEndPos) <= 0.01f)
        {
            LoopMarquee();
        }
    }
}
