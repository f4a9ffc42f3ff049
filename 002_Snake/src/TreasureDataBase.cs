/*
 * Holds the chest rows, one per quality, and once Init runs indexes them by id so Get can return
 * them as a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱配置
/// </summary>
public class TreasureDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public TreasureEntry[] dataTable;

    public ConfigContainerGeneral<TreasureEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            // Only a real TreasureEntry[] is kept; any other array type sets dataTable to null.
            dataTable = value as TreasureEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<TreasureEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, TreasureEntry> Get()
    {
        return config.Get();
    }
}
