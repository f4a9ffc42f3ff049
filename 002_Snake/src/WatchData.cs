/*
 * Keeps the spectate recommendation list from the latest ReceiveWatchCommendData message and
 * raises UpdateWatchUI when it arrives. GetSortCommendList sorts that stored list in place by a
 * weighted score, highest first, and returns the same list.
 */
using System;
using System.Collections.Generic;
using Snake.WatchSystem;
using UnityEngine;

public class WatchData : GameDataBase
{
	public List<CommendItem> commendItems = new List<CommendItem>();

	public WatchData(){ }

	public override void Init()
	{
		
	}

	public override void RegisterEvents()
	{
		EventManager.Instance.RegisteEvent(EventType.ReceiveWatchCommendData, OnReceiveWatchCommendData);
	}

	public override void RemoveEvents()
	{
		EventManager.Instance.RemoveEventHandel(EventType.ReceiveWatchCommendData, OnReceiveWatchCommendData);
	}

	public override void Clear()
	{
	}

	private void OnReceiveWatchCommendData(object message)
	{
		WatchCommend_STC temp = (WatchCommend_STC)message;
		// The message's list replaces the old one rather than being merged with it.
		commendItems = temp.watchItems;
		EventManager.Instance.TriggerEvent(EventType.UpdateWatchUI, null);
	}
    /*
    这是一个对观战推荐列表进行排序的方法
    */
    public List<CommendItem> GetSortCommendList()
    {
        commendItems.Sort((CommendItem c1, CommendItem c2) =>
        {
            //赛季排名*100+排名*10+星星数量+性别
            int num1 = c1.rank * 100 + c1.rankNumber * 10 + c1.star + Mathf.Abs(GlobalData.playerData.mSex - c1.sex);
            // E.g. rank 2, rankNumber 3, star 4 and a sex differing from the player's by 1 scores
            // 200+30+4+1 = 235; comparing num2 to num1 puts higher scores first.
            int num2 = c2.rank * 100 + c2.rankNumber * 10 + c2.star + Mathf.Abs(GlobalData.playerData.mSex - c2.sex);
            int value = num2.CompareTo(num1);//降序排序
            if (value != 0)
                return value;
            return 0;
        });
        return commendItems;
    }
}
