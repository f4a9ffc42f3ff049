/*
 * Shows a looping loading indicator that closes itself after 5 seconds, calling the optional
 * callback with null; calling Close before then cancels the timer, so the callback does not run.
 */
using System;
using UnityEngine;

public class LoadingImgContent : MonoBehaviour
{
    public uTools.uTweener uTweener;

    public System.Action<object> mEndCallBack;

    private MyTimer.TimerData mTimeData;
    public void Open(System.Action<object> callBack =null)
    {
        this.gameObject.SetActive(true);
        uTweener.Play(true);
        mEndCallBack = callBack;

        // A second Open while the timer runs resets it instead of adding another.
        if (mTimeData == null)
        {
            mTimeData = MyTimer.Instance.AddTimer(5f, Clear, false);
        }
        else
        {
            mTimeData.Reset();
        }
    }

    private void Clear()
    {
        mTimeData = null;
        if (mEndCallBack != null)
        {
            mEndCallBack(null);
            mEndCallBack = null;
        }
        Close();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        if (mTimeData != null)
        {
            mTimeData.Clear();
            mTimeData = null;
        }
    }
    }
