/*
 * Keeps the server's activity data for the client. The first received batch becomes the stored
 * message, and later batches are appended to its activities; the whole list is then re-sorted and
 * listeners are told through TipCircle and ReceiveActivityDataFinish. Update events find entries
 * through GetActivityData and GetSubActivity and patch them in place, and a paramList change
 * re-sorts sub-activities and notifies the UI. The query methods read the same stored message, and
 * Clear drops it so the next receive starts over.
 */
using System;
using UnityEngine;
using Snake.Activity;

public class ActivityServerDataBase : GameDataBase {

    // 原始数据存储器
    private AddSomeActivity_STC m_activityData = null;
	public ActivityServerDataBase(){
	}

    public override void Init()
    {
    }

    #region 请求数据
    public override void RegisterEvents() {
        EventManager.Instance.RegisteEvent(EventType.ReceiveActivityData, OnReceiveActivityData);
        EventManager.Instance.RegisteEvent(EventType.UpdateActivityData, OnUpdateActivityData);
        EventManager.Instance.RegisteEvent(EventType.UpdateSubActivityData, OnUpdateSubActivityData);
    }

    public override void RemoveEvents() {
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveActivityData, OnReceiveActivityData);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateActivityData, OnUpdateActivityData);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateSubActivityData, OnUpdateSubActivityData);
    }

    private void OnReceiveActivityData(object obj) {
        AddSomeActivity_STC data = (AddSomeActivity_STC)obj;
        // The first message is stored as it is, so its activities list becomes the shared store.
        // Later messages are only appended, with no check for an activityId already present.
        if (m_activityData == null)
        {
            m_activityData = data;
        }
        else {
            for (int i = 0; i < data.activities.Count; i ++)
            {
                m_activityData.activities.Add(data.activities[i]);
            }
        }
        // Runs after every merge so that appended activities take their place by order.
        SortData();
        //提示活动界面有奖励可领
        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);
        EventManager.Instance.TriggerEvent(EventType.ReceiveActivityDataFinish, null);
    }

    //对数据排列顺序
    private void SortData()
    {
        //活动类排序
        SortActivity();
        //子活动排序
        SortSubActivity();
    }

    //活动排序逻辑
    private void SortActivity()
    {
        if (m_activityData == null || m_activityData.activities == null)
        {
            return;
        }
        m_activityData.activities.Sort(CompareActivity);
    }

    //子活动排序逻辑
    private void SortSubActivity()
    {
        if (m_activityData == null || m_activityData.activities == null)
        {
            return;
        }
        for (int i = 0; i < m_activityData.activities.Count;  i ++)
        {
            // Each activity's subActivities list is sorted in place, so every activity needs a
            // non-null list.
            m_activityData.activities[i].subActivities.Sort(CompareSubActivity);
        }
    }

    //活动order排序逻辑
    private int CompareActivity(ActivityData d1, ActivityData d2) {
        return d1.order.CompareTo(d2.order);
    }

    // Sort 类型：前有奖励未领取，中未完成，后已完成
    private int CompareSubActivity(SubActivity s1, SubActivity s2) {
        // Each entry gets a sort key by band: 10000 when paramList[1] has reached paramList[0] and
        // paramList[2] is 0, 20000 when it has not been reached, and 30000 when paramList[2] is
        // set; order is added to the band. For example, order 5 with {3,3,0} gives 10005, which
        // sorts before order 2 with {3,1,0} at 20002. The bands stay apart only while order is
        // below 10000.
        uint sort1 = 0;
        uint sort2 = 0;
        if (s1.paramList[2] > 0)
        {
            sort1 = 30000 + s1.order;
        }
        else if (s1.paramList[1] >= s1.paramList[0])
        {
            sort1 = 10000 + s1.order;
        }
        else {
            sort1 = 20000 + s1.order;
        }

        if (s2.paramList[2] > 0)
        {
            sort2 = 30000 + s2.order;
        }
        else if (s2.paramList[1] >= s2.paramList[0])
        {
            sort2 = 10000 + s2.order;
        }
        else
        {
            sort2 = 20000 + s2.order;
        }

        return sort1.CompareTo(sort2);
    }

    //更新活动数据(开始，结束)
    private void OnUpdateActivityData(object obj)
    {
        // Only state and tab are copied, and an unknown activityId is ignored. No sort or event
        // follows.
        UpdateActivity_STC data = (UpdateActivity_STC)obj;
        ActivityData activityData = GetActivityData(data.activityId);
        if (activityData != null) 
        {
            activityData.state = data.state;
            activityData.tab = data.tab;
        }
    }

    //更新子活动数据(进度，是否已领取)
    private void OnUpdateSubActivityData(object obj) {
        UpdateSubActivity_STC data = (UpdateSubActivity_STC)obj;
        SubActivity activity =  GetSubActivity(data.activityId, data.subActivityId);
        // The new paramList replaces the old reference whole. The sort that follows then moves a
        // claimed entry into the last band.
        activity.paramList = data.paramList;
        //排序
        SortSubActivity();
        EventManager.Instance.TriggerEvent(EventType.UpdateSubActivityUI, data);
        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);
    }
    #endregion
    
    #region 获取活动
    //根绝活动ID获取活动数据
    private ActivityData GetActivityData(uint activityId)
    {
        // Linear scan that returns the first activity with a matching id.
        if (m_activityData != null)
        {
            for (int i = 0; i < m_activityData.activities.Count; i ++)
            {
                if (m_activityData.activities[i].activityId == activityId)
                {
                    return m_activityData.activities[i];
                }
            }
        }
        return null;
    }

    private SubActivity GetSubActivity(uint activityId, uint subActivityId) {
        ActivityData activityData = GetActivityData(activityId);
        if (activityData != null)
        {
            for (int i = 0; i < activityData.subActivities.Count; i++)
            {
                if (activityData.subActivities[i].subActivityId == subActivityId)
                {
                    return activityData.subActivities[i];
                }
            }
            return null;
        }
        else {
            return null;
        }
    }
    #endregion

    #region 接口
    //act:获得原始活动数据
    public AddSomeActivity_STC GetServerData()
    {
        return m_activityData;
    }

    /// <summary>
    /// Dropping the stored message makes the next ReceiveActivityData store its message as the new
    /// base.
    /// </summary>
    public override void Clear()
    {
        m_activityData = null;
    }

    //是否有活动
    public bool IsAnyActivityValid()
    {
        if (m_activityData == null)
        {
            return false;
        }
        for (int i = 0; i < m_activityData.activities.Count; i++)
        {
            // Returns true at the first activity in the Comming or Open state, and false when
            // nothing is stored.
            ActividyState actState = (ActividyState)m_activityData.activities[i].state;
            if (actState == ActividyState.Comming || actState == ActividyState.Open)
                return true;
        }
        return false;
    }

    //act:是否有子活动奖励可领取
    public bool IsAnySubActivityInAwardState()
    {
        if (m_activityData == null)
        {
            return false;
        }
        for (int i = 0; i < m_activityData.activities.Count; i++)
        {
            for (int j = 0; j < m_activityData.activities[i].subActivities.Count; j++)
            {
                SubActivity act = m_activityData.activities[i].subActivities[j];
                // A sub-activity is claimable when progress has reached the target and the flag is
                // 0. For example, {5,6,0} qualifies, while {5,6,1} and {5,4,0} do not; this is the
                // same test as the first band in CompareSubActivity.
                bool isReceive = act.paramList[2] == 0 ? false : true;
                if (act.paramList[1] >= act.paramList[0] && !isReceive)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //act:某个活动是否有子活动奖励可领取
    public bool IsThisActivityContainAward(uint activityId)
    {
        // Applies the same claimable test to one activity, and returns false for an unknown id.
        ActivityData curActivity = GetActivityData(activityId);
        if (curActivity != null)
        {
            for (int j = 0; j < curActivity.subActivities.Count; j++)
            {
                SubActivity act = curActivity.subActivities[j];
                bool isReceive = act.paramList[2] == 0 ? false : true;
                if (act.paramList[1] >= act.paramList[0] && !isReceive)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
}
