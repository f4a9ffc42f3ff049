/*
 * Shows a short team-order tip: the icon for the order type and a localized line formatted with
 * the sender's nickname. Update hides the whole tip after m_duration seconds of unscaled real
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamOrderTipController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_cmdIcons;

    [SerializeField]
    private Text m_tipText;

    [SerializeField]
    private GameObject m_rootObj;

    public float m_duration = 3;
    bool effectOn = false;
    float lanchTime = 0;

    void Start()
    {
    }

    void Update()
    {
        if (effectOn)
        {
            float curTime = Time.realtimeSinceStartup;
            if (curTime - lanchTime >= m_duration)
            {
                m_rootObj.SetActive(false);
                effectOn = false;
            }
        }
    }

    public void Show(TeamOrderButton.TeamOrderType orderType, string userNickName)
    {
        // Each new order restarts the timer, so a second order keeps the tip up for a full
        // m_duration from its own arrival.
        effectOn = true;
        lanchTime = Time.realtimeSinceStartup;

        m_rootObj.SetActive(true);
        DisableAllIcons();
        // The order type is cast to an index into m_cmdIcons, so the icon array must follow the
        // enum's order.
        m_cmdIcons[(int)orderType].SetActive(true);

        string str = string.Empty;

        switch(orderType)
        {
            case TeamOrderButton.TeamOrderType.CallTogether:
                str = LanguageTextManager.GetString("IDS_TEAMMATCH_ASSEMBLE");
                break;
            case TeamOrderButton.TeamOrderType.AttackRed:
                str = LanguageTextManager.GetString("IDS_TEAMMATCH_ATTACKRED");
                break;
            case TeamOrderButton.TeamOrderType.AttackBlue:
                str = LanguageTextManager.GetString("IDS_TEAMMATCH_ATTACKBLUE");
                break;
            case TeamOrderButton.TeamOrderType.AttackYellow:
                str = LanguageTextManager.GetString("IDS_TEAMMATCH_ATTACKYELLOW");
                break;
            // An order type without a case leaves the format string empty, so the tip text becomes
            // empty.
            default:
                break;
        }

        m_tipText.text = string.Format(str, userNickName);
    }

    private void DisableAllIcons()
    {
        for (int i = 0; i < m_cmdIcons.Length; ++i)
        {
            m_cmdIcons[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides the tip at once without clearing effectOn, so Update may hide it again when the timer
    /// runs out.
    /// </summary>
    public void Reset()
    {
        m_rootObj.SetActive(false);
    }
}
