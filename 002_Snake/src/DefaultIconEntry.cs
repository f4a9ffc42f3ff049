/*
 * Per-id record holding one resource path string.
 */
using UnityEngine;
using System;

/// <summary>
/// 角色头像框所在路径Resource
/// </summary>
[System.Serializable]
public class DefaultIconEntry : ConfigBase
{
    public string res;
}
