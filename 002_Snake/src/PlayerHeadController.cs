/*
 * Drives a character head's mesh animations from a per-character config entry loaded by Init,
 * falling back to a clip named "Run" when no entry is loaded. The run clip is the looping default,
 * and OnAttackAnimOver returns to it. An attack can also start an Animator move.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
public class PlayerHeadController : MonoBehaviour
{
    public MeshUV_Anim m_meshAnim;
    public Animator m_animator;

    CharacterHeadAnimDataEntry m_animDataEntry;

    public void Init(int CharacterId)
    {
        Dictionary<int, CharacterHeadAnimDataEntry> dataDic = ConfigContainer.Instance.GetScriptableObject<CharacterHeadAnimDataBase>(eConfigType.characterHeadAni).Get();
        // The dictionary indexer throws when the id has no entry. Init has to run before Start for
        // Start to play the configured run clip rather than "Run".
        m_animDataEntry = dataDic[CharacterId];
    }

    void Start()
    {
        PlayRunAnim();
    }

    public void PlayRunAnim()
    {
        if (m_animDataEntry != null)
        {
            m_meshAnim.Play(m_animDataEntry.runAni, null, 0, true);
        }
        else
        {
            m_meshAnim.Play("Run", null, 0, true);
        }
    }

    public void PlaySpeedUpAnim()
    {
        // The config marks a missing clip with the literal text "null", not a null reference; in
        // that case the run clip plays instead.
        if (!m_animDataEntry.speedAni.Equals("null"))
        {
            m_meshAnim.Play(m_animDataEntry.speedAni, null, 0, true);
        }
        else
        {
            PlayRunAnim();
        }
    }

    /// <summary>
    /// 播放攻击动画
    /// </summary>
    [ContextMenu("playAttack")]
    public void PlayAttackAnim(Action<string> playEndCall = null)
    {
        if (m_animDataEntry.hasAttackMove && null != m_animator)
        {
            m_animator.Play("Attack_move");
        }

        // Passes the caller's callback and false as the last argument, where the run and speed
        // clips pass null and true.
        if (!m_animDataEntry.attackAni.Equals("null"))
        {
            m_meshAnim.Play(m_animDataEntry.attackAni, playEndCall, 0, false);
        }
    }

    public void OnAttackAnimOver(string animName)
    {
        PlayRunAnim();
    }
}
