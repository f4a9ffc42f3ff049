/*
 * Keeps the guide protocol table and maps each row by its id during Init. Init returns itself for
 * ConfigContainer to register, and Get reads the dictionary built there, so calling Get before
 * Init fails.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// json数据表解析，策划构造
/// </summary>
public class NewplayerGuideProtocalsDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 数据块
    /// </summary>
    public NewplayerGuideProtocalsEntry[] dataTable;

    public ConfigContainerGeneral<NewplayerGuideProtocalsEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as NewplayerGuideProtocalsEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<NewplayerGuideProtocalsEntry>();

        // Duplicate ids collapse to the last row, and a null dataTable throws.
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, NewplayerGuideProtocalsEntry> Get()
    {
        return config.Get();
    }
}
