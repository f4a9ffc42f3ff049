/*
 * A serialized config row for one chest quality: its name key, reward shard count, unlock wait,
 * model and opening sound.
 */
using UnityEngine;
using System;

/// <summary>
/// TreasureDataBase的单条数据：一种品质的宝箱，id为品质
/// </summary>
[System.Serializable]
public class TreasureEntry : ConfigBase
{
    public string name;                                 //宝箱名称key
    public int getDebris;                               //开启获得的碎片数
    /// <summary>
    /// For example, 180 means three hours.
    /// </summary>
    public int unlockTime;                              //解锁时间，单位分钟
    public GameObject mIconPrefab;                      //宝箱模型
    public string sound;                                //开启音效
}
