/*
 * Stores the guide handle table and, in Init, rebuilds an id-keyed container of its entries. Init
 * returns itself so the registry can file it by configType; Get returns that container's
 * dictionary and depends on Init having run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 新手引导协议解析对于动画播放的配置
/// </summary>
public class NewplayerGuideHandleDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public NewplayerGuideHandleEntry[] dataTable;

    public ConfigContainerGeneral<NewplayerGuideHandleEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            // A mismatched array type makes the as-cast return null, so Init then throws.
            dataTable = value as NewplayerGuideHandleEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<NewplayerGuideHandleEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, NewplayerGuideHandleEntry> Get()
    {
        return config.Get();
    }
}
