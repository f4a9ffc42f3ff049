/*
 * Rank detail table asset: Init copies its rows into a container keyed by id and Get returns that
 * as a dictionary, so Init must run before Get.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 段位详情配置
/// </summary>
public class RankDetailDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public RankDetailEntry[] dataTable;

    public ConfigContainerGeneral<RankDetailEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            // An array of another entry type becomes null through the as cast.
            dataTable = value as RankDetailEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<RankDetailEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, RankDetailEntry> Get()
    {
        return config.Get();
    }
}
