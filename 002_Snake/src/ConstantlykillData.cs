/*
 * Per-id record pairing a sound effect id with display text.
 */
using UnityEngine;
using System;

/// <summary>
/// ConstantlykillDataBase的单条数据
/// </summary>
[System.Serializable]
public class ConstantlykillData : ConfigBase
{
    public string sfxId;
    public string text;
}
