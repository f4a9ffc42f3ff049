/*
 * Owns the team command buttons and their shared cooldown. InitButtonsWithTeamId assigns each
 * button's command from the local team and enables them. StartCdForAllButtons puts every button in
 * cooldown together under one team-order cooldown. Update pushes the remaining percent to all
 * buttons, and the cooldown's end callback enables them again.
 */
using UnityEngine;

public class TeamOrderButtonManager : MonoBehaviour
{
    [SerializeField]
    private TeamOrderButton[] m_buttons;

    private TeamOrderButton.TeamOrderButtonState m_state;

    void Start ()
    {

	}

    public void InitButtonsWithTeamId(TeamID id)
    {
        // Needs at least three buttons: button 0 always calls the team together, and buttons 1 and
        // 2 target the two other teams. For example, team_red gets AttackBlue and AttackYellow; a
        // team id outside the three cases leaves buttons 1 and 2 as they were.
        m_buttons[0].SetType(TeamOrderButton.TeamOrderType.CallTogether);

        switch (id)
        {
            case TeamID.team_blue:
                {
                    m_buttons[1].SetType(TeamOrderButton.TeamOrderType.AttackRed);
                    m_buttons[2].SetType(TeamOrderButton.TeamOrderType.AttackYellow);
                }
                break;
            case TeamID.team_red:
                {
                    m_buttons[1].SetType(TeamOrderButton.TeamOrderType.AttackBlue);
                    m_buttons[2].SetType(TeamOrderButton.TeamOrderType.AttackYellow);
                }
                break;
            case TeamID.team_yellow:
                {
                    m_buttons[1].SetType(TeamOrderButton.TeamOrderType.AttackRed);
                    m_buttons[2].SetType(TeamOrderButton.TeamOrderType.AttackBlue);
                }
                break;
        }

        EnableButtons();
    }

    void Update ()
    {
        if (m_state == TeamOrderButton.TeamOrderButtonState.InCD)
        {
            float percent = GamePlayManager.Instance.SkillCdSys.GetLeftTimePercent((int)SkillIDConfig.TEAMORDER);
            for (int i = 0; i < m_buttons.Length; ++i)
            {
                m_buttons[i].SetCdPercent(percent);
            }
        }
	}

    public void StartCdForAllButtons()
    {
        // Starts only from Enable, so a call during cooldown or before init does nothing; the 5 s
        // cooldown is registered once for all buttons.
        if (m_state == TeamOrderButton.TeamOrderButtonState.Enable)
        {
            m_state = TeamOrderButton.TeamOrderButtonState.InCD;
            for (int i = 0; i < m_buttons.Length; ++i)
            {
                m_buttons[i].SetState(TeamOrderButton.TeamOrderButtonState.InCD);
            }

            GamePlayManager.Instance.SkillCdSys.AddCDForSkill((int)SkillIDConfig.TEAMORDER, 5, CdEnd);

        }
    }

    private void CdEnd(int id)
    {
        m_state = TeamOrderButton.TeamOrderButtonState.Enable;
        EnableButtons();
    }

    private void EnableButtons()
    {
        m_state = TeamOrderButton.TeamOrderButtonState.Enable;
        for (int i = 0; i < m_buttons.Length; ++i)
        {
            m_buttons[i].SetState(TeamOrderButton.TeamOrderButtonState.Enable);
        }
    }

    /// <summary>
    /// Only the buttons change to None, and the manager's state is left as it is. A running
    /// cooldown therefore still updates their masks and re-enables them when it ends.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < m_buttons.Length; ++i)
        {
            m_buttons[i].SetState(TeamOrderButton.TeamOrderButtonState.None);
        }
    }


}
