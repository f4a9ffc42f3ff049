/*
 * Shows the rank result after a match and animates the change from the old rank to the new one.
 * When grading data is ready, Refresh draws the old rank. CalculateRankData then turns the star
 * difference and the queued score gains into a queue of RankDataTemple steps. The AnimHandle
 * coroutine drains that queue one step at a time, moving stars, swapping level or group badges and
 * filling the score slider. The current* fields hold the running rank while the queue is built,
 * and m_maxStar and scoreShow carry display state between SetPlayerInfoState, SetSlider and the
 * coroutine. Close stops the coroutine, clears the queue and resets the stored old rank data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using uTools;
using System;
using System.Collections;

/// <summary>
/// Kinds of animation step: star adds or removes stars, level and group change the rank badge,
/// score fills the slider, and starLevelUpAnim flies a star along m_starMovePath to the slot it
/// will fill.
/// </summary>
public enum eRankSettlememtType
{
    group,
    star,
    level,
    score,
    starLevelUpAnim,
}

public class RankSettlementUI : MyWndBase
{
    #region Param
    [SerializeField] private GameObject m_root;
    [SerializeField] private Text m_topTips;
    [SerializeField] private Text m_bottomTips;
    [SerializeField] private Text m_rankTitle;
    [SerializeField] private Image m_rankImage;
    [SerializeField] private Image m_rankLevelImage;
    [SerializeField] private Button m_continueButton;
    [SerializeField] private Button m_shareButton;
    [SerializeField] private Button m_helpButton;
    [SerializeField] private Text m_continueButtonTxt;
    [SerializeField] private Text m_shareButtonTxt;
    [SerializeField] private Text m_helpButtonTxt;
    [SerializeField] private Slider m_slider;
    [SerializeField] private Text m_sliderTitle;
    [SerializeField] private Text m_sliderTxt;
    [SerializeField] private GameObject m_content;

    [SerializeField] private GameObject m_starRoot;
    [SerializeField] private GameObject m_iconRoot;
    [SerializeField] private uTweener m_iconTween;
    /// <summary>
    /// Bezier mover for the flying star; AnimHandle sets its end point p3 before each
    /// starLevelUpAnim step.
    /// </summary>
    [SerializeField] private MyBezierMove m_starMovePath;

    /// <summary>
    /// Shown instead of the star row in the king group, where the star count is shown as a number
    /// through SetKingText.
    /// </summary>
    [SerializeField] private RankSettltmentStarContent m_kingContent;

    public GameObject mFristShareObj;
    public uTweener m_starRootTween;
    public uTweenScale m_bottomTipsTween;
    public uTweenAlpha m_bottomTipsAlphaTween;
    /// <summary>
    /// Star widgets indexed by position in the row; widget i is lit when the star count is above i.
    /// </summary>
    public RankSettltmentStarContent[] m_starContent;
    /// <summary>
    /// Layout slots for rows with an odd star count (single) and an even one (double); a row of
    /// maxStar stars starts at slot 2 - maxStar/2.
    /// </summary>
    public RectTransform[] m_starSinglePos;
    public RectTransform[] m_starDoublePos;
    private RankInfoIconContent m_rankInfoIconContent;

    /// <summary>
    /// Animation steps built by CalculateRankData, consumed in order by AnimHandle and cleared by
    /// Close.
    /// </summary>
    private Queue<RankDataTemple> m_animQueue = new Queue<RankDataTemple>();

    /// <summary>
    /// Running rank and score while CalculateRankData walks from the old rank to the new one; each
    /// queued step records them as they stand after that step.
    /// </summary>
    private int currentGroup, currentLevel, currentStar, currentScore;
    private int currentAnimGroup, currentAnimLevel, currentAnimStar, currentAnimScore;

    [SerializeField] private ParticleSystem m_lightParticle;

    private bool isReadyToOpenRankSettlementUI = false;

    private GradingData m_gradingData;
    #endregion

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_continueButton, my_UiEventType.click, OnClickContinueButton);
        MyUIEventListener.AddEventLister(m_shareButton, my_UiEventType.click, OnClickShareButton);
        MyUIEventListener.AddEventLister(m_helpButton, my_UiEventType.click, OnClickHelpButton);
    }

    public override void RegisteEvent()
    {
        // This handler is how a panel opened before the data arrived gets drawn.
        EventManager.Instance.RegisteEvent(EventType.RefreshGradingDataChange, RefreshGradingDataChange);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.RefreshGradingDataChange, RefreshGradingDataChange);
    }

    /// <summary>
    /// Shows the first-share marker only when the grading share type still allows a first share,
    /// and restarts its scale tween if it has one. Runs on every Refresh and on each
    /// shareDataCallBack event.
    /// </summary>
    private void RefreshShareData(object obj)
    {
        mFristShareObj.SetActive(GlobalData.IsCanFristShare(eShareType.danGrading));
        uTweenScale m_shareUiComAnim = mFristShareObj.GetComponent<uTweenScale>();
        if (m_shareUiComAnim != null)
        {
            m_shareUiComAnim.ResetToBeginning();
            m_shareUiComAnim.Play();
        }
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
        // The grading data is fetched once here and reused by every later Open.
        m_gradingData = GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // hasGotData chooses between drawing now and showing a loading image; in the second case
        // RefreshGradingDataChange draws the panel when the data change event fires.
        if (m_gradingData.hasGotData)
        {
            m_root.SetActive(true);
            Refresh();
        }
        else
        {
            m_root.SetActive(false);
            loadingImg.Open();
        }
        
    }

    private void Refresh()
    {
        // Cleared at once, so a later Open takes the loading path until the flag is set again.
        m_gradingData.hasGotData = false;

        #region Data
        // Both sets of running values start at the old rank; CalculateRankData advances
        // currentGroup, currentLevel, currentStar and currentScore from here.
        currentGroup = m_gradingData.oldGroup;
        currentLevel = m_gradingData.oldLevel;
        currentStar = m_gradingData.oldStar;
        currentScore = m_gradingData.oldScore;

        currentAnimGroup = m_gradingData.oldGroup;
        currentAnimLevel = m_gradingData.oldLevel;
        currentAnimStar = m_gradingData.oldStar;
        currentAnimScore = m_gradingData.oldScore;
        #endregion

        InitContent();
        m_starMovePath.Init();
        m_starMovePath.gameObject.SetActive(false);
        m_content.SetActive(true);
        // The panel first shows the old rank and score; AnimHandle then moves it toward the new
        // ones.
        SetPlayerInfoState(m_gradingData.oldGroup, m_gradingData.oldLevel, m_gradingData.oldStar);

        SetSlider(m_gradingData.oldScore);

        #region UI Show
        // CalculateRankData must run first, since RefreshAfterCalculate reads the m_nativeStarAdd
        // it sets.
        CalculateRankData();
        RefreshAfterCalculate();
        #endregion

        // Started by name so that StopCoroutine with the same name in Close can stop it; Unity's
        // string overload only stops coroutines that were started by string.
        StartCoroutine("AnimHandle");

        m_lightParticle.Play();

        CloseLoadingImg();

        RefreshShareData(null);
        MiroToActivityData mMirotoActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The share button is shown only while the activity with this id is available.
        bool isActivityAvaible = mMirotoActivityData.isActivityAvaible(10026.ToString());
        if (isActivityAvaible)
        {
            m_shareButton.gameObject.SetActive(true);
        }
        else
        {
            m_shareButton.gameObject.SetActive(false);
        }

        // Registered on each Refresh and removed again in Close.
        EventManager.Instance.RegisteEvent(EventType.shareDataCallBack, RefreshShareData);
        MySkyNet.OnDlogCustomEvent("grading-share-show", string.Empty, string.Empty, string.Empty);
    }

    private void RefreshGradingDataChange(object mess = null)
    {
        m_root.SetActive(true);
        loadingImg.Close();
        Refresh();
    }

    #region Logic
    private void RefreshAfterCalculate()
    {
        // rankId 0 gets the friendly title with no tier number. Otherwise the sign of
        // m_nativeStarAdd picks win, draw or lose. That value has the score-wrap star taken out,
        // so a star gained only through score overflow gives the draw title.
        if (m_gradingData.rankId != 0)
        {
            if (m_nativeStarAdd > 0)
            {
                m_topTips.text = string.Format(LanguageTextManager.GetString("IDS_GRADING_TIERTITLE_WIN"), m_gradingData.rankId.ToString());
            }
            else if (m_nativeStarAdd == 0)
            {
                m_topTips.text = string.Format(LanguageTextManager.GetString("IDS_GRADING_TIERTITLE_DRAW"), m_gradingData.rankId.ToString());
            }
            else
            {
                m_topTips.text = string.Format(LanguageTextManager.GetString("IDS_GRADING_TIERTITLE_LOSE"), m_gradingData.rankId.ToString());
            }
        }
        else
        {
            m_topTips.text = LanguageTextManager.GetString("IDS_GRADING_TIERTITLE_FRIENDLY");
        }
        m_bottomTips.text = string.Empty;
    }

    /// <summary>
    /// Signed star change without the score-wrap star, set by CalculateRankData and read by
    /// RefreshAfterCalculate.
    /// </summary>
    private int m_nativeStarAdd;

    /// <summary>
    /// Fills m_animQueue with the steps that lead from the old rank and score to the new ones. The
    /// star part walks the star difference level by level, queuing partial star steps and level or
    /// group changes. The score part then replays each queued score gain, turning every pass
    /// through 100 points into a flying star and one extra star.
    /// </summary>
    private void CalculateRankData()
    {
        #region Calculate
        // Difference in total stars between the new and the old rank, as counted by GetTotleStar.
        int nativeStarAdd = (m_gradingData.GetTotleStar(m_gradingData.group, m_gradingData.level, m_gradingData.star)
             - (m_gradingData.GetTotleStar(m_gradingData.oldGroup, m_gradingData.oldLevel, m_gradingData.oldStar)));

        // A new score below the old one means the score wrapped past 100. The score loop below
        // queues a star for that wrap, so one star is taken out here to keep it from being counted
        // twice.
        int subScoreStar = m_gradingData.oldScore > m_gradingData.score ? 1 : 0;

        m_nativeStarAdd = nativeStarAdd - subScoreStar;
        var animStar = m_nativeStarAdd;
        int starToNextLevel = m_gradingData.GetStarToNextLevel(m_gradingData.oldGroup, m_gradingData.oldLevel, m_gradingData.oldStar);

        // Despite its name, level holds the number of stars in the current level; the losing
        // branch treats it as the stars that can still be removed before dropping a level.
        int level = m_gradingData.oldStar;
        // Gains climb level by level. Example: if GetStarToNextLevel gives 2 and animStar is 3,
        // the loop queues +2 stars and a level or group change, then +1 is queued after the loop.
        // With animStar exactly 2 the loop is skipped and the stars fill the level without a
        // promotion.
        if (m_nativeStarAdd > 0)
        {
            while (animStar > starToNextLevel)
            {
                animStar -= starToNextLevel;

                currentStar += starToNextLevel;
                m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.star, starToNextLevel, currentGroup, currentLevel, currentStar));

                // Level 1 is the top level of a group, so promoting from it moves to group + 1 at
                // its lowest level. That level's number equals how many of oneLevel, twoLevel and
                // threeLevel are nonzero.
                if (currentLevel == 1)
                {
                    RankDetailEntry nextLevelRankEntry = m_gradingData.TryGetEntry(currentGroup + 1);
                    if (nextLevelRankEntry != null)
                    {
                        currentGroup += 1;
                        int localLevel = 0;
                        if (nextLevelRankEntry.oneLevel != 0)
                        {
                            localLevel = localLevel + 1;
                        }
                        if (nextLevelRankEntry.twoLevel != 0)
                        {
                            localLevel = localLevel + 1;
                        }
                        if (nextLevelRankEntry.threeLevel != 0)
                        {
                            localLevel = localLevel + 1;
                        }
                        currentLevel = localLevel;

                        currentStar = 0;
                        // The count is always 1 here, since the loop condition keeps animStar
                        // above starToNextLevel before the subtraction.
                        m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.group, (animStar > 0) ? 1 : -1, currentGroup, currentLevel, currentStar));
                    }
                    else
                    {
                        Debug.Log("rank is Max!");
                        // At the top group the loop stops, and the remaining stars are queued in
                        // the current level after the loop.
                        break;
                    }
                }
                else
                {
                    currentLevel -= 1;
                    currentStar = 0;
                    m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.level, (animStar > 0) ? 1 : -1, currentGroup, currentLevel, currentStar));
                }
                // Recomputed for the new position, where every promotion starts at 0 stars.
                starToNextLevel = m_gradingData.GetStarToNextLevel(currentGroup, currentLevel, currentStar);
            }
            currentStar += animStar;
            if(animStar != 0)
            {
                m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.star, animStar, currentGroup, currentLevel, currentStar));
            }
        }
        else 
        {
            // Losses, and a zero change, go down. While more stars must go than the level holds,
            // those stars are removed and the rank drops. Example: with 1 star, animStar -2 and
            // IsMaxRanklevel false, the loop queues -1 and steps to level + 1 filled to its
            // GetLevelMaxStar, say 3. After the loop it queues -1, leaving 2 stars.
            while (-animStar > level)
            {
                // A level with 0 stars drops without a star step.
                if(level != 0)
                {
                    animStar += level;
                    m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.star, -level, currentGroup, currentLevel, currentStar));
                }
                // When IsMaxRanklevel reports true, the drop leaves the group. The lower group is
                // entered at its first nonzero level among oneLevel, twoLevel and threeLevel, with
                // that level's full star count.
                if (m_gradingData.IsMaxRanklevel(currentGroup, currentLevel))
                {
                    RankDetailEntry lastRankEntry = m_gradingData.TryGetEntry(currentGroup - 1);
                    if (lastRankEntry != null)
                    {
                        currentGroup -= 1;
                        int localLevel = 0;
                        int localStar = 0;
                        if (lastRankEntry.oneLevel != 0)
                        {
                            localLevel = localLevel + 1;
                            localStar = lastRankEntry.oneLevel;
                        }
                        else if (lastRankEntry.twoLevel != 0)
                        {
                            localLevel = localLevel + 2;
                            localStar = lastRankEntry.twoLevel;
                        }
                        else if (lastRankEntry.threeLevel != 0)
                        {
                            localLevel = localLevel + 3;
                            localStar = lastRankEntry.threeLevel;
                        }
                        currentLevel = localLevel;

                        level = currentStar = localStar;
                        // The count is always -1 in this branch, as the loop runs only while
                        // animStar is negative.
                        m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.group, (animStar > 0) ? 1 : -1, currentGroup, currentLevel, currentStar));
                    }
                    else
                    {
                        Debug.Log("rank is Min!");
                        // At the lowest group the loop stops, and the rest of the loss is applied
                        // in the current level.
                        break;
                    }
                }
                else
                {
                    currentLevel += 1;
                    level = currentStar = m_gradingData.GetLevelMaxStar(currentGroup, currentLevel);
                    m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.level, (animStar > 0) ? 1 : -1, currentGroup, currentLevel, currentStar));
                }
            }
            currentStar += animStar;
            // Unlike the gain branch, this step is queued even when animStar is 0, so a drawn
            // match still gets one star step.
            m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.star, animStar, currentGroup, currentLevel, currentStar));
        }
        #endregion

        // Entries are dequeued from the grading data's own scoreQueue, so it is empty after this
        // loop.
        var temple = m_gradingData.scoreQueue;
        while (temple.Count != 0)
        {
            var data = temple.Dequeue();

            #region Logic

            // A gain that keeps the score under 100 becomes one score step; a zero gain adds no
            // step.
            bool isMax = (currentScore + data.count) >= 100;
            if (!isMax)
            {
                if(data.count != 0)
                {
                    m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.score, data.count, currentGroup, currentLevel, currentStar, data.tips));
                }
                
                currentScore += data.count;
            }
            else
            {
                // A gain reaching 100 is split at the wrap. Example: score 80 and count 30 give
                // firstCount 20, sencondCount 10 and a new score of 10.
                int firstCount = 100 - currentScore;
                int sencondCount = data.count - firstCount;
                currentScore = (currentScore + data.count - 100);

                if (firstCount != 0)
                {
                    m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.score, firstCount, currentGroup, currentLevel, currentStar, data.tips));
                }

                // If the current level is already full (starToNextLevel 0) outside the king group,
                // the rank is promoted first so the extra star lands in the new level.
                starToNextLevel = m_gradingData.GetStarToNextLevel(currentGroup, currentLevel, currentStar);
                if (currentGroup != m_gradingData.kingGroup && starToNextLevel == 0)
                {
                    if (currentLevel == 1)
                    {
                        RankDetailEntry nextLevelRankEntry = m_gradingData.TryGetEntry(currentGroup + 1);
                        if (nextLevelRankEntry != null)
                        {
                            currentGroup += 1;
                            int localLevel = 0;
                            if (nextLevelRankEntry.oneLevel != 0)
                            {
                                localLevel = localLevel + 1;
                            }
                            if (nextLevelRankEntry.twoLevel != 0)
                            {
                                localLevel = localLevel + 1;
                            }
                            if (nextLevelRankEntry.threeLevel != 0)
                            {
                                localLevel = localLevel + 1;
                            }
                            currentLevel = localLevel;

                            currentStar = 0;
                            m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.group, 1, currentGroup, currentLevel, currentStar));
                        }
                        else
                        {
                            Debug.Log("score rank is Max!");
                        }
                    }
                    else
                    {
                        currentLevel -= 1;
                        currentStar = 0;
                        m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.level, 1, currentGroup, currentLevel, currentStar));
                    }
                }

                // The flying star is queued before the +1 star step, so its animation starts
                // before the star lights; its star field still holds the count before the gain.
                m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.starLevelUpAnim, 0, currentGroup, currentLevel, currentStar));
                currentStar += 1;
                m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.star, 1, currentGroup, currentLevel, currentStar));

                if (sencondCount != 0)
                {
                    // The rest of the gain after the wrap is queued without tips.
                    m_animQueue.Enqueue(new RankDataTemple(eRankSettlememtType.score, sencondCount, currentGroup, currentLevel, currentStar));
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Plays the queued steps after a one-second delay. preTemple is the previous step, starting at
    /// the old rank, and its star count tells where the next stars appear or vanish. Each step
    /// waits 1.5 s, or 1.1 s after a score step, but only one frame when a starLevelUpAnim comes
    /// next.
    /// </summary>
    IEnumerator AnimHandle()
    {
        yield return new WaitForSeconds(1);
        RankDataTemple preTemple = new RankDataTemple(eRankSettlememtType.star, 0, m_gradingData.oldGroup, m_gradingData.oldLevel,
                                                                                m_gradingData.oldStar);

        while (m_animQueue.Count > 0)
        {
            var temple = m_animQueue.Dequeue();
            // Peeked before the step plays, to pick the wait that follows it.
            bool nextTempleIsStarLevelUpAnim = m_animQueue.Count > 0 && m_animQueue.Peek().type == eRankSettlememtType.starLevelUpAnim;
            if (temple.type == eRankSettlememtType.starLevelUpAnim)
            {
                if (temple.group == m_gradingData.kingGroup)
                {
                    m_starMovePath.myBezier.p3 = m_kingContent.transform.position;
                }
                else
                {
                    // The flight targets the slot of the previous step's star count. The star that
                    // lands there is the next one to be filled. The slot index applies the same
                    // layout offset and slot table that SetPlayerInfoState uses.
                    int slotIndex = (2 - m_maxStar / 2) + preTemple.star;
                    RectTransform[] slotTable = (m_maxStar % 2 == 1) ? m_starSinglePos : m_starDoublePos;
                    m_starMovePath.myBezier.p3 = slotTable[slotIndex].transform.position;
                }
                PlayStarMove();
            }
            if (temple.type == eRankSettlememtType.star)
            {
                // In the king group stars are a number, so the counter is set and the step ends
                // after a one-second wait.
                if (temple.group == m_gradingData.kingGroup)
                {
                    m_kingContent.SetKingText(temple.star);
                    preTemple = temple;
                    yield return new WaitForSeconds(1f);
                    continue;
                }
                // Gains light slots from preTemple.star upward. Example: 2 stars before and count
                // 2 play the born animation on slots 2 and 3.
                if(temple.count > 0)
                {
                    SoundManager.Instance.PlaySoundEffect("Star+");
                    for (int i = 0; i < temple.count; i++)
                    {
                        int index = (preTemple.star + i);
                        m_starContent[index].PlayBornStarAnim();
                    }
                }
                else if(temple.count < 0)
                {
                    SoundManager.Instance.PlaySoundEffect("Star-");

                    // Losses clear the slots just below preTemple.star. Example: 3 stars before
                    // and count -2 play the die animation on slots 1 and 2.
                    for (int i = temple.count; i < 0; i++)
                    {
                        int index = (preTemple.star + i);
                        m_starContent[index].PlayDieStarAnim();
                    }
                }
            }

            // A level change fades out each visible star with a 0.1 s stagger and replays the
            // badge tween. It then redraws the row for the new level and resets every star widget.
            // m_maxStar is the old level's size until SetPlayerInfoState replaces it.
            if(temple.type == eRankSettlememtType.level)
            {
                for (int i = 0; i < m_starContent.Length; i++)
                {
                    if(m_maxStar > i)
                    {
                        m_starContent[i].PlayDieMove();
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                yield return new WaitForSeconds(0.6f);
                m_iconTween.PlayForward();
                yield return new WaitForSeconds(0.05f);
                m_lightParticle.Play();

                SetPlayerInfoState(temple.group, temple.level, temple.star);
                
                for (int i = 0; i < m_starContent.Length; i++)
                {
                    m_starContent[i].Reset();
                }
                if (temple.count > 0)
                {
                    SoundManager.Instance.PlaySoundEffect("Division+");
                }
                else
                {
                    SoundManager.Instance.PlaySoundEffect("Division-");
                }
            }

            #region 检测星数是否有移动
            // Same sequence for a group change, with the particle and the redraw after the sound.
            // When the row being left is the king group, m_maxStar is 0, so no stars fade.
            if(temple.type == eRankSettlememtType.group)
            {
                for (int i = 0; i < m_starContent.Length; i++)
                {
                    if(m_maxStar > i)
                    {
                        m_starContent[i].PlayDieMove();
                        yield return new WaitForSeconds(0.1f);
                    }
                }

                yield return new WaitForSeconds(0.6f);
                m_iconTween.PlayForward();
                yield return new WaitForSeconds(0.05f);

                for (int i = 0; i < m_starContent.Length; i++)
                {
                    m_starContent[i].Reset();
                }

                if(temple.count > 0)
                {
                    SoundManager.Instance.PlaySoundEffect("Division+");
                }
                else
                {
                    SoundManager.Instance.PlaySoundEffect("Division-");
                }
                m_lightParticle.Play();
                SetPlayerInfoState(temple.group, temple.level, temple.star);
            }
            #endregion

            if(temple.type == eRankSettlememtType.score)
            {
                // The score rises one point per frame; SetSlider turns 100 into 0, so the bar
                // empties as it fills.
                var additioin = temple.count;
                m_bottomTips.text = temple.tips;
                m_bottomTipsTween.ResetToBeginning();
                m_bottomTipsTween.PlayForward();
                m_bottomTipsAlphaTween.ResetToBeginning();
                m_bottomTipsAlphaTween.PlayForward();

                if (additioin != 0)
                {
                    SoundManager.Instance.PlaySoundEffect("Exp+");
                }
                while (additioin != 0)
                {
                    #region UI变化操作
                    additioin--;
                    SetSlider(scoreShow + 1);
                    yield return null;
                    #endregion
                }
                preTemple = temple;

                if (nextTempleIsStarLevelUpAnim)
                {
                    yield return null;
                }
                else
                {
                    yield return new WaitForSeconds(1.1f);
                }
            }
            else
            {
                preTemple = temple;
                if (nextTempleIsStarLevelUpAnim)
                {
                    yield return null;
                }
                else
                {
                    yield return new WaitForSeconds(1.5f);
                }
            }
        }
    }

    #endregion

    #region Left Top
    /// <summary>
    /// Hides the icon root and shows it again with its born tween, which restarts the badge
    /// animation on each Refresh.
    /// </summary>
    public void InitContent()
    {
        m_iconRoot.SetActive(false);

        PlayIconAnim();
    }
    #endregion

    #region Left Bottom

    public void PlayIconAnim()
    {
        PlayIconBornAnim();
    }

    public void PlayIconBornAnim()
    {
        m_iconRoot.SetActive(true);
        m_iconTween.PlayForward();
    }
    #endregion

    #region ButtonLogic
    /// <summary>
    /// Star count of the level last drawn by SetPlayerInfoState, or 0 in the king group; AnimHandle
    /// uses it for fading stars and for picking the slot table.
    /// </summary>
    private int m_maxStar;
    /// <summary>
    /// Draws a rank. It looks up the group's config entry, where the last match in the table wins.
    /// Level 1, 2 or any other value (taken as the third level) picks the star count and icon. The
    /// king group gets the counter; any other group gets a star row that is laid out and lit.
    /// </summary>
    public void SetPlayerInfoState(int group, int level, int star)
    {
        RankDetailEntry entry = null;
        if (entry == null)
        {
            RankDetailEntry[] rankdetailDataInfos = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
            for (int i = 0; i < rankdetailDataInfos.Length; i++)
            {
                if (group == rankdetailDataInfos[i].group)
                {
                    entry = rankdetailDataInfos[i];
                }
            }
        }
        int maxStar;
        string iconPath;

        if (level == 1)
        {
            maxStar = entry.oneLevel;
            iconPath = entry.oneLevelPath;
        }
        else if (level == 2)
        {
            maxStar = entry.twoLevel;
            iconPath = entry.twoLevelPath;
        }
        else
        {
            maxStar = entry.threeLevel;
            iconPath = entry.threeLevelPath;
        }

        m_maxStar = maxStar;

        if (group == m_gradingData.kingGroup)
        {
            m_starRoot.SetActive(false);
            m_kingContent.gameObject.SetActive(true);

            m_kingContent.SetKingText(star);

            m_maxStar = 0;
        }
        else
        {
            m_starRoot.SetActive(true);
            m_kingContent.gameObject.SetActive(false);

            // Rows are centred by the offset 2 - maxStar/2 into a slot table chosen by parity.
            // Example: 3 stars use single slots 1 to 3, and 4 stars use double slots 0 to 3.
            // Indexes past the table are skipped.
            bool isSingle = (maxStar % 2 == 1);
            if (isSingle)
            {
                for (int i = 0; i < maxStar; i++)
                {
                    int index = ((2 - maxStar / 2) + i);
                    if(index > m_starSinglePos.Length - 1)
                    {
                        continue;
                    }
                    RectTransform _m_starRectTransform = m_starContent[i].transform as RectTransform;
                    _m_starRectTransform.anchoredPosition3D = m_starSinglePos[index].anchoredPosition3D;
                    _m_starRectTransform.localRotation = m_starSinglePos[index].localRotation;
                }
            }
            else
            {
                for (int i = 0; i < maxStar; i++)
                {
                    int index = ((2 - maxStar / 2) + i);
                    if(index > m_starDoublePos.Length - 1)
                    {
                        continue;
                    }
                    RectTransform _m_starRectTransform = m_starContent[i].transform as RectTransform;
                    _m_starRectTransform.anchoredPosition3D = m_starDoublePos[index].anchoredPosition3D;
                    _m_starRectTransform.localRotation = m_starDoublePos[index].localRotation;
                }
            }

            for (int i = 0; i < m_starContent.Length; i++)
            {
                // Widgets at or beyond maxStar are hidden, and inside the row only the first star
                // of them are filled.
                m_starContent[i].gameObject.SetActive(maxStar > i);
                m_starContent[i].m_star.SetActive(star > i);
            }
        }

        string rankLevelString = string.Empty;
        for (int i = 0; i < level; i++)
        {
            rankLevelString += "I";
        }

        // The icon instance is reused when the group is unchanged.
        m_rankInfoIconContent = GetRankInfoIconContent(group);
        m_rankInfoIconContent.SetRankIconImage(iconPath, entry.effectPrefab);

        string name = LanguageTextManager.GetString(entry.name);
        m_rankTitle.text = string.Format(name, rankLevelString);
    }

    /// <summary>
    /// Keeps one icon instance. A different group destroys the old one, instantiates the entry's
    /// model under m_iconRoot and tags it with the group. Returns null when TryGetEntry finds no
    /// entry.
    /// </summary>
    private RankInfoIconContent GetRankInfoIconContent(int group)
    {
        if (m_rankInfoIconContent != null)
        {
            if(m_rankInfoIconContent.group == group)
            {
                return m_rankInfoIconContent;
            }
            else
            {
                Destroy(m_rankInfoIconContent.gameObject);
            }
        }

        RankDetailEntry entry = m_gradingData.TryGetEntry(group);
        if (entry != null)
        {
            GameObject obj = Instantiate(entry.model, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.SetParent(m_iconRoot.transform, false);
            RankInfoIconContent entry2 = obj.GetComponent<RankInfoIconContent>();

            entry2.group = group;

            return entry2;
        }

        return null;
    }

    public override void RefreshView()
    {
        base.RefreshView();
        m_helpButtonTxt.text = LanguageTextManager.GetString("IDS_GRADING_TIPS");
        m_continueButtonTxt.text = LanguageTextManager.GetString("IDS_CONTINUE");
        m_shareButtonTxt.text = LanguageTextManager.GetString("IDS_TITLEUI_SHARE");
        m_sliderTitle.text = LanguageTextManager.GetString("IDS_GRADING_SCORE");
    }
    #endregion

    #region 事件
    /// <summary>
    /// Stops the animation and clears pending steps, then resets the stored old rank data. It runs
    /// mCloseAction once and clears it, and removes the share callback added in Refresh.
    /// </summary>
    public override void Close()
    {
        base.Close();
        m_animQueue.Clear();
        StopCoroutine("AnimHandle");

        m_gradingData.ResetRankOldData();

        if (mCloseAction != null)
        {
            mCloseAction.Invoke();
            mCloseAction = null;
        }
        EventManager.Instance.RemoveEventHandel(EventType.shareDataCallBack, RefreshShareData);
    }

    public override void OnFocus()
    {
        base.OnFocus();
        m_content.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Losing focus moves the content 1000 units right, out of view; OnFocus puts it back at the
    /// origin.
    /// </summary>
    public override void LoseFocus()
    {
        base.LoseFocus();
        m_content.transform.localPosition = Vector3.right * 1000;
    }

    private void OnClickContinueButton(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// The share window opens only in the URL callback, after the loading image closes. It titles
    /// the share with the new group and level from the grading data, using the first matching
    /// config entry.
    /// </summary>
    private void OnClickShareButton(GameObject go)
    {
        MySkyNet.OnDlogCustomEvent("grading-share-click", string.Empty, string.Empty, string.Empty);
        ShowLoadingImg();
        GradingData gameData = GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);
        GlobalData.playerData.GetCurrentShareUrl((url) => 
        {
            CloseLoadingImg();
            ShareUI shareUI = MyWndManager.Instance.Open<ShareUI>(MyWndID.ShareUI, eShareType.danGrading, url);

            //Set Share Param
            RankDetailEntry entry = null;
            if (entry == null)
            {
                RankDetailEntry[] rankdetailDataInfos = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
                for (int i = 0; i < rankdetailDataInfos.Length; i++)
                {
                    if (gameData.group == rankdetailDataInfos[i].group)
                    {
                        entry = rankdetailDataInfos[i];
                        break;
                    }
                }
            }
            string rankLevelString = string.Empty;
            for (int i = 0; i < gameData.level; i++)
            {
                rankLevelString += "I";
            }
            shareUI.SetShowParam(GlobalData.playerData.GetShareName(), string.Format(LanguageTextManager.GetString(entry.name), rankLevelString));
        }, eShareType.danGrading, gameData.group, gameData.level);
    }

    private void OnClickHelpButton(GameObject go)
    {
        // Opens the rank info window at the new rank.
        MyWndManager.Instance.Open(MyWndID.RankInfoUI, m_gradingData.group, m_gradingData.level, m_gradingData.star, true);
    }

    private readonly int maxScore = 100;
    private int scoreShow;
    /// <summary>
    /// Maps a score onto the 0 to 100 bar, subtracting 100 once for values of 100 or more. A
    /// nonzero score below 5 is shown at 5% so it stays visible; for example, 3 gives 0.05 with the
    /// text 3/100. scoreShow keeps the shown score for AnimHandle's per-frame count.
    /// </summary>
    private void SetSlider(int score)
    {
        if (score >= 100)
            score -= 100;
        scoreShow = score;
        float value = ((float)score / maxScore);
        if (score != 0 && value < 0.05f)
            value = 0.05f;
        m_slider.value = value;
        m_sliderTxt.text = (score.ToString() + "/" + maxScore.ToString());
    }

    private void PlayStarMove()
    {
        m_starMovePath.gameObject.SetActive(true);
        m_starMovePath.Play();
    }
    #endregion

    /// <summary>
    /// One-shot callback that Close runs and then clears.
    /// </summary>
    public System.Action mCloseAction;
}

/// <summary>
/// One animation step. count is signed stars for star, +1 or -1 for level and group, points for
/// score, and 0 for starLevelUpAnim. group, level and star are the rank after the step, and tips is
/// the text shown with a score step.
/// </summary>
public class RankDataTemple
{
    public eRankSettlememtType type;
    public int count;
    public int group;
    public int level;
    public int star;
    public string tips;

    public RankDataTemple(eRankSettlememtType type, int count, int group, int level, int star, string tips = "")
    {
        this.type = type; this.count = count;
        this.group = group;
        this.level = level;
        this.star = star;
        this.tips = tips;
    }
}
