/*
 * Holds the quick subtitle table and rebuilds an id-keyed container from it during Init. Init
 * returns itself so ConfigContainer can register it, and Get only works after Init has created the
 * container.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 快捷字幕配置
/// </summary>
public class QuickSubtitleDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
	public QuickSubtitleDataEntry[] dataTable;

    public ConfigContainerGeneral<QuickSubtitleDataEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as QuickSubtitleDataEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<QuickSubtitleDataEntry>();

        // A null dataTable throws here; repeated ids keep the last row.
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, QuickSubtitleDataEntry> Get()
    {
        return config.Get();
    }
}
