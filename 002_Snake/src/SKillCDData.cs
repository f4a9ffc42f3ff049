/*
 * Tracks one skill's cooldown: its total and remaining time, plus an end callback.
 */
using System;

using UnityEngine;

public class SKillCDData
{
    public int m_skillId;

    public float m_totalTime;

    public float m_leftTime;

    /// <summary>
    /// 技能冷却结束，通知技能栏
    /// </summary>
    public Action<int> skillCDEndCB;
}
