/*
 * Per-id record with an integer delay and arrays of titles and of messages.
 */
using UnityEngine;
using System;

/// <summary>
/// LocalNotification 配置
/// </summary>
[System.Serializable]
public class PushDataEntry : ConfigBase
{
    public int delay;
    public string[] titles;
    public string[] msgs;
}
