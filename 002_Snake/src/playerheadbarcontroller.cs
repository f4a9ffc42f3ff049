/*
 * Sets the name label above a player's head and shows at most one of five badges. Every Show
 * method writes all five icons, activating one and hiding the other four, so the result never
 * depends on which badge was shown before; ShowNone hides all of them. Adding a badge means adding
 * its field and a SetActive line to every one of these methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHeadBarController : MonoBehaviour
{
    [SerializeField]
    private Text m_nameText;
    [SerializeField]
    private GameObject m_1stIcon;
    [SerializeField]
    private GameObject m_2ndIcon;
    [SerializeField]
    private GameObject m_3rdIcon;
    [SerializeField]
    private GameObject m_legendaryIcon;
    [SerializeField]
    private GameObject m_mostKillIcon;

    public void SetText(string str)
    {
        m_nameText.text = str;
    }

    /// <summary>
    /// Only the name text is recolored; the badge objects keep their own look.
    /// </summary>
    public void SetTextColor(Color textColor)
    {
        m_nameText.color = textColor;
    }
    public void Show1stIcon()
    {
        m_1stIcon.SetActive(true);
        m_2ndIcon.SetActive(false);
        m_3rdIcon.SetActive(false);
        m_legendaryIcon.SetActive(false);
        m_mostKillIcon.SetActive(false);
    }

    public void Show2ndIcon()
    {
        m_1stIcon.SetActive(false);
        m_2ndIcon.SetActive(true);
        m_3rdIcon.SetActive(false);
        m_legendaryIcon.SetActive(false);
        m_mostKillIcon.SetActive(false);
    }

    public void Show3rdIcon()
    {
        m_1stIcon.SetActive(false);
        m_2ndIcon.SetActive(false);
        m_3rdIcon.SetActive(true);
        m_legendaryIcon.SetActive(false);
        m_mostKillIcon.SetActive(false);
    }

    public void ShowLegendIcon()
    {
        m_1stIcon.SetActive(false);
        m_2ndIcon.SetActive(false);
        m_3rdIcon.SetActive(false);
        m_legendaryIcon.SetActive(true);
        m_mostKillIcon.SetActive(false);
    }

    public void ShowMostKillIcon()
    {
        m_1stIcon.SetActive(false);
        m_2ndIcon.SetActive(false);
        m_3rdIcon.SetActive(false);
        m_legendaryIcon.SetActive(false);
        m_mostKillIcon.SetActive(true);
    }
    public void ShowNone()
    {
        m_1stIcon.SetActive(false);
        m_2ndIcon.SetActive(false);
        m_3rdIcon.SetActive(false);
        m_legendaryIcon.SetActive(false);
        m_mostKillIcon.SetActive(false);
    }
}
