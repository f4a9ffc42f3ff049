/*
 * Config row that maps a text key to an array of translations, one per language and picked by
 * eLanguageType value. LanguageDataBase indexes its rows by id when Init is called and returns
 * them through Get.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LanguageTextEntry : ConfigBase
{
    public string key;
    /// <summary>
    /// Each row needs an element at the current language's index, or the lookup in GetString goes
    /// out of range.
    /// </summary>
    public string[] text;
}



public class LanguageDataBase : ScriptableObjectBase
{
    public LanguageTextEntry[] dataTable;
    public ConfigContainerGeneral<LanguageTextEntry> config;
    public override ConfigBase[] dataTableBase
    {
        get { return dataTable; }
        set { dataTable = value as LanguageTextEntry[]; }//不转格式
    }

    public override ScriptableObjectBase Init()
    {
        config = new ConfigContainerGeneral<LanguageTextEntry>();
        for (int i = 0; i < dataTable.Length; i++)
        {
            config.Add(dataTable[i].id, dataTable[i]);
        }
        return this;
    }

    public Dictionary<int, LanguageTextEntry> Get()
    {
        return config.Get();
    }
}
