/*
 * Keeps the default head path table and maps its rows by id when Init runs. Init returns itself so
 * ConfigContainer can register it; Get exposes the dictionary afterwards and needs Init to have
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 默认角色头像所在的路径表
/// 主要目的是为了给表情和聊天界面的头像出来做一个统一的控制
/// </summary>
public class DefaultHeadAddressDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
	public DefaultIconEntry[] dataTable;

    public ConfigContainerGeneral<DefaultIconEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as DefaultIconEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<DefaultIconEntry>();

        // If dataTable is null this throws; duplicate ids keep only the final row.
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, DefaultIconEntry> Get()
    {
        return config.Get();
    }
}
