/*
 * Holds revive tip rows and, once Init runs, indexes them by id for Get.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 复活提示配置
/// </summary>
public class ReviveTipsDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public ReviveTip[] dataTable;

    public ConfigContainerGeneral<ReviveTip> config;

    /// <summary>
    /// The setter keeps the value only when it is really a ReviveTip[]; any other array type leaves
    /// dataTable null.
    /// </summary>
    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as ReviveTip[];
        }
    }

    /// <summary>
    /// Rebuilds the index from scratch on each call; Get reads config, so Init has to come first.
    /// </summary>
    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<ReviveTip>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, ReviveTip> Get()
    {
        return config.Get();
    }
}
