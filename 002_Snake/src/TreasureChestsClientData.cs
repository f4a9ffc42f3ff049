/*
 * Tracks the player's treasure chests and runs the countdown for the one chest being unlocked.
 * Each TreasureClientData pairs server data with a client state and seconds remaining.
 * CalculateTreasureChestsState works these out from the quality's configured unlock minutes and
 * the server time since getTime. Assigning UnlockData cancels any running timer and, for a
 * non-null chest, starts a per-second countdown that ends by marking the chest open. The IsCanPush
 * queries give priority to an unlocking chest, then an opened one, then waiting ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Snake.TreasureChests;

public class TreasureClientData
{
    public TreasureChestsState state;
    /// <summary>
    /// Seconds left until the chest opens; 0 while it waits to be unlocked.
    /// </summary>
    public float processTime;
    public TreasureChestsData data;

    public TreasureClientData(TreasureChestsData t)
    {
        data= t;
        // nor is only a starting value; the calculation below always overwrites state with
        // waitUnlock, unlock or open.
        state = TreasureChestsState.nor;
        processTime = 0;
        TreasureChestsClientData.CalculateTreasureChestsState(data, ref state, ref processTime);
    }
}
/// <summary>
/// 宝箱数据
/// </summary>
public class TreasureChestsClientData : GameDataBase
{
    /// <summary>
    /// Handle of the running countdown, kept so it can be cleared when UnlockData changes.
    /// </summary>
    private MyTimer.TimerData mCountDownTime;
    private TreasureClientData mUnlockData;

    /// <summary>
    /// 倒计时的宝箱信息
    /// </summary>
    public TreasureClientData UnlockData
    {
        get{
            return mUnlockData;
        }
        set
        {
            mUnlockData = value;
            //取消计时器
            if (mCountDownTime != null)
            {
                // Clearing the old timer before creating a new one keeps this setter from leaving
                // two countdowns running.
                mCountDownTime.Clear();
                mCountDownTime = null;
            }
            //创建新计时器
            if (mUnlockData == null)
            {
                return;
            }
            mCountDownTime = MyTimer.Instance.AddIntervalTimer(mUnlockData.processTime, () =>
            {
                // The id is copied first because mUnlockData is set to null before the event is
                // raised.
                UInt32 tempid = mUnlockData.data.id;
                mUnlockData.state = TreasureChestsState.open;
                // Fields are reset directly rather than through the setter, so the finished timer
                // is not cleared a second time.
                mUnlockData = null;
                mCountDownTime = null;
                EventManager.Instance.TriggerEvent(EventType.refreshTreasureChests, tempid);
            }, 1f, () =>
            {
                mUnlockData.processTime--;
                // Clamp stops the value going below zero; e.g. 0.4 drops to -0.6 and is clamped to
                // 0.
                mUnlockData.processTime = Mathf.Clamp(mUnlockData.processTime, 0f, mUnlockData.processTime);
                //刷新宝箱倒计时信息
                EventManager.Instance.TriggerEvent(EventType.refreshTreasureProcessTime, mUnlockData);
            }, false);
        }
    }

    /// <summary>
    /// All known chests in server order, with later additions appended.
    /// </summary>
    public List<TreasureClientData> mTreasureChestsDatas = new List<TreasureClientData>();

    /// <summary>
    /// 结算宝箱信息
    /// </summary>
    public GameOverTreasureChests_STC mGameOverTreasureMessage;

    public TreasureChestsClientData() { }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.gameOverGetTreasureChests, GameOverTreasureChests);
    }

    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.gameOverGetTreasureChests, GameOverTreasureChests);
    }

    public void InitClientData(List<TreasureChestsData> list)
    {
        // Setting null first stops any countdown left from the previous list.
        UnlockData = null;
        mTreasureChestsDatas.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            TreasureClientData t = new TreasureClientData(list[i]);      
            mTreasureChestsDatas.Add(t);
            // Only the first chest found in the unlock state gets the countdown.
            if (UnlockData == null && t.state == TreasureChestsState.unlock)
            {
                UnlockData = t;
            }          
        }
    }

    private void GameOverTreasureChests(object obj)
    {
        // Keeps only the most recent game-over chest message; the cast throws on any other type.
        mGameOverTreasureMessage = (GameOverTreasureChests_STC)obj;
    }

    /// <summary>
    /// 通知宝箱倒计时
    /// </summary>
    /// <param name="treasurePosId"></param>
    /// <param name="getTime"></param>
    public void UnlockTreasureChests(UInt32 treasurePosId, UInt32 getTime)
    {
        TreasureClientData t = mTreasureChestsDatas.Find((TreasureClientData d) => { return d.data.id == treasurePosId; });
        if (t != null)
        {
            // Marking the chest as started at getTime before recomputing makes the calculation
            // take its timed branch.
            t.data.state = 1;
            t.data.getTime = getTime;
            CalculateTreasureChestsState(t.data, ref t.state, ref t.processTime);
            if (t.state == TreasureChestsState.unlock)
            {
                // A chest whose time has already run out becomes open and does not replace the
                // current countdown.
                UnlockData = t;
            }
        }
    }
    /// <summary>
    /// 服务器通知宝箱数据改变
    /// </summary>
    public void TreasureChestsChange(TreasureChestsChange_STC message)
    {
        // A deleted chest held in UnlockData stops counting down.
        if (message.code == (sbyte)TreasureChangeCode.add)
        {
            TreasureClientData t = new TreasureClientData(message.data);
            // An added chest is not checked for the unlock state, so it never starts a countdown
            // here.
            mTreasureChestsDatas.Add(t);
        }
        else if (message.code == (sbyte)TreasureChangeCode.delete)
        {
            // Matched by server id; an id not in the list changes nothing.
            int index = mTreasureChestsDatas.FindIndex((TreasureClientData t) => { return t.data.id == message.data.id;});
            if (index != -1)
            {
                if (UnlockData == mTreasureChestsDatas[index])
                {
                    UnlockData = null;
                }
                mTreasureChestsDatas.RemoveAt(index);
            }
        }
    }
    /// <summary>
    /// 宝箱状态
    /// </summary>
    /// <param name="data"></param>
    /// <param name="state"></param>
    /// <param name="processTime"></param>
    public static void CalculateTreasureChestsState(TreasureChestsData data, ref TreasureChestsState state, ref float processTime)
    {
        Dictionary<int, TreasureEntry> treasures = ConfigContainer.Instance.GetScriptableObject<TreasureDataBase>(eConfigType.treasure).Get();
        state = TreasureChestsState.waitUnlock;
        processTime = 0f;
        //单独拿出来，区分 空 waitUnlock（等待解锁） unlock(已解锁，等待领取) open（已开启，领取奖励）
        if (data.state != 0)
        {
            // The dictionary indexer throws if qualityId has no configured entry.
            TreasureEntry entry = treasures[(int)data.qualityId];
            float totleUnlockTime = entry.unlockTime * 60;//策划数据单位是分钟，转化成秒
            // Guarded so a getTime ahead of server time counts as zero elapsed instead of wrapping
            // the unsigned subtraction.
            uint subTime = (GlobalData.CurrentServerTimestamp() < data.getTime) ? 0 : (GlobalData.CurrentServerTimestamp() - data.getTime);
            // E.g. unlockTime 3 minutes gives 180 s; after 50 s elapsed, 130 s remain and the
            // state is unlock; at 180 s or more it is open.
            processTime = totleUnlockTime - subTime;//剩余时间
            state = processTime <= 0 ? TreasureChestsState.open : TreasureChestsState.unlock;
        }
    }

    private int _sort(TreasureClientData src, TreasureClientData dest)
    {
        // Orders by the underlying value of TreasureChestsState, lowest first.
        return src.state.CompareTo(dest.state);
    }

    public TreasureClientData GetHighesStatetTreasure()
    {
        if (mTreasureChestsDatas.Count <= 0)
        {
            return null;
        }
        // Sorts a copy so mTreasureChestsDatas keeps its order; equal states have no guaranteed
        // order because List.Sort is unstable.
        List<TreasureClientData> temp = new List<TreasureClientData>(mTreasureChestsDatas);
        temp.Sort(_sort);
        return temp[0];
    }

    /// <summary>
    /// 按id搜索宝箱
    /// </summary>
    /// <param name="setId"></param>
    /// <returns></returns>
    public TreasureClientData GetTreasureDataBySetId(uint setId)
    {
        TreasureClientData t = mTreasureChestsDatas.Find((TreasureClientData d) => { return setId == d.data.id; });
        return t;
    }

    public override void Clear()
    {
        mTreasureChestsDatas.Clear();
        UnlockData = null;
    }

    /// <summary>
    /// 查看正在解锁宝箱
    /// </summary>
    /// <param name="unlockTime">正在解锁宝箱的时间</param>
    /// <returns></returns>
    public bool IsCanPushTeasureUnlock(ref float unlockTime)
    {
        bool CanPushTeasureUnlock = false;
        for (int i = 0; i < mTreasureChestsDatas.Count; i++)
        {
            if (mTreasureChestsDatas[i].state == TreasureChestsState.unlock)
            {
                CanPushTeasureUnlock = true;
                // unlockTime is written only when an unlocking chest is found; otherwise the
                // caller's value is left as passed.
                unlockTime = mTreasureChestsDatas[i].processTime;
                break;
            }
        }
        return CanPushTeasureUnlock;
    }

    /// <summary>
    /// 查看已开启的宝箱
    /// </summary>
    /// <param name="time">正在解锁宝箱的时间</param>
    /// <returns></returns>
    public bool IsCanPushTeasureOpen(ref float time)
    {
        // This call may overwrite time with the unlocking chest's remaining seconds.
        if (IsCanPushTeasureUnlock(ref time))//优先解锁宝箱
        {
            return false;
        }
        bool CanPushTeasureOpen = false;
        for (int i = 0; i < mTreasureChestsDatas.Count; i++)
        {
            if (mTreasureChestsDatas[i].state == TreasureChestsState.open)
            {
                CanPushTeasureOpen = true;
                break;
            }
        }
        return CanPushTeasureOpen;
    }

    /// <summary>
    /// 查看未解锁的宝箱
    /// </summary>
    /// <param name="time">正在解锁宝箱的时间</param>
    /// <returns></returns>
    public bool IsCanPushTeasureWaitUnlock(ref float time)
    {
        // True only when chests exist but none is unlocking or in the open state.
        if (IsCanPushTeasureUnlock(ref time) || IsCanPushTeasureOpen(ref time))//优先解锁宝箱
        {
            return false;
        }
        return mTreasureChestsDatas.Count > 0;
    }
}
