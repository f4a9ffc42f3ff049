/*
 * Central registry for configuration tables. Init runs Init on each assigned ScriptableObjectBase
 * and files the result under its configType; the getters then fetch a table by type, or a
 * character item by type and id. It also screens text against a line-separated word list, which is
 * split once from a TextAsset and cached. Instance lazily finds the scene component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigContainer : MonoBehaviour
{
    public Dictionary<eConfigType, ScriptableObjectBase> configData = new Dictionary<eConfigType, ScriptableObjectBase>();

    public TextAsset shieldingWords;
    private static ConfigContainer _instance;

    public static ConfigContainer Instance
    {
        get
        {
            // Searches the scene only while no reference is cached, and stays null if no active
            // ConfigContainer exists.
            if (_instance == null)
                _instance = FindObjectOfType(typeof(ConfigContainer)) as ConfigContainer;
            return _instance;
        }
    }

    public ScriptableObjectBase[] scriptableObjectConfig;
    string[] shieldingWordsArray;

    public void Init()
    {
        for (int i = 0; i < scriptableObjectConfig.Length; i++)
        {
            //常规数据表解析，策划构造
            ScriptableObjectBase soBase = scriptableObjectConfig[i].Init();
            // Dictionary.Add throws on a configType that is already present. Two tables reporting
            // one type therefore fail, and so does a second Init call, because configData is never
            // cleared.
            configData.Add(soBase.configType, soBase);
        }
    }

    /// <summary>
    /// 获取Scriptable配置
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="type"></param>
    /// <returns></returns>
    public T GetScriptableObject<T>(eConfigType type) where T : ScriptableObjectBase
    {
        ScriptableObjectBase _soBase = null;
        if (!configData.TryGetValue(type, out _soBase))
        {
            // A miss is logged, yet null is still cast and returned, so callers must check the
            // result.
            TraceUtil.LogError(SystemModel.Config, "GetConfig null !! type = " + type);
        }
        return (T)_soBase;
    }

    /// <summary>
    /// 获取角色，角色换肤，角色头像框，角色饰品，剑柄,剑特效“（四大皮肤）的配置数据
    /// int是ID，json的唯一主键
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public CharacterItemEntry GetCharacterItemEntry(int id, eConfigType type)
    {
        CharacterItemEntry _valueItem = null;

        ScriptableObjectBase _soBase = null;
        //拿到type对应的基本配置表（角色，角色皮肤，角色饰品，角色头像框，角色剑柄,剑特效等）
        if (!configData.TryGetValue(type, out _soBase))
        {
            return null;
        }

        // Throws InvalidCastException if the table stored under this type is not a
        // CharacterItemDataBase.
        CharacterItemDataBase _characterItemDataBase = (CharacterItemDataBase)_soBase;

        if (!_characterItemDataBase.Get().TryGetValue(id, out _valueItem))
        {
            return null;
        }

        return _valueItem;
    }

    public eCheckStringState CheckKeywordAllow(string strText)
    {
        //检测关键字
        if (string.IsNullOrEmpty(strText))
        {
            return eCheckStringState.empty;
        }

        string[] sArray1 = new string[] { "\r\n" };

        if (shieldingWordsArray == null)
        {
            // Splits on CRLF only and drops empty lines. The array is cached, so later changes to
            // the asset's text are not picked up.
            shieldingWordsArray = shieldingWords.text.Split(sArray1, StringSplitOptions.RemoveEmptyEntries);
        }
        for (int i = 0; i < shieldingWordsArray.Length; i++)
        {
            // Ordinal, case-sensitive substring test: a listed word appearing anywhere in the text
            // makes the whole text illegal.
            if (strText.Contains(shieldingWordsArray[i]))
            {
                return eCheckStringState.illegality;
            }
        }
        return eCheckStringState.ok;
    }
}
