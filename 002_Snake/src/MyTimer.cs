/*
 * Runs countdown timers from a pool of TimerData objects that are ticked by the EventManager's
 * Update event. GetTimerData takes a free timer or makes one, marks it in use and subscribes its
 * Update, and Clear undoes all three. Each tick adds scaled or unscaled frame time and fires the
 * interval callback once for each interval passed. Once the total time is reached, it fires the
 * end callback and returns the timer to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


/// <summary>
/// 计时器
/// </summary>
public class MyTimer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; TimerData.Clear reaches the lists through it, so timers only work after this
    /// component has woken.
    /// </summary>
    private static MyTimer instance;
    public static MyTimer Instance => instance;

    private float mPauseTime;//记录暂停时间
    /// <summary>
    /// Timers currently subscribed to updates; mNotUseTimerDatas holds cleared ones kept for reuse.
    /// </summary>
    private List<TimerData> mUseTimerDatas = new List<TimerData>();
    private List<TimerData> mNotUseTimerDatas = new List<TimerData>();

    public class TimerData
    {
        public float totleTime;//总计时器时间
        public bool isTimeScale;
        public float intervalTime;//间隔时间

        public bool isIntervalTime;//是否开启间隔计时器

        public float intervalRunTime;

        public float runTime;//总计运行时间
        public Action endCallBack;//计时器结束回调
        public Action intervalCallBack;//间隔计时器结束回调
        /// <summary>
        /// 计时器更新
        /// </summary>
        public void Update(object obj = null)
        {
            //计时
            float a = isTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
            runTime += a;
            intervalRunTime += a;

            if (isIntervalTime)
            {
                // A loop rather than an if, so a long frame fires every interval it covers: with
                // interval 0.5 and 1.2 accumulated, it fires twice and keeps 0.2.
                while (intervalRunTime >= this.intervalTime)
                {
                    if (intervalCallBack != null)
                    {
                        intervalCallBack();
                    }
                    intervalRunTime -= this.intervalTime;
                }
            }

            // This tick's interval callbacks run before this check, so the last interval and the
            // end can fire in the same tick.
            if (runTime >= totleTime)
            {
                //计时器到达设定,回调
                if (endCallBack != null)
                {
                    endCallBack();
                }
                Clear();
            }
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            runTime = 0;
            intervalRunTime = 0;
        }

        /// <summary>
        /// 清除计时器
        /// </summary>
        public void Clear()
        {
            if (!instance.mUseTimerDatas.Contains(this))
            {
                return;
            }
            // Callbacks are dropped before pooling, so a pooled timer holds no references to the
            // previous owner's code.
            endCallBack = null;
            intervalCallBack = null;
            instance.mUseTimerDatas.Remove(this);
            instance.mNotUseTimerDatas.Add(this);
            EventManager.Instance.RemoveEventHandel(EventType.Update, Update);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="durTime"></param>
        /// <param name="endCallBack"></param>
        /// <param name="intervalTime"></param>
        /// <param name="intervalCallBack"></param>
        public void Init(float _durTime, Action _endCallBack, float _intervalTime, bool _isIntervalTime, Action _intervalCallBack, bool _isTimeScale)
        {
            totleTime = _durTime;
            isIntervalTime = _isIntervalTime;
            intervalTime = _intervalTime;
            isTimeScale = _isTimeScale;
            endCallBack = _endCallBack;
            intervalCallBack = _intervalCallBack;
            runTime = 0;
            intervalRunTime = 0;
        }

        public TimerData()
        {

        }
    }

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 获取一个计时器
    /// </summary>
    TimerData GetTimerData()
    {
        TimerData timer = null;
        // Takes the oldest free timer; the caller must Init it, since it still carries the old
        // timing fields.
        if (mNotUseTimerDatas.Count > 0)
        {
            timer = mNotUseTimerDatas[0];
            mNotUseTimerDatas.RemoveAt(0);
        }
        else
        {
            timer = new TimerData();
        }
        mUseTimerDatas.Add(timer);
        EventManager.Instance.RegisteEvent(EventType.Update, timer.Update);
        return timer;
    }
    /// <summary>
    /// 添加计时器
    /// </summary>
    /// <param name="durTime"></param>计时器时间
    /// <param name="endCallBack"></param>计时器回调
    public TimerData AddTimer(float durTime, Action endCallBack, bool isTimeScale = true)
    {
        TimerData timer = GetTimerData();
        timer.Init(durTime, endCallBack, 0, false, null, isTimeScale);
        // An immediate Update adds the current frame's delta at creation, so a zero or negative
        // duration fires the callback at once and returns a timer that is already back in the
        // pool.
        timer.Update();
        return timer;
    }

    /// <summary>
    /// 添加一个间隔计时器
    /// </summary>
    /// <param name="durTime"></param>总计时时间
    /// <param name="endCallBack"></param>计时器结束回调
    /// <param name="intervalTime"></param>间隔时间
    /// <param name="intervalCallBack"></param>间隔计时回调
    public TimerData AddIntervalTimer(float durTime, Action endCallBack, float intervalTime, Action intervalCallBack, bool isTimeScale = true)
    {
        TimerData timer = GetTimerData();
        // A non-positive interval would never leave the while loop in Update, so it becomes a
        // plain timer and intervalCallBack is discarded.
        if (intervalTime <= 0)
        {
            timer.Init(durTime, endCallBack, 0, false, null, isTimeScale);
        }
        else
        {
            timer.Init(durTime, endCallBack, intervalTime, true, intervalCallBack, isTimeScale);
        }
        timer.Update();
        return timer;
    }
}
