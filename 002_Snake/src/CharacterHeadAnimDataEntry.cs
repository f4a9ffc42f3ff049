/*
 * Serializable per-id record of head animation names, an attack-move flag, effect prefabs for
 * speed, attack and death, and sound effect names for the same three events.
 */
using UnityEngine;
using System;

/// <summary>
/// CharacterHeadAnimDataBase的单条数据
/// </summary>
[System.Serializable]
public class CharacterHeadAnimDataEntry : ConfigBase
{
    public string runAni;
    public string speedAni;
    public string attackAni;
    public bool hasAttackMove;

    public GameObject m_speedEffect;
    public GameObject m_attackEffect;
    public GameObject m_deathEffect;

    public string m_speedSfx;
    public string m_attackSfx;
    public string m_deathSfx;
}
