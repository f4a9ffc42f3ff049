/*
 * A serialized config row for one chest level: experience to advance, the items it can grant and
 * those it newly unlocks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// TreasureLevelDataBase的单条数据：一个宝箱等级，id为等级
/// </summary>
[System.Serializable]
public class TreasureLevelEntry : ConfigBase
{
    public int level;                                   //宝箱等级
    public int upExp;                                   //升到下一级的经验
    public List<int> mGetItems;                         //可获得的道具id
    /// <summary>
    /// For example, items [5, 7] with nums [10, 1] pair item 5 with 10 and item 7 with 1.
    /// </summary>
    public List<int> mGetItemNums;                      //可获得的道具数量，与mGetItems一一对应
    public List<int> mNewItems;                         //本级新解锁的道具id
}
