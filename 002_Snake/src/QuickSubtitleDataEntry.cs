/*
 * Per-id record holding one quick subtitle string.
 */
using UnityEngine;
using System;

/// <summary>
/// 快捷字幕配置的单条数据
/// </summary>
[System.Serializable]
public class QuickSubtitleDataEntry : ConfigBase
{
    public string quickSubtitle;
}
