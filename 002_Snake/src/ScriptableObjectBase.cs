using UnityEngine;

/// <summary>
/// 配置表基类：ConfigContainer按configType存放，Init()建立id索引
/// </summary>
public abstract class ScriptableObjectBase : ScriptableObject
{
    /// <summary>
    /// 表类型，ConfigContainer的索引
    /// </summary>
    public eConfigType configType;

    /// <summary>
    /// 数据块（子类的dataTable）
    /// </summary>
    public abstract ConfigBase[] dataTableBase { get; set; }

    public abstract ScriptableObjectBase Init();
}
