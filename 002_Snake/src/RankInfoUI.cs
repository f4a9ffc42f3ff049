/*
 * Shows the details of one grading tier (group) at a time and lets the player page to neighbouring
 * tiers or pick a level inside the tier. Open stores the rank it is given as the fixed target and
 * starts the displayed view from it. TryRefresh works out the displayed level, stars and selected
 * level relative to that target, then calls OnRefresh. OnRefresh looks up the tier's config entry
 * and updates the info panel, the arrow buttons, the level row and the title. OnRefresh reads the
 * grading data loaded in FirstOpen, so that load has to happen before the first refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankInfoUI : MyWndBase {

    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Button m_helpButton;
    [SerializeField]
    private Button m_sureButton;
    [SerializeField]
    private Text m_sureButtonTxt;
    [SerializeField]
    private RankInfoContent m_infoContent;
    [SerializeField]
    private Button m_nextGroupButton;
    [SerializeField]
    private Button m_lastGroupButton;

    [SerializeField]
    private GameObject m_rankLevelRoot;

    /// <summary>
    /// Init gives each element the index plus one, so array order maps to levels 1, 2, 3.
    /// </summary>
    [SerializeField]
    private RankLevelContent[] m_rankLevelContent;

    private GradingData m_gradingData;
    private Dictionary<int, RankDetailEntry> m_rankDetail = new Dictionary<int, RankDetailEntry>();

    /// <summary>
    /// The rank passed to Open stays fixed while the window is open and is the reference point for
    /// titles and for TryRefresh.
    /// </summary>
    private int m_targetGroup;
    private int m_targetLevel;
    private int m_targetStar;

    /// <summary>
    /// The values currently displayed; m_selectLevel is the level that is highlighted, which can
    /// differ from m_currentLevel.
    /// </summary>
    private int m_currentGroup;
    private int m_currentLevel;
    private int m_currentStar;
    private int m_selectLevel;
    private bool isSelfRank;

    public override void Init() {
        base.Init();

        for (int i = 0; i < m_rankLevelContent.Length; i++) {
            m_rankLevelContent[i].Init(i+1);
        }
    }

    public override void AddWidgetListener() {
        MyUIEventListener.AddEventLister(m_sureButton, my_UiEventType.click, OnClickSureButton);
        MyUIEventListener.AddEventLister(m_helpButton, my_UiEventType.click, OnClickHelpButton);
        MyUIEventListener.AddEventLister(m_nextGroupButton, my_UiEventType.click, OnClickNextGroupButton);
        MyUIEventListener.AddEventLister(m_lastGroupButton, my_UiEventType.click, OnClickLastGroupButton);
    }

    public override void FirstOpen() {
        base.FirstOpen();
        m_gradingData = GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);
        m_rankDetail = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).Get();
    }

    public override void Open(params object[] param) {

        base.Open(param);

        // The expected order is group, level, star, then the self-rank flag; with fewer than four
        // values the window closes without refreshing.
        if(param.Length < 4) {
            Close();
            return;
        }

        isSelfRank = (bool)param[3];
        m_targetGroup = (int)param[0];
        m_targetLevel = (int)param[1];
        m_targetStar = (int)param[2];

        m_currentGroup = m_targetGroup;
        m_currentLevel = m_targetLevel;
        m_currentStar = m_targetStar;
        m_selectLevel = m_targetLevel;

        OnRefresh(m_currentGroup, m_currentLevel, m_currentStar, m_selectLevel);
    }

    public override void RegisteEvent() {

    }

    public override void RemoveEvent() {

    }

    public override void RefreshView() {
        base.RefreshView();

        m_sureButtonTxt.text = LanguageTextManager.GetString("IDS_GRADING_CONFIRMREAD");
        return;
    }

    public override void Close() {
        base.Close();
    }

    public void OnRefresh(int group, int level, int star, int selectLevel) {

        RankDetailEntry rankEntry = null;
        // The loop keeps the last matching entry. The group must exist in the table, because
        // rankEntry is used without a null check below.
        var detail = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
        for (int i = 0; i < detail.Length; i++) {
            if (group == detail[i].group) {
                rankEntry = detail[i];
            }
        }

        m_infoContent.OnRefresh(group, selectLevel, star,true, rankEntry);
        m_infoContent.SetContentPos(Vector3.up * rankEntry.adjustY);

        // The previous arrow is hidden only on the first table entry's group. The next arrow shows
        // up to the player's own group but not on the king group. Both arrows appear only for the
        // player's own rank.
        var isShowLastGroup = (detail[0].group != group);
        var isShowNextGroup = (group <= m_gradingData.group && group != m_gradingData.kingGroup);
        m_lastGroupButton.gameObject.SetActive(isShowLastGroup && isSelfRank);
        m_nextGroupButton.gameObject.SetActive(isShowNextGroup && isSelfRank);

        // For the king group the level row is hidden and the method returns before the title is
        // set, so the title keeps its earlier text.
        if(group == m_gradingData.kingGroup) {
            m_rankLevelRoot.SetActive(false);
            return;
        }

        m_rankLevelRoot.SetActive(true);

        // Counts the levels that have a nonzero star value; for example oneLevel 3, twoLevel 4 and
        // threeLevel 0 give 2.
        int levelCount = 0;
        levelCount = (rankEntry.oneLevel == 0) ? levelCount : ++levelCount;
        levelCount = (rankEntry.twoLevel == 0) ? levelCount : ++levelCount;
        levelCount = (rankEntry.threeLevel == 0) ? levelCount : ++levelCount;

        for (int i = 0; i < m_rankLevelContent.Length; i++) {
            m_rankLevelContent[i].Open(levelCount,level, selectLevel);   
        }

        if (group == m_targetGroup) {
            m_title.text = LanguageTextManager.GetString("IDS_GRADING_PRESENTTIER");
        }
        else if (group > m_targetGroup) {
            m_title.text = LanguageTextManager.GetString("IDS_GRADING_NEXTTIER");
        }
        else {
            m_title.text = LanguageTextManager.GetString("IDS_GRADING_PREVIOUSTIER");
        }
    }

    /// <summary>
    /// Does the same lookup as OnRefresh but returns null when no entry matches; TryRefresh relies
    /// on this to ignore paging past the table.
    /// </summary>
    public RankDetailEntry TryGetEntry(int group) {

        RankDetailEntry rankEntry = null;
        var detail = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
        for (int i = 0; i < detail.Length; i++) {
            if (group == detail[i].group) {
                rankEntry = detail[i];
            }
        }

        return rankEntry;
    }

    public void TryRefresh(int group, int level = 0) {

        var rankEntry = TryGetEntry(group);
        if (rankEntry != null) {
            //refresh
            m_currentGroup = group;
            // A lower tier shows level 1 with the first level's full star count.
            if(m_currentGroup < m_targetGroup) {
                m_selectLevel = m_currentLevel = 1;
                m_currentStar = rankEntry.oneLevel;
            }
            else if(m_currentGroup > m_targetGroup) {
                // A higher tier puts the current level one past its last level, selects the last
                // level and shows no stars; two levels give current 3 and selected 2.
                int levelCount = 0;
                levelCount = (rankEntry.oneLevel == 0) ? levelCount : ++levelCount;
                levelCount = (rankEntry.twoLevel == 0) ? levelCount : ++levelCount;
                levelCount = (rankEntry.threeLevel == 0) ? levelCount : ++levelCount;

                m_currentLevel = levelCount + 1;
                m_selectLevel = levelCount;
                m_currentStar = 0;
            }
            else {
                // Level clicks in the target tier compare against m_currentLevel, which a click
                // does not change. A lower level shows 0 stars, a higher level shows that level's
                // value, and the same level shows the target stars.
                if (level != 0) {
                    if (level < m_currentLevel) {
                        m_currentStar = 0;
                    }
                    else if (level > m_currentLevel) {
                        if (level == 1) {
                            m_currentStar = rankEntry.oneLevel;
                        }
                        if (level == 2) {
                            m_currentStar = rankEntry.twoLevel;
                        }
                        if (level == 3) {
                            m_currentStar = rankEntry.threeLevel;
                        }
                    }
                    else {
                        m_currentStar = m_targetStar;
                    }
                }
                else {
                    // Paging back to the target tier restores the original level and stars.
                    m_currentStar = m_targetStar;
                    m_selectLevel = m_currentLevel = m_targetLevel;
                }    
            }

            // A clicked level is highlighted directly; paging highlights m_selectLevel.
            if (level != 0) {
                OnRefresh(m_currentGroup, m_currentLevel, m_currentStar, level);
            }
            else {
                OnRefresh(m_currentGroup, m_currentLevel, m_currentStar, m_selectLevel);
            }
           
        }
        

        return;
    }

    public void OnClickSureButton(GameObject go) {

        Close();
        
    }

    public void OnClickNextGroupButton(GameObject go) {

        // There is no bounds check here; TryRefresh does nothing when the next group has no config
        // entry.
        int nextGroup = m_currentGroup + 1;

        TryRefresh(nextGroup);
    }

    public void OnClickLastGroupButton(GameObject go) {

        int lastGroup = m_currentGroup - 1;

        TryRefresh(lastGroup);
    }


    public void OnClickLevelButton(int selfLevel) {
        // Keeps the displayed tier and forwards the chosen level.
        TryRefresh(m_currentGroup, selfLevel);
    }

    public void OnClickHelpButton(GameObject go) {

        // The help window receives the tier being shown, not the target tier.
        MyWndManager.Instance.Open(MyWndID.RankHelpUI, m_currentGroup);
    }


    public override void OnFocus() {

        base.OnFocus();
        m_infoContent.gameObject.SetActive(true);
    }

    public override void LoseFocus() {

        base.LoseFocus();
        // The info panel is hidden while another window has focus and is shown again in OnFocus.
        m_infoContent.gameObject.SetActive(false);

    }
}
