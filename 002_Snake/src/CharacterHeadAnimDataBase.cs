/*
 * Holds the head animation table and indexes it by entry id when Init runs. Init returns itself
 * for registration in ConfigContainer; Get reads the container that Init created, so it only works
 * after Init.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色头部动画配置
/// </summary>
public class CharacterHeadAnimDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public CharacterHeadAnimDataEntry[] dataTable;

    public ConfigContainerGeneral<CharacterHeadAnimDataEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as CharacterHeadAnimDataEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<CharacterHeadAnimDataEntry>();

        // A repeated id overwrites the earlier row in the container, so the last row with that id
        // is the one Get returns.
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, CharacterHeadAnimDataEntry> Get()
    {
        return config.Get();
    }
}
