/*
 * Caches leaderboard rows, the player's own row and the last server timestamp for each board. All
 * three are keyed by RankServerTemple.ToString(). RequestData asks the game data service for a
 * range and passes the stored timestamp, or 0 if there is none. The RankListEventServer reply
 * reaches GetRank, which replaces that board's list and self row. LoadingFinish clears all three
 * caches. LeaveBattle also drives a leave-battle tip that is shown once, either at once or on a
 * later TryOpenLeaveBattleTips call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankData : GameDataBase
{
    public Dictionary<string, List<Snake.GameData.RangListInfo>> totleData = new Dictionary<string, List<Snake.GameData.RangListInfo>>();

    public Dictionary<string, Snake.GameData.RangListInfo> totleSelfData = new Dictionary<string, Snake.GameData.RangListInfo>();

    /// <summary>
    /// Last timeStamp received per board key; it is sent back with the next request for that board.
    /// </summary>
    public Dictionary<string, uint> totleTimeStamp = new Dictionary<string, uint>();

    private bool needShowLeaveBattleTips;
    public bool isNormalGmaeOver;

    public RankData() { }

	public override void Init()
	{

	}

	public override void RegisterEvents()
	{
        EventManager.Instance.RegisteEvent(EventType.LoadingFinish, ClearAllData);
        EventManager.Instance.RegisteEvent(EventType.RankListEventServer, GetRank);
        EventManager.Instance.RegisteEvent(EventType.LeaveBattle, LeaveBattle);
    }

	public override void RemoveEvents()
	{
        EventManager.Instance.RemoveEventHandel(EventType.LoadingFinish, ClearAllData);
        EventManager.Instance.RemoveEventHandel(EventType.RankListEventServer, GetRank);
        EventManager.Instance.RemoveEventHandel(EventType.LeaveBattle, LeaveBattle);
    }

    public List<Snake.GameData.RangListInfo> GetRankListInfo(RankServerTemple temple)
    {
        List<Snake.GameData.RangListInfo> rangListInfo = null;
        // Returns null when the board was never received or has been removed.
        totleData.TryGetValue(temple.ToString(), out rangListInfo);

        return rangListInfo;
    }

    public Snake.GameData.RangListInfo GetSelfRankInfo(RankServerTemple temple)
    {
        Snake.GameData.RangListInfo rangListInfo;
        // For a key with no stored row this returns the default value of RangListInfo.
        totleSelfData.TryGetValue(temple.ToString(), out rangListInfo);

        return rangListInfo;
    }
    //当列表特别长时删除，节省加载图片的内存
    public void DestroyRankListInfo(RankServerTemple temple)
    {
        // Only the cached list is dropped; the self row and timestamp stay, so the next
        // RequestData still sends the stored timestamp.
        if (totleData.ContainsKey(temple.ToString()))
        {
            totleData.Remove(temple.ToString());
        }
    }

    public void DestroySelfRankInfo(RankServerTemple temple)
    {
        if (totleSelfData.ContainsKey(temple.ToString()))
        {
            totleSelfData.Remove(temple.ToString());
        }
    }
    public void ClearAllData(object mess)
    {
        totleTimeStamp.Clear();
        totleData.Clear();
        totleSelfData.Clear();
    }

    /// <summary>
    /// Gives the same text as RankServerTemple.ToString for the same pair: both enum names joined
    /// with no separator.
    /// </summary>
    public string GetDataKey(eRankType rankType, eRankScoreType rankScoreType)
    {
        return rankType.ToString() + rankScoreType.ToString();
    }

    public void GetRank(System.Object mess)
    {
        Snake.GameData.RankList_STC data = mess as Snake.GameData.RankList_STC;

        // A reply with no list is ignored entirely, leaving the timestamp and cached data
        // unchanged.
        if (data == null || data.rankLists == null)
            return;

        RankServerTemple temple;
        temple = new RankServerTemple();
        temple.rankType = (eRankType)data.rankType;
        temple.rankScoreType = (eRankScoreType)data.dataType;

        string key = temple.ToString();

        SetTimeStamp(key, data.timeStamp);

        List<Snake.GameData.RangListInfo> newList;
        if (!totleData.TryGetValue(key, out newList))
        {
            newList = new List<Snake.GameData.RangListInfo>();
            totleData.Add(key,newList);
        }

        // The reply's rankLists replaces whatever was stored, so pages received earlier for this
        // board are not merged.
        totleData[key] = data.rankLists;
        totleSelfData[key] = data.myRank;

        // The event carries the length of the new list.
        EventManager.Instance.TriggerEvent(EventType.UpdateRankListEvent,totleData[key].Count);
    }

    public void ClearDynamicIcon()
    {
        foreach (KeyValuePair<string, List<Snake.GameData.RangListInfo>> item in totleData)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                // Only rows with a non-zero avatarType have their avatarUrl released from
                // DynamicIconMgr; the cached lists themselves are kept.
                if (item.Value[i].avatarType != 0)
                {
                    DynamicIconMgr.Instance.RemoveImage(item.Value[i].avatarUrl);
                }
            }
        }
    }

    uint GetTimeStamp(RankServerTemple temple)
    {
        uint timeStamp = 0;
        totleTimeStamp.TryGetValue(temple.ToString(),out timeStamp);
        return timeStamp;
    }

    void SetTimeStamp(string key,uint time)
    {
        if (!totleTimeStamp.ContainsKey(key))
        {
            totleTimeStamp.Add(key, time);
        }

        totleTimeStamp[key] = time;
    }

    public void RequestData(int startindex, int endindex, RankServerTemple temple)
	{
		GameDaraService gameDataService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
		gameDataService.OnRequestRankList(temple, startindex, endindex, GetTimeStamp(temple));
	}

    private void LeaveBattle(object mess)
    {
        // The flag stays set until a tip actually opens, so a later TryOpenLeaveBattleTips call
        // can still show it.
        needShowLeaveBattleTips = true;

        TryOpenLeaveBattleTips();

        GameDaraService gameDataService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
        gameDataService.OnRequestLeaveBattleConfirm();
	}

    public void TryOpenLeaveBattleTips()
    {
        FrontUI frontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        // Shown only when the game did not end normally, a leave is pending, and FrontUI is both
        // active and focused; opening clears the flag so the tip appears once per leave.
        if (!isNormalGmaeOver && needShowLeaveBattleTips && frontUI.IsActice && frontUI.IsFocus)
        {
            string title = LanguageTextManager.GetString("IDS_WARNING_QUITGAME_TITLE2");
            string txt = LanguageTextManager.GetString("IDS_WARNING_QUITGAME_LAUNCHING");
            string btnTxt = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");

            MyWndManager.Instance.Open(MyWndID.commonOneTip, txt, btnTxt, title);
            needShowLeaveBattleTips = false;
        }
    }
}

/// <summary>
/// Board identity whose ToString is the key for every RankData cache: the rank type name followed
/// by the score type name.
/// </summary>
public struct RankServerTemple
{
    public eRankType rankType;

    public eRankScoreType rankScoreType;

    public override string ToString()
    {
        return rankType.ToString() + rankScoreType.ToString();
    }
}
