/*
 * Holds the chest level rows and, after Init, indexes them by id so Get can return them as a
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱等级配置
/// </summary>
public class TreasureLevelDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public TreasureLevelEntry[] dataTable;

    public ConfigContainerGeneral<TreasureLevelEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as TreasureLevelEntry[];
        }
    }

    /// <summary>
    /// Builds a fresh container on each call from dataTable in array order; Get reads it, so call
    /// Init first.
    /// </summary>
    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<TreasureLevelEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, TreasureLevelEntry> Get()
    {
        return config.Get();
    }
}
