/*
 * A serialized config row naming one text key shown as a revive screen tip.
 */
using UnityEngine;
using System;

/// <summary>
/// ReviveTipsDataBase的单条数据：复活界面的一条提示
/// </summary>
[System.Serializable]
public class ReviveTip : ConfigBase
{
    public string textIDS;                              //提示文本key
}
