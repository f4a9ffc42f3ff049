/*
 * MainPlayerDiedInfo is a plain record that pairs a death message with the victim's and killer's
 * head ids and the killer's invisibility. PlayerBodyController animates one body object through
 * MeshUV_Anim: it tints from HSV data and plays birth and death clips, starting at a random frame
 * from 0 to 4 or on the last birth frame. It can also deactivate its GameObject once a death clip
 * ends. Invisibility is stored and shown as alpha.
 */
using System;

using UnityEngine;

public class MainPlayerDiedInfo
{
    public Snake.GameLogic.PlayerDieCommand_STC pdcstc;
    public int selfHeadId;
    public int murderHeadId;
    public bool isMurderInvisible;
}
public class PlayerBodyController : GameRenderObj
{
    public MeshUV_Anim m_meshAnim;

    //年龄动画长度
    int m_birthAnimLength;

    //死亡动画长度
    int m_deadAnimLength;

    private bool m_invisible;

    public bool Invisible
    {
        get
        {
            return m_invisible;
        }
    }
    public void SetColor(HSVData data)
    {
        m_meshAnim.SetHSV(data.hue, data.saturation, data.value);
    }

    public void SetHSV(float h, float s, float v)
    {
    }

    //播放年龄动画
    public void PlayBirthAnim()
    {
        int indexRandom = UnityEngine.Random.Range(0, 5);
        m_meshAnim.Play("Birth", null, indexRandom);
    }

    //播放回合开始时的年龄动画
    public void PlayToBirthEnd()
    {
        int animLen = m_meshAnim.GetAnimLength("Birth");
        m_meshAnim.Play("Birth", null, animLen - 1);
    }

    //播放死亡动画
    public void PlayDeadAnim()
    {
        int indexRandom = UnityEngine.Random.Range(0, 5);
        m_meshAnim.Play("Death", null, indexRandom);
    }

    public void PlayDeadAnimHideSelf()
    {
        // HideSelf is passed as the clip-end callback; it receives the clip name and deactivates
        // the GameObject.
        m_meshAnim.Play("Death", HideSelf);
    }

    public void HideSelf(string str)
    {
        gameObject.SetActive(false);
    }

    public void SetInVisible(bool invisible,bool isRecord = false)
    {
        m_invisible = invisible;

        if (m_invisible)
        {
            if (!isRecord)
            {
                // The owner and same-team viewers get alpha 0.3, and everyone else gets 0. The
                // team test needs a real team, so under team_none only the owner sees the faded
                // body.
                if (OwnerId == NetWorkManager.onlyUserName || (TeamID != TeamID.team_none && TeamID == GamePlayManager.Instance.PlayerManager.MainPlayerTeamId))
                {
                    m_meshAnim.SetAlpha(0.3f);
                }
                else
                {
                    m_meshAnim.SetAlpha(0);
                }
            }
            else
            {
                // Record playback always uses 0.3, whatever the owner or team.
                m_meshAnim.SetAlpha(0.3f);
            }
        }
        else
        {
            m_meshAnim.SetAlpha(1);
        }
    }

}
