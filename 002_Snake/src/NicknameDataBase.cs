/*
 * Holds the nickname word table and indexes it by id in Init. Init returns itself so the registry
 * can keep it by configType, and Get serves the resulting dictionary once Init has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 昵称随机词库配置
/// </summary>
public class NicknameDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public NicknameEntry[] dataTable;

    public ConfigContainerGeneral<NicknameEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as NicknameEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<NicknameEntry>();

        // When two rows share an id, only the later one survives.
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, NicknameEntry> Get()
    {
        return config.Get();
    }
}
