/*
 * Declares the supported display languages and a serializable config row that pairs one language
 * with a Unity Font. FontDataBase holds an array of these rows. Once Init is called, it indexes
 * them by id into a ConfigContainerGeneral, so Get can return them as an id-keyed dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public enum eLanguageType
{
    ChineseSimplified,                // Simplified Chinese
    ChineseTraditional,            // Traditional Chinese
    English,                    // English
    Japanese,                    // Japanese
    Korean,                     // Korean
    CHN_English,                // Simplified Chinese + English
    Indonesian,                    // Indonesian
    Arabic,                        // Arabic (right to left and letters are connected)
    /// <summary>
    /// enumEnd sits after the real languages, so its value, 8, equals the number of languages
    /// declared above it.
    /// </summary>
    enumEnd,
}
[System.Serializable]
public class FontEntry : ConfigBase
{
    public eLanguageType type;
    public Font font;
}

public class FontDataBase : ScriptableObjectBase
{
    public FontEntry[] dataTable;
    public ConfigContainerGeneral<FontEntry> config;

    public override ConfigBase[] dataTableBase
    {
        get { return dataTable; }
        set { dataTable = value as FontEntry[]; }//不转格式
    }
    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<FontEntry>();
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);
        }
        return this;
    }

    public Dictionary<int, FontEntry> Get()
    {
        return config.Get();
    }
}
