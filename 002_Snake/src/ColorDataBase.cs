/*
 * Holds the color table and turns it into an id-keyed dictionary in Init. Init returns itself so
 * ConfigContainer can file it by configType, and Get is only usable after that.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 颜色配置
/// </summary>
public class ColorDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public ColorEntry[] dataTable;

    public ConfigContainerGeneral<ColorEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as ColorEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<ColorEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            // A later row with the same id replaces an earlier one.
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, ColorEntry> Get()
    {
        return config.Get();
    }
}
