using UnityEngine;
using System;

/// <summary>
/// 按钮文案控制配置
/// </summary>
[System.Serializable]
public class ButtonSwitchDataEntry : ConfigBase
{
    /// <summary>
    /// 是否开启
    /// </summary>
    public bool isOpen;
}
