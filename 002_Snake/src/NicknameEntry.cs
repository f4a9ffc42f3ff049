using UnityEngine;
using System;

/// <summary>
/// NicknameDataBase的单条数据
/// </summary>
[System.Serializable]
public class NicknameEntry : ConfigBase
{
    /// <summary>
    /// 第一段词
    /// </summary>
    public string lastName;
    /// <summary>
    /// 第二段词
    /// </summary>
    public string firstName;
    /// <summary>
    /// 公共属性
    /// </summary>
    public bool matchName;
}
