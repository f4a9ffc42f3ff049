/*
 * Static lookup for localized strings and per-language fonts, plus a registry of UI objects to
 * refresh when the language changes. Init builds key-to-translations and language-to-font tables
 * from config and subscribes UpdateLanguegeType to the language-change event. Until Init succeeds,
 * GetString returns placeholders. Setting LanguageType also updates the index used to pick a
 * translation from each row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LanguageTextManager
{
    static bool _loaded = false;
    static Dictionary<string, string[]> _textTable;
    static Dictionary<eLanguageType, Font> _fontTable;
    
    //向管理者注册
    static Dictionary<GameObject, TextExpand> _textExpandTable = new Dictionary<GameObject, TextExpand>();

    static eLanguageType languageType = eLanguageType.ChineseSimplified;
    public static eLanguageType LanguageType
    {
        get { return languageType; }
        set { 
            languageType = value;
            languageTypeIndex = (int)languageType;
        }
    }

    /// <summary>
    /// Starts at 0, which matches the default ChineseSimplified; the LanguageType setter keeps the
    /// two in step.
    /// </summary>
    static int languageTypeIndex ;
    
	public static void Init()
    {// 初始化文本和字体

        EventManager.Instance.RegisteEvent(EventType.UpdateLanguegeType, UpdateLanguegeType);
        Dictionary<int, LanguageTextEntry> datatable = ConfigContainer.Instance.GetScriptableObject<LanguageDataBase>(eConfigType.language).Get();
        Dictionary<int, FontEntry> fonttable = ConfigContainer.Instance.GetScriptableObject<FontDataBase>(eConfigType.font).Get();

        try
        {
            // ToDictionary throws on a repeated text key or font language, which lands in the
            // catch with _loaded still false.
            _textTable = datatable.ToDictionary(k => k.Value.key , k => k.Value.text);
            _fontTable = fonttable.ToDictionary(k => k.Value.type, k => k.Value.font);
            _loaded = true;
        }
        catch
        {
            Debug.LogError("IDS读表异常");
            // Groups rows by key and reports each key seen more than once, to point at the rows
            // that broke the table.
            var keyResult = from x in datatable
                            group x by x.Value.key into g
                            where g.Count() > 1
                            select g;
            foreach (var item in keyResult)
            {
                Debug.LogError("IDS存在重复键：" + item.Key);
            }
        }
    }
    
	/// <summary>
	/// A null, empty or unknown key, or an unloaded table, yields the key followed by ",null
	/// string". A stored backslash followed by n is turned into a real line break.
	/// </summary>
	public static string GetString(string key)
    {
        var text = key + ",null string";
        if (!string.IsNullOrEmpty(key) && _loaded && _textTable.ContainsKey(key)) {
            text = _textTable[key][languageTypeIndex];
        } 
		return text.Replace ("\\n", "\n");
	}

    /// <summary>
    /// Throws KeyNotFoundException for a language with no font row, and fails before Init has built
    /// the table.
    /// </summary>
    public static Font GetFont(eLanguageType type)
    {
        return _fontTable[type];
    }
    /// <summary>
    /// 判断是否有key值 防止错误更新
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool containsKey(string key)
    {
        if (!string.IsNullOrEmpty(key) && _loaded && _textTable.ContainsKey(key))
        {
            return true;
        }
        return false ;
    }

    /// <summary>
    /// 向管理者注册UI中含有iDS的物体
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="textExpand"></param>
    public static void AddTextExpand(GameObject obj, TextExpand textExpand)
    {
        // Registering the same GameObject twice logs an error and keeps only the newest
        // TextExpand.
        if (!_textExpandTable.ContainsKey(obj))
        {
            _textExpandTable.Add(obj, textExpand);
        }
        else
        {
            TraceUtil.LogError(SystemModel.UI, "there is same key of TextExpand in Table");
            _textExpandTable[obj] = textExpand;
        }
    }
    /// <summary>
    /// 在管理者中移除UI中含有iDS的物体
    /// </summary>
    /// <param name="obj"></param>
    public static void RemoveTextExpand(GameObject obj)
    {
        TextExpand textExpand;

        if (_textExpandTable.TryGetValue(obj, out textExpand))
        {
            _textExpandTable.Remove(obj);
        }
        else
        {
            TraceUtil.LogError(SystemModel.UI, "can not remove TextExpang,there is no TextExpand in Table");
        }
    
    }
    /// <summary>
    /// 根据管理者中UI含有iDS的物体和当前语言类型更新iDS
    /// </summary>
    /// <param name="mess"></param>
    public static void UpdateLanguegeType(object mess)
    {
        // Every registered entry is reset, but only objects active in the hierarchy are given the
        // current language's text and font. The language comes from languageType, not from mess.
        foreach (KeyValuePair<GameObject,TextExpand> kp in _textExpandTable)
        {
            kp.Value.Reset();
            if(kp.Key.activeInHierarchy)
            {
                kp.Value.SetTextFont(languageType);
            }

            
        }
    }
    
}
