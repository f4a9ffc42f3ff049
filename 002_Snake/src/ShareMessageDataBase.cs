/*
 * Holds share text rows and, once Init runs, indexes them by id so Get can return them as a
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 分享文案配置
/// </summary>
public class ShareMessageDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public ShareMessageEntry[] dataTable;

    public ConfigContainerGeneral<ShareMessageEntry> config;

    /// <summary>
    /// The setter accepts only a real ShareMessageEntry[]; another array type, even one holding
    /// these rows, sets dataTable to null.
    /// </summary>
    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as ShareMessageEntry[];
        }
    }

    /// <summary>
    /// Makes a new container on each call, so calling Init again keeps nothing from an earlier
    /// index.
    /// </summary>
    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<ShareMessageEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, ShareMessageEntry> Get()
    {
        return config.Get();
    }
}
