/*
 * Keeps the local notification table and, in Init, builds a dictionary of its rows keyed by id.
 * Init returns itself for registration, and Get reads what Init created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LocalNotification 配置
/// </summary>
public class PushDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public PushDataEntry[] dataTable;

    public ConfigContainerGeneral<PushDataEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            // The as-cast gives null for an array of another runtime type, and Init then throws.
            dataTable = value as PushDataEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<PushDataEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, PushDataEntry> Get()
    {
        return config.Get();
    }
}
