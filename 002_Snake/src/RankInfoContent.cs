/*
 * Draws a rank badge. It finds the rank-detail config row for a group and picks the star capacity
 * and icon path for the sub-level. It then swaps in that group's icon prefab under the icon root,
 * fills the localized title with a run of "I" marks, and lights the star slots. The king group is
 * drawn differently: a single star slot plus a numeric star count replaces the row of stars. The
 * component owns its current RankInfoIconContent child and replaces it only when the group
 * changes, so SetContentPos only works after OnRefresh has created one.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;

public class RankInfoContent : MonoBehaviour {

    [SerializeField]
    private Image m_rankIcon;   //废弃
    [SerializeField]
    private Image m_rankLevelIcon;  //废弃
    [SerializeField]
    private Text m_rankTxt;
    [SerializeField]
    private GameObject m_iconRoot;
    [SerializeField]
    private GameObject m_kingStarRoot;
    [SerializeField]
    private Text m_kingStarTxt;
    [SerializeField]
    private GameObject[] m_starContent;
    [SerializeField]
    private GameObject[] m_starShowContent;

    [SerializeField]
    private RankInfoIconContent m_rankInfoIconContent;

	
    /// <summary>
    /// entry may be passed in to skip the config search; hasColor, when set, recolors both the
    /// title text and the king star count.
    /// </summary>
    public void OnRefresh(
        int group, 
        int level, 
        int star,
        bool showEffect = false,
        RankDetailEntry entry = null,
        Color? hasColor = null)
    {
        if (entry == null)
        {
            RankDetailDataBase temple = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail);
            RankDetailEntry[] temples = temple.dataTable;
            // There is no break, so when several rows share the group the last matching row is
            // used; with no match entry stays null and the method returns without touching the UI.
            for (int i = 0; i < temples.Length; i++)
            {
                if (group == temples[i].group)
                {
                    entry = temples[i];
                }
            }
        }

        if (entry == null)
            return;

        if (hasColor.HasValue)
        {
            Color color = hasColor.Value;
            m_rankTxt.color = color;
            m_kingStarTxt.color = color;
        }

        int maxStarLength;
        string rankIconPath;
        // Any level other than 1 or 2, including 0 or values above 3, falls through to the
        // third-level fields.
        if (level == 1)
        {
            maxStarLength = entry.oneLevel;
            rankIconPath = entry.oneLevelPath;
        }        
        else if (level == 2)
        {
            maxStarLength = entry.twoLevel;
            rankIconPath = entry.twoLevelPath;
        }
        else
        {
            maxStarLength = entry.threeLevel;
            rankIconPath = entry.threeLevelPath;
        }

        string levelString = string.Empty;
        // Level 2 gives "II" and level 3 gives "III"; level 0 or below gives an empty string.
        for (int i = 0; i < level; i++)
        {
            levelString = levelString + "I"; 
        }

        // Reuses the existing icon child when its group matches, otherwise destroys it and
        // instantiates entry.model; the result is stored back in the field for later calls and for
        // SetContentPos.
        m_rankInfoIconContent = GetRankInfoIconContent(group, entry);

        GameObject effectPrefab = showEffect ? entry.effectPrefab : null;

        m_rankInfoIconContent.SetRankIconImage(rankIconPath, effectPrefab);

        // The localized entry name acts as a format template, and the "I" marks are substituted
        // into its placeholder.
        m_rankTxt.text = string.Format(LanguageTextManager.GetString(entry.name), levelString);

        GradingData gradingData = GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);

        if (group == gradingData.kingGroup)
        {
            if (star == 0)
            {
                m_kingStarRoot.gameObject.SetActive(false);
            }
            else
            {
                m_kingStarRoot.SetActive(true);
                m_kingStarTxt.text = star == 0 ? string.Empty : star.ToString();
            }
            // King group: only the first slot is shown, and it is filled only when star is
            // non-zero.
            for (int i = 0; i < m_starContent.Length; i++)
            {
                m_starContent[i].SetActive(i == 0);
            }
            for (int i = 0; i < m_starShowContent.Length; i++)
            {
                m_starShowContent[i].SetActive(i == 0 && star != 0);
            }
        }
        else
        {

            if (m_kingStarRoot != null)
            {
                m_kingStarRoot.SetActive(false);
            }
            // Example: maxStarLength 3 and star 2 show slots 0 to 2 and fill slots 0 and 1; slots
            // past the array lengths are simply never touched.
            for (int i = 0; i < m_starContent.Length; i++)
            {
                m_starContent[i].SetActive(maxStarLength > i);
            }
            for (int i = 0; i < m_starShowContent.Length; i++)
            {
                m_starShowContent[i].SetActive(star > i);
            }
        }
    }

    private RankInfoIconContent GetRankInfoIconContent(int group, RankDetailEntry entry)
    {
        // group is written on the icon instance when it is created, so comparing it tells whether
        // the current prefab already belongs to this group.
        if (m_rankInfoIconContent != null)
        {
            if (m_rankInfoIconContent.group == group)
            {
                return m_rankInfoIconContent;
            }
            else
            {
                Destroy(m_rankInfoIconContent.gameObject);
            }
        }

        GameObject newIconGameObject = Instantiate(entry.model, Vector3.zero, Quaternion.identity) as GameObject;
        // Passing false keeps the prefab's local layout relative to the icon root instead of its
        // world position.
        newIconGameObject.transform.SetParent(m_iconRoot.transform, false);

        RankInfoIconContent newRankInfoIconContent = newIconGameObject.GetComponent<RankInfoIconContent>();
        newRankInfoIconContent.group = group;
        
        return newRankInfoIconContent;
    }

    public void SetIconRootActive(bool isActive)
    {
        m_iconRoot.SetActive(isActive);
    }

    /// <summary>
    /// Needs an icon child, so it must follow an OnRefresh that found a config entry.
    /// </summary>
    public void SetContentPos(Vector3 v3)
    {
        m_rankInfoIconContent.transform.localPosition = v3;
    }
}
