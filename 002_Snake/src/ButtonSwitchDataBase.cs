/*
 * Stores the button switch table as a serialized array and, in Init, rebuilds an id-keyed
 * container from it. Init returns itself so ConfigContainer can register it, and Get serves
 * lookups afterwards, so Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 按钮文案控制配置
/// </summary>
public class ButtonSwitchDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public ButtonSwitchDataEntry[] dataTable;

    public ConfigContainerGeneral<ButtonSwitchDataEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            // The as-cast yields null when the array's runtime type is not
            // ButtonSwitchDataEntry[], which leaves dataTable null and makes Init throw.
            dataTable = value as ButtonSwitchDataEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<ButtonSwitchDataEntry>();

        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, ButtonSwitchDataEntry> Get()
    {
        return config.Get();
    }
}
