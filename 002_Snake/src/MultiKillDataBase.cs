/*
 * Holds the multi-kill table and indexes its rows by id in Init. Init returns itself so
 * ConfigContainer can store it under configType, and Get works on the container created there.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 连杀配置
/// </summary>
public class MultiKillDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public MultiKillData[] dataTable;

    public ConfigContainerGeneral<MultiKillData> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as MultiKillData[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<MultiKillData>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            // Rows sharing an id overwrite each other, so the last one is kept.
            config.Add(dataTable[i].id, dataTable[i]);
        }
        return this;
    }

    public Dictionary<int, MultiKillData> Get()
    {
        return config.Get();
    }
}
