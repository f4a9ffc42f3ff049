/*
 * Places mini-map markers for the three top-kill players and for teammates by scaling normalized
 * positions by the mini-map size. Reset hides every marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class TMKAndTeamMateIconController : MonoBehaviour
{
    [SerializeField]
    RectTransform[] m_mostKillIcons;
    [SerializeField]
    RectTransform[] m_teamMateIcons;

    public void UpdateIconsPositon(Vector2[] mostKillPosList, List<Vector2> teamMatePosList, Vector2 miniMapSize)
    {
        // Exactly three top-kill slots are expected. A different length only logs an error, and
        // the loop still runs over the length it was given.
        if(mostKillPosList.Length != 3)
        {
            Debug.LogError("wrong mostkill list length");
        }
        for (int i = 0; i < mostKillPosList.Length; i++)
        {
            // A negative x marks an empty slot and hides its icon. Otherwise, for example, (0.5,
            // 0.25) on a 200x200 map gives the anchored position (100, 50).
            if (mostKillPosList[i].x >= 0)
            {
                m_mostKillIcons[i].gameObject.SetActive(true);
                m_mostKillIcons[i].anchoredPosition = new Vector2(mostKillPosList[i].x * miniMapSize.x, mostKillPosList[i].y * miniMapSize.y);
            }
            else
            {
                m_mostKillIcons[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < teamMatePosList.Count; i++)
        {
            m_teamMateIcons[i].gameObject.SetActive(true);
            m_teamMateIcons[i].anchoredPosition = new Vector2(teamMatePosList[i].x * miniMapSize.x, teamMatePosList[i].y * miniMapSize.y);
        }

        // Icons past the teammate count are switched off, so only as many teammate markers show as
        // there are positions.
        for (int i = teamMatePosList.Count; i < m_teamMateIcons.Length; i++)
        {
            m_teamMateIcons[i].gameObject.SetActive(false);
        }
    }

    public void Reset()
    {
        for (int i = 0; i < m_mostKillIcons.Length; i++)
        {
            m_mostKillIcons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_teamMateIcons.Length; i++)
        {
            m_teamMateIcons[i].gameObject.SetActive(false);
        }
    }

}
