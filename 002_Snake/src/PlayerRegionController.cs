/*
 * Animates a player's region object through MeshUV_Anim, tinting it from HSV data. Birth and death
 * clips start at a random frame from 0 to 4, while PlayToBirthEnd starts on the last birth frame.
 */
using System;

using UnityEngine;

/// <summary>
/// 玩家的本体
/// </summary>
public class PlayerRegionController : GameRenderObj
{
    public MeshUV_Anim m_meshAnim;

    //年龄动画长度
    int m_birthAnimLength;

    //死亡动画长度
    int m_deadAnimLength;


    private void Awake()
    {
    }

    private void Start()
    {
    }


    public void SetColor(HSVData data)
    {
        m_meshAnim.SetHSV(data.hue, data.saturation, data.value);
    }

    //播放年龄动画
    public void PlayBirthAnim()
    {
        int indexRandom = UnityEngine.Random.Range(0, 5);
        m_meshAnim.Play("Body_birth", null, indexRandom);
    }

    //播放回合开始时的年龄动画
    public void PlayToBirthEnd()
    {
        int animLen = m_meshAnim.GetAnimLength("Body_birth");
        m_meshAnim.Play("Body_birth", null, animLen - 1);
    }


    //播放死亡动画
    public void PlayDeadAnim()
    {
        int indexRandom = UnityEngine.Random.Range(0, 5);
        m_meshAnim.Play("Body_death", null, indexRandom);
    }
}
