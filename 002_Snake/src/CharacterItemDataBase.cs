/*
 * Keeps the character item rows and, in Init, builds an id-keyed dictionary over them.
 * ConfigContainer.GetCharacterItemEntry casts the registered table to this type and reads that
 * dictionary through Get.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色配置列表
/// </summary>
public class CharacterItemDataBase : ScriptableObjectBase
{
    /// <summary>
    /// 角色数据块
    /// </summary>
	public CharacterItemEntry[] dataTable;

    public ConfigContainerGeneral<CharacterItemEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get
        {
            return dataTable;
        }
        set
        {
            dataTable = value as CharacterItemEntry[];
        }
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<CharacterItemEntry>();

        // A null dataTable throws here, and duplicate ids keep only the last row.
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);

        }
        return this;
    }

    public Dictionary<int, CharacterItemEntry> Get()
    {
        return config.Get();
    }
}
