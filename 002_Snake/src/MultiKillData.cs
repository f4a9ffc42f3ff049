/*
 * Per-id record pairing a sound effect id with display text.
 */
using UnityEngine;
using System;

/// <summary>
/// MultiKillDataBase的单条数据
/// </summary>
[System.Serializable]
public class MultiKillData : ConfigBase
{
    public string sfxId;
    public string text;
}
