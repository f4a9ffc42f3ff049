/*
 * Runs the end-of-match results sequence. First comes a small summary panel with rank, kills and
 * area, then the rank settlement window. Next is a swipeable set of multi-kill share panels, then
 * the treasure window, and finally the free-mode game-over UI or the team game-over window.
 * OpenSamllResultPanel is the entry point: it stores the mode and the result data and finds the
 * local player's record, and later steps read those stored fields. Each step opens the next one
 * from a close button or from a window's mCloseAction callback. Shown kill panels are browsed with
 * mShowIndex as a cursor, by buttons or by drag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using uTools;
using Snake.GameLogic;

public class GameOverShareUIController : MonoBehaviour
{
    #region 头部结算界面

    public GameObject mSmallResultPanel;
    public GameObject mKillResultPanel;
    public Button mSamllResultCloseBtn;
    public Text mRankLabel;
    public Text mKillLabel;
    public Text mAreaLabel;
    public Button mKillResultCloseBtn;
    public Button mShareBtn;
    public Button mPreBtn;
    public Button mNextBtn;
    public UGUI_Event mDrag;
    /// <summary>
    /// Set true only when more than one kill panel is shown; until then Move ignores drag input.
    /// </summary>
    bool isDrag = false;
    #endregion

    #region 中部kill界面
    /// <summary>
    /// Index order matches eKill: 0 godly, 1 penta, 2 occur, 3 moti. GetCurrentKillSate casts the
    /// array index straight to eKill.
    /// </summary>
    public GameObject[] mKillPanels;
    public Text[] mKillLabels;
    public RectTransform[] mKillTransfroms;
    /// <summary>
    /// Active while a slide tween runs; Move refuses drags during that time so a second slide
    /// cannot start mid-animation.
    /// </summary>
    public GameObject mLimitTriggerImage;
    /// <summary>
    /// Off-screen left, centre and off-screen right positions for the 0.5 s slide tweens. All share
    /// y = 25.1.
    /// </summary>
    Vector3 leftPos = new Vector3(-1000, 25.1f, 0);
    Vector3 centerPos = new Vector3(0, 25.1f, 0);
    Vector3 rightPos = new Vector3(1000, 25.1f, 0);
    int mShowIndex;
    /// <summary>
    /// The subset of mKillPanels shown for this match, godly first. mShowIndex is the cursor into
    /// it.
    /// </summary>
    List<GameObject> mShowKillPanels = new List<GameObject>();
    GameMode m_gameMode;
    GameOverInfo mSelfInfo;
    GameOver_STC mGostc;
    TeamGameOver_STC m_TeamGameOverInfo;
    TeamGameOverPlayerInfo m_selfTeamGameOverInfo;
    public GameObject mEffectobj;
    public GameObject mFristShareObj;
    public Text mSamllTitle_Text;
    public Text mSamllClose_Text;
    public Text mSamllRank_Text;
    public Text mSamllKill_Text;
    public Text mSamllArea_Text;
    /// <summary>
    /// One flag per kill panel so each "share-show" event is logged once. The flags are only reset
    /// in Awake, so they carry over between openings of the kill panel.
    /// </summary>
    public bool[] mKillPanelsShowDlog;

    /// <summary>
    /// nor (-1) means the shown panel was not found in mKillPanels; 0..3 are indices into
    /// mKillPanels.
    /// </summary>
    public enum eKill
    {
        nor = -1,
        godly,
        penta,
        occur,
        moti,
    }
    #endregion
    public LoadingImgContent mLoadingImg;
    public Text mShareKillClose_text;
    void Awake()
    {
        MyUIEventListener.AddEventLister(mSamllResultCloseBtn, my_UiEventType.click, OnSamllResultCloseBtn);
        MyUIEventListener.AddEventLister(mKillResultCloseBtn, my_UiEventType.click, OnKillResultCloseBtn);
        MyUIEventListener.AddEventLister(mPreBtn, my_UiEventType.click, OnPreBtn);
        MyUIEventListener.AddEventLister(mNextBtn, my_UiEventType.click, OnNextBtn);
        MyUIEventListener.AddEventLister(mShareBtn, my_UiEventType.click, OnShareBtn);

        mSmallResultPanel.SetActive(false);
        mKillResultPanel.SetActive(false);
        mDrag._move += Move;
        // Sized to mKillPanels so it can be indexed by eKill value.
        mKillPanelsShowDlog = new bool[mKillPanels.Length];
        for(int i = 0; i < mKillPanels.Length; ++i)
        {
            mKillPanelsShowDlog[i] = false;
        }
        EventManager.Instance.RegisteEvent(EventType.shareDataCallBack, RefreshShareData);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveEventHandel(EventType.shareDataCallBack, RefreshShareData);
    }
    
    void RefreshShareData(object obj)
    {
        // The lookup below indexes mShowKillPanels, which is only filled when the kill panel
        // opens, so callbacks are ignored while the panel is hidden.
        if (!mKillResultPanel.activeInHierarchy)
            return;
        eShareType currentType = GetCurrentShareType();
        if (currentType != eShareType.max)
        {
            // Shows the first-share marker only if GlobalData allows a first share for the
            // displayed kill type, then restarts its scale tween from the beginning.
            mFristShareObj.SetActive(GlobalData.IsCanFristShare(currentType));
            uTweenScale tween = mFristShareObj.GetComponent<uTweenScale>();
            if (tween != null)
            {
                tween.ResetToBeginning();
                tween.Play(true);
            }
        }
    }

    void OnSamllResultCloseBtn(GameObject go)
    {
        GradingData data = GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);
        OpenRankSettlementUI();
    }

    /// <summary>
    /// Hides the summary and opens rank settlement; closing that window continues to the kill
    /// panels.
    /// </summary>
    void OpenRankSettlementUI()
    {
        mSmallResultPanel.SetActive(false);
        RankSettlementUI rnkStlUI = MyWndManager.Instance.Open<RankSettlementUI>(MyWndID.RankSettlementUI);
        rnkStlUI.mCloseAction = () =>
        {
            OpenKillResultPanel();
        };
    }
   
    void OnKillResultCloseBtn(GameObject go)
    {
        CloseKillResultPanel();

        // When the treasure window closes, free mode hands mGostc to InGameUI's game-over state;
        // every other mode opens TeamGameOverUI with the team result.
        GameOverTreasureUI gameOverTreasureUI = MyWndManager.Instance.Open<GameOverTreasureUI>(MyWndID.GameOverTreasureUI);
        gameOverTreasureUI.mCloseAction = () =>
        {
            if (m_gameMode == GameMode.FreeMode)
            {
                {
                    InGameUI inGameUI = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI);
                    inGameUI.SetState(InGameUI.InGameUIState.GameOverUI);
                    inGameUI.SetupGameOverUI(mGostc);
                }
            }
            else
            {
                MyWndManager.Instance.Open(MyWndID.TeamGameOverUI, m_TeamGameOverInfo);
            }
        };
    }

    /// <summary>
    /// Maps the displayed panel back to its position in mKillPanels. For example, with only the
    /// penta panel shown, mShowKillPanels[0] equals mKillPanels[1], which gives penta.
    /// </summary>
    eKill GetCurrentKillSate()
    {
        for (int i = 0; i < mKillPanels.Length; ++i)
        {
            if (mShowKillPanels[mShowIndex] == mKillPanels[i])
            {
                return (eKill)i;
            }
        }
        return eKill.nor;
    }

    /// <summary>
    /// Same lookup as GetCurrentKillSate, translated to eShareType. Returns eShareType.max when no
    /// kill panel matches.
    /// </summary>
    eShareType GetCurrentShareType()
    {
        eShareType ret = eShareType.max;
        eKill eCurrentKill = eKill.nor;
        for (int i = 0; i < mKillPanels.Length; ++i)
        {
            if (mShowKillPanels[mShowIndex] == mKillPanels[i])
            {
                eCurrentKill = (eKill)i;
                break;
            }
        }
        switch (eCurrentKill)
        {
            case eKill.godly:
                ret = eShareType.godly;
                break;
            case eKill.moti:
                ret = eShareType.motikill;
                break;
            case eKill.penta:
                ret = eShareType.pentakill;
                break;
            case eKill.occur:
                ret = eShareType.occurkill;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Logs a click event and takes the count for the shown kill type: from the player's own record
    /// in free mode, or from the team result in team mode. In any other mode the count stays 0.
    /// </summary>
    void OnShareBtn(GameObject go)
    {
        eKill eCurrentKill = GetCurrentKillSate();
        if (eCurrentKill != eKill.nor)
        {
            eShareType type = eShareType.max;
            uint num = 0;
            switch (eCurrentKill)
            {
                case eKill.godly:
                    MySkyNet.OnDlogCustomEvent("supergod-share-click", string.Empty, string.Empty, string.Empty);
                    type = eShareType.godly;
                    if (m_gameMode == GameMode.FreeMode)
                    {
                        num = mSelfInfo.godlyNum;
                    }
                    else if (m_gameMode == GameMode.TeamBattleMode)
                    {
                        num = m_TeamGameOverInfo.godlyNum;
                    }
                    break;
                case eKill.penta:
                    MySkyNet.OnDlogCustomEvent("fivekill-share-click", string.Empty, string.Empty, string.Empty);
                    type = eShareType.pentakill;
                    if (m_gameMode == GameMode.FreeMode)
                    {
                        num = mSelfInfo.pentaKillNum;
                    }
                    else if (m_gameMode == GameMode.TeamBattleMode)
                    {
                        num = m_TeamGameOverInfo.pentaKillNum;
                    }
                    break;
                case eKill.occur:
                    MySkyNet.OnDlogCustomEvent("fourkill-share-click", string.Empty, string.Empty, string.Empty);
                    type = eShareType.occurkill;
                    if (m_gameMode == GameMode.FreeMode)
                    {
                        num = mSelfInfo.occurkillNum;
                    }
                    else if (m_gameMode == GameMode.TeamBattleMode)
                    {
                        num = m_TeamGameOverInfo.occurkillNum;
                    }
                    break;
                case eKill.moti:
                    MySkyNet.OnDlogCustomEvent("threekill-share-click", string.Empty, string.Empty, string.Empty);
                    type = eShareType.motikill;
                    if (m_gameMode == GameMode.FreeMode)
                    {
                        num = mSelfInfo.motikillNum;
                    }
                    else if (m_gameMode == GameMode.TeamBattleMode)
                    {
                        num = m_TeamGameOverInfo.motikillNum;
                    }
                    break;
            }
            // The loading image stays open until the share URL callback arrives.
            mLoadingImg.Open(null);
            // The kill type and count are passed to the URL request; the callback opens ShareUI
            // with the URL and the kill state.
            GlobalData.playerData.GetCurrentShareUrl(url =>
            {
                mLoadingImg.Close();
                ShareUI shareUI = MyWndManager.Instance.Open<ShareUI>(MyWndID.ShareUI, type, url, eCurrentKill);
                shareUI.SetShowParam(GlobalData.playerData.GetShareName());
            }, type, num);
        }
    }

    void Move(bool isNext)
    {
        // Drags do nothing when only one panel exists or while a slide is still animating.
        if (!isDrag || mLimitTriggerImage.activeSelf)
            return;
        if (!isNext)
        {
            OnPreBtn(null);
        }
        else
        {
            OnNextBtn(null);
        }

    }

    void OnPreBtn(GameObject go)
    {
        // Returns at the first panel, so navigation stops at the ends rather than wrapping.
        if (mShowIndex <= 0)
            return;
        int currentIndex = mShowIndex;
        mShowIndex--;
        mShowIndex = mShowIndex < 0 ? mShowKillPanels.Count - 1 : mShowIndex;
        // isPre = true makes the incoming panel slide in from the left and the old one leave to
        // the right.
        RefreshKillPanel(mShowIndex, currentIndex, true);
        RefreshMoveBtn();
    }

    void OnNextBtn(GameObject go)
    {
        // Returns at the last panel, so the index never passes Count - 1.
        if (mShowIndex >= mShowKillPanels.Count - 1)
            return;
        int currentIndex = mShowIndex;
        mShowIndex++;
        mShowIndex = mShowIndex >= mShowKillPanels.Count ? 0 : mShowIndex;
        RefreshKillPanel(mShowIndex, currentIndex, false);
        RefreshMoveBtn();
    }

    /// <summary>
    /// Hides the previous button on the first panel and the next button on the last.
    /// </summary>
    void RefreshMoveBtn()
    {
        mPreBtn.gameObject.SetActive(mShowIndex > 0);
        mNextBtn.gameObject.SetActive(mShowIndex < mShowKillPanels.Count - 1);
    }

    /// <summary>
    /// gameOverData must be a GameOver_STC in free mode and a TeamGameOver_STC in team mode, or the
    /// casts throw.
    /// </summary>
    public void OpenSamllResultPanel(GameMode mode, object gameOverData)
    {
       
        mSmallResultPanel.SetActive(true);
        m_gameMode = mode;
        uint rank = 0;
        uint killNum = 0;
        uint area = 0;
        if (m_gameMode == GameMode.FreeMode)
        {
            mGostc = (GameOver_STC)gameOverData;
            // Free-mode rank is the player's list position plus one; the third entry gives rank 3.
            // If no user id matches, rank, kills and area show 0 and mSelfInfo is not assigned.
            for (int i = 0; i < mGostc.infos.Count; ++i)
            {
                GameOverInfo info = mGostc.infos[i];
                if (info.userId == NetWorkManager.onlyUserName)
                {
                    rank = (uint)(i + 1);
                    mSelfInfo = info;
                    killNum = info.killNumber;
                    area = info.gridNum;
                    break;
                }
            }
        }
        else if (m_gameMode == GameMode.TeamBattleMode)
        {
            // Team mode takes the rank from the team record. The outer loop stops once the player
            // is found in any team.
            m_TeamGameOverInfo = (TeamGameOver_STC)gameOverData;
            for (int i = 0; i < m_TeamGameOverInfo.infos.Count; ++i)
            {
                bool isFind = false;
                TeamGameOverTeamInfo teamInfo = m_TeamGameOverInfo.infos[i];
                for (int j = 0; j < teamInfo.playerInfos.Count; ++j)
                {
                    if (teamInfo.playerInfos[j].userId == NetWorkManager.onlyUserName)
                    {
                        rank = teamInfo.rank;
                        killNum = teamInfo.playerInfos[j].killNumber;
                        area = teamInfo.playerInfos[j].gridNum;
                        m_selfTeamGameOverInfo = teamInfo.playerInfos[j];
                        isFind = true;
                        break;
                    }
                }
                if (isFind)
                {
                    break;
                }
            }
        }
        mRankLabel.text = string.Empty + rank;
        mKillLabel.text = string.Empty + killNum;
        mAreaLabel.text = string.Empty + area;
        RefreshSamllMultiLanguage();
        // The continue button stays hidden until the panel's current animation clip has played
        // once.
        mSamllResultCloseBtn.gameObject.SetActive(false);
        Animator sumubi = mSmallResultPanel.GetComponent<Animator>();
        // Requires an Animator on the panel with a clip playing on layer 0; otherwise the [0]
        // index fails.
        float time = sumubi.GetCurrentAnimatorClipInfo(0)[0].clip.length;
        MyTimer.Instance.AddTimer(time, () =>
        {
            mSamllResultCloseBtn.gameObject.SetActive(true);
        }, false);
        mLoadingImg.Close();
    }

    void CloseSamellResultPanel()
    {
        mSmallResultPanel.SetActive(false);
    }

    /// <summary>
    /// currentIndex -1 means the first display, with no animation. Otherwise the new panel tweens
    /// to the centre over 0.5 s while the old one tweens out the other side. A timer then hides the
    /// old panel, lifts the drag block and re-enables the effect object.
    /// </summary>
    void RefreshKillPanel(int showIndex, int currentIndex = -1, bool isPre = false)
    {
        //装载界面
        mEffectobj.SetActive(false);
        mShowKillPanels[showIndex].SetActive(true);
        if (currentIndex != -1)
        {
            mLimitTriggerImage.SetActive(true);
            Vector3 begin = isPre == true ? leftPos : rightPos;
            uTools.uTweenPosition.Begin(mShowKillPanels[showIndex], begin, centerPos, 0.5f,0);
            Vector3 end = isPre == true ? rightPos : leftPos;
            uTools.uTweenPosition.Begin(mShowKillPanels[currentIndex], centerPos, end, 0.5f,0);
            MyTimer.Instance.AddTimer(0.5f, () =>
            {
                mShowKillPanels[currentIndex].SetActive(false);
                mLimitTriggerImage.SetActive(false);
                mEffectobj.SetActive(true);
            },true);
        }

        eKill eCurrentKillState = GetCurrentKillSate();
        if (eCurrentKillState != eKill.nor)
        {
            // The show event for each kill type is logged only the first time its panel appears.
            if (!mKillPanelsShowDlog[(int)eCurrentKillState])
            {
                switch (eCurrentKillState)
                {
                    case eKill.godly:
                        MySkyNet.OnDlogCustomEvent("supergod-share-show", string.Empty, string.Empty, string.Empty);
                        break;
                    case eKill.penta:
                        MySkyNet.OnDlogCustomEvent("fivekill-share-show", string.Empty, string.Empty, string.Empty);
                        break;
                    case eKill.occur:
                        MySkyNet.OnDlogCustomEvent("fourkill-share-show", string.Empty, string.Empty, string.Empty);
                        break;
                    case eKill.moti:
                        MySkyNet.OnDlogCustomEvent("threekill-share-show", string.Empty, string.Empty, string.Empty);
                        break;
                }
                mKillPanelsShowDlog[(int)eCurrentKillState] = true;
            }
        }
    }

    void OpenKillResultPanel()
    {
        uint godlyCount = 0;
        uint pentakillCount = 0;
        uint occurrencekillCount = 0;
        uint motikillCount = 0;
        uint area = 0;
        uint killNum = 0;
        // In team mode the multi-kill counts come from the team result, while area and kills come
        // from the player's own team record.
        if (m_gameMode == GameMode.FreeMode)
        {
            godlyCount = mSelfInfo.godlyNum;
            pentakillCount = mSelfInfo.pentaKillNum;
            occurrencekillCount = mSelfInfo.occurkillNum;
            motikillCount = mSelfInfo.motikillNum;
            area = mSelfInfo.gridNum;
            killNum = mSelfInfo.killNumber;
        }
        else if (m_gameMode == GameMode.TeamBattleMode)
        {
            godlyCount = m_TeamGameOverInfo.godlyNum;
            pentakillCount = m_TeamGameOverInfo.pentaKillNum;
            occurrencekillCount = m_TeamGameOverInfo.occurkillNum;
            motikillCount = m_TeamGameOverInfo.motikillNum;
            area = m_selfTeamGameOverInfo.gridNum;
            killNum = m_selfTeamGameOverInfo.killNumber;
        }
        
        bool isShowGodlyPanel = godlyCount != 0;
        bool isShowPentakillPanel = pentakillCount != 0;
        bool isShowOccurrencekillPanel = occurrencekillCount != 0;
        bool isShowMotikillPanel = motikillCount != 0;
        if (isShowGodlyPanel || isShowPentakillPanel || isShowOccurrencekillPanel || isShowMotikillPanel)
        {
            mKillResultPanel.SetActive(true);

            for (int i = 0; i < mKillPanels.Length; ++i)
            {
                mKillPanels[i].SetActive(false);
            }
            mShowKillPanels.Clear();

            // Godly is added independently, but penta, occur and moti are an else-if chain, so at
            // most one of them is shown: the first non-zero one. With godly 1, penta 0, occur 2
            // and moti 3, the panels are godly and occur, and isDrag is true.
            if (isShowGodlyPanel)
            {
                mShowKillPanels.Add(mKillPanels[0]);
            }
            if (isShowPentakillPanel)
            {
                mShowKillPanels.Add(mKillPanels[1]);
            }
            else if (isShowOccurrencekillPanel)
            {
                mShowKillPanels.Add(mKillPanels[2]);
            }
            else if (isShowMotikillPanel)
            {
                mShowKillPanels.Add(mKillPanels[3]);
            }
            mShowIndex = 0;
            int showPanelCount = mShowKillPanels.Count;
            isDrag = showPanelCount > 1;
            // All four labels are filled even for hidden panels. Each backing rect is widened to
            // the text's preferred width plus 100.
            mKillLabels[0].text = string.Empty + string.Format(LanguageTextManager.GetString("IDS_SHARE_MYLENGARY"),godlyCount);
            mKillTransfroms[0].sizeDelta = new Vector2(mKillLabels[0].preferredWidth + 100, mKillLabels[0].preferredHeight);
            mKillLabels[1].text = string.Empty + string.Format(LanguageTextManager.GetString("IDS_SHARE_MYPENTAKILL"),pentakillCount);
            mKillTransfroms[1].sizeDelta = new Vector2(mKillLabels[1].preferredWidth + 100, mKillLabels[1].preferredHeight);
            mKillLabels[2].text = string.Empty + string.Format(LanguageTextManager.GetString("IDS_SHARE_MYULTRAKILL"),occurrencekillCount);
            mKillTransfroms[2].sizeDelta = new Vector2(mKillLabels[2].preferredWidth + 100, mKillLabels[2].preferredHeight);
            mKillLabels[3].text = string.Empty + string.Format(LanguageTextManager.GetString("IDS_SHARE_MYTRIPLEKILL"),motikillCount);
            mKillTransfroms[3].sizeDelta = new Vector2(mKillLabels[3].preferredWidth + 100, mKillLabels[3].preferredHeight);

            // Earlier slide tweens may have left the first panel off-centre, so it is placed at
            // centre before showing.
            mShowKillPanels[mShowIndex].transform.localPosition = centerPos;
            RefreshKillPanel(mShowIndex);
            mLimitTriggerImage.SetActive(false);

            ScreenShot.Instance.SetKillData(area, killNum);

            mEffectobj.SetActive(true);
            RefreshMoveBtn();
            MiroToActivityData activityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
            bool isShareAvailable = activityData.isActivityAvaible(10013.ToString());
            // The share button appears only when the activity data reports the given activity as
            // available.
            mShareBtn.gameObject.SetActive(isShareAvailable);
            mShareKillClose_text.text = LanguageTextManager.GetString("IDS_CONTINUE");
            // Called after the panel is active so the first-share marker is set right away instead
            // of waiting for a shareDataCallBack event.
            RefreshShareData(null);
        }
        else
        {
            OnKillResultCloseBtn(null);
        }
    }

    void CloseKillResultPanel()
    {
        mKillResultPanel.SetActive(false);
    }

    void RefreshSamllMultiLanguage()
    {
        mSamllTitle_Text.text = LanguageTextManager.GetString("IDS_SUMUI_TITLE");
        mSamllClose_Text.text = LanguageTextManager.GetString("IDS_SUMUI_CONTINUE");
        // The rank caption switches to the team-rank string in team battle mode.
        if (m_gameMode == GameMode.FreeMode)
        {
            mSamllRank_Text.text = LanguageTextManager.GetString("IDS_SUMUI_RANK");
        }
        else if (m_gameMode == GameMode.TeamBattleMode)
        {
            mSamllRank_Text.text = LanguageTextManager.GetString("IDS_TEAMMATCH_TEAMRANK");
        }
        mSamllKill_Text.text = LanguageTextManager.GetString("IDS_SUMUI_KILL");
        mSamllArea_Text.text = LanguageTextManager.GetString("IDS_SUMUI_BLOCK");
    }
}
