/*
 * One team command button. SetType chooses which icon it shows and which command it sends, and
 * SetState switches the cooldown mask. A click raises SendTeamCmd with its type only while the
 * state is Enable. The manager sets its state and cooldown fill from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamOrderButton : MonoBehaviour
{
    public enum TeamOrderButtonState
    {
        None = 0,
        Enable = 1,
        InCD = 2,
    }

    private TeamOrderButtonState m_state;

    /// <summary>
    /// Values 0 to 3 double as indexes into m_icons, so the icons must follow this order; None (-1)
    /// is not a valid index for SetType.
    /// </summary>
    public enum TeamOrderType
    {
        None = -1,
        CallTogether = 0,
        AttackRed = 1,
        AttackYellow =2,
        AttackBlue =3,
    }

    [SerializeField]
    private GameObject[] m_icons;
    [SerializeField]
    private Image m_cdMask;

    private float m_cdTime = 5;

    private TeamOrderType m_type = TeamOrderType.None;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnTeamOrderButtonClick);
    }

    void Update()
    {

    }

    public void SetType(TeamOrderType type)
    {
        m_type = type;
        DisableAllIcon();
        m_icons[(int)m_type].gameObject.SetActive(true);
    }

    private void DisableAllIcon()
    {
        for (int i = 0; i < m_icons.Length; ++i)
        {
            m_icons[i].gameObject.SetActive(false);
        }
    }

    private void ResetTeamOrderButton()
    {

    }

    private void OnTeamOrderButtonClick()
    {
        if (m_state == TeamOrderButtonState.Enable)
        {
            EventManager.Instance.TriggerEvent(EventType.SendTeamCmd, m_type);
        }
    }

    public void SetState(TeamOrderButtonState state)
    {
        m_state = state;

        switch (m_state)
        {
            case TeamOrderButtonState.Enable:
                {
                    m_cdMask.gameObject.SetActive(false);
                }
                break;
            case TeamOrderButtonState.InCD:
                {
                    m_cdMask.gameObject.SetActive(true);
                    m_cdMask.fillAmount = 1;
                }
                break;
            // None looks the same as InCD, with a full mask, but since it is not Enable, clicks
            // are ignored.
            case TeamOrderButtonState.None:
                {
                    m_cdMask.gameObject.SetActive(true);
                    m_cdMask.fillAmount = 1;
                }
                break;
        }
    }

    public void SetCdPercent(float percent)
    {
        m_cdMask.fillAmount = percent;
    }


}
