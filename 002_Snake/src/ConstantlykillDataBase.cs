/*
 * Holds the consecutive kill table and, in Init, rebuilds an id-keyed container over its rows.
 * Init returns itself for registration by configType, and Get returns the dictionary that Init
 * created.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 连斩配置
/// </summary>
public class ConstantlykillDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public ConstantlykillData[] dataTable;

    public ConfigContainerGeneral<ConstantlykillData> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            // Becomes null if the assigned array is not actually ConstantlykillData[].
            dataTable = value as ConstantlykillData[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<ConstantlykillData>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, ConstantlykillData> Get()
    {
        return config.Get();
    }
}
