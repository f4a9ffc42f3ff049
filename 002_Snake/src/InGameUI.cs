/*
 * Drives the in-match HUD of the snake game. Init caches the mini-map size, localized labels,
 * count-down color and event handlers once. Open then lays out the screen for the stored game
 * mode, the player role and the new-player-guide flag, and SetState switches between the gameplay,
 * revive, game-over and share panels. During play, callers push data in through the public
 * setters: mini-map pixels and icon positions, the leaderboard, team score bars, network delay and
 * energy. Open reads the mode stored by SetMode instead of taking it as a parameter, and Reset
 * clears per-match objects such as the ten rank rows that each Open creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Snake.GameLogic;
using Snake.WatchSystem;

/// <summary>
/// Overrides the window lifecycle of MyWndBase; the base call runs first in Init, Open and
/// RefreshView but last in Close.
/// </summary>
public class InGameUI : MyWndBase
{
    /// <summary>
    /// Selects which of the four panel roots is visible; None matches no case in SetState, so
    /// setting it records the state without toggling any panel.
    /// </summary>
    public enum InGameUIState
    {
        GamePlay,
        ReviveUI,
        GameOverUI,
        GameOverShareUI,
        None
    }
    /// <summary>
    /// Overwritten by Open from param[0]; ShowMultiKillAndShutdownTip reads it to drop tips outside
    /// GamePlay.
    /// </summary>
    InGameUIState m_currentState = InGameUIState.None;

    #region 游戏内 GameArea
    [SerializeField]
    GameObject m_gamePlayObj;

    [SerializeField]
    GameObject m_reviveUIObj;

    [SerializeField]
    GameObject m_gameOverUIObj;

    [SerializeField]
    GameObject m_gameOverShareUIObj;

    [SerializeField]
    RawImage m_miniMapImage;
    /// <summary>
    /// Created by InitMiniMap and null until then; SetMiniMap and ResetMiniMap check for null
    /// before drawing.
    /// </summary>
    Texture2D miniMapTex = null;

    [SerializeField]
    GameObject mRankRoot;

    [SerializeField]
    Text mRankTitle;
    [SerializeField]
    Text mRankRank;
    [SerializeField]
    Text mRankScore;
    [SerializeField]
    Text mKill;
    [SerializeField]
    Text mRankCapture;
    [SerializeField]
    GridLayoutGroup mRankLayoutRoot;

    List<InGameRankContent> rankList = new List<InGameRankContent>();
    string m_rankString = string.Empty;
    string m_scoreString = string.Empty;
    string m_killString = string.Empty;
    string m_captureString = string.Empty;


    [SerializeField]
    DynamicIcon mPlayerIcon;

    [SerializeField]
    RectTransform mPlayerIconRt;

    [SerializeField]
    Image mEnemyIcon;

    /// <summary>
    /// Cached once in Init; every mini-map placement multiplies its incoming coordinate by it
    /// component-wise, e.g. (0.5, 0.25) on a 200 by 100 image gives (100, 25). A later resize of
    /// the image is not picked up.
    /// </summary>
    Vector2 m_miniMapSize = new Vector2();

    [SerializeField]
    Text m_CountDownText;
    /// <summary>
    /// Captured in Init so BackupCountDownTextColor can undo the red flash.
    /// </summary>
    Color m_countDownOriginColor;

    [SerializeField]
    Transform m_delayFreeModeAnchor;
    [SerializeField]
    Transform m_delayTeamBattleAnchor;

    [SerializeField]
    GameObject m_delayRoot;

    [SerializeField]
    Image m_delayLow;

    [SerializeField]
    Image m_delayMid;

    [SerializeField]
    Image m_delayHigh;

    [SerializeField]
    Text m_delayText;

    [SerializeField]
    GameObject m_delayAlertObj;

    /// <summary>
    /// Counts consecutive SetDelay readings above 400 ms; a lower reading resets it, and so does
    /// entering GamePlay.
    /// </summary>
    int delayOverTime;

    [SerializeField]
    Button m_replayKitButton;
    [SerializeField]
    Image m_startRecordImg;
    [SerializeField]
    Image m_stopRecordImg;
    bool m_isRedording = false;

    [SerializeField]
    GameOverShareUIController m_gameOverShareUIController;

    [SerializeField]
    GameOverUIController m_gameOverUIController;

    [SerializeField]
    ReviveUIController m_reviveUIController;

    [SerializeField]
    MultiKilAndShutdownlTipController m_multiTipController;

    [SerializeField]
    SkillButtonController m_speedUpButton;

    [SerializeField]
    SkillButtonController m_invisibleButton;

    [SerializeField]
    FingerEvent m_fingerEvent;

    [SerializeField]
    GameObject m_joyStick;

    [SerializeField]
    Transform m_leftJoyStickAnchor;

    [SerializeField]
    Transform m_leftSpeedUpAnchor;

    [SerializeField]
    Transform m_leftInvisibleAnchor;

    [SerializeField]
    Transform m_rightJoyStickAnchor;

    [SerializeField]
    Transform m_rightSpeedUpAnchor;

    [SerializeField]
    Transform m_rightInvisibleAnchor;

    [SerializeField]
    Slider m_energySlider;

    [SerializeField]
    ImgameRobChatePlane m_ImgameRobChatePlane;
    #endregion

    //team
    [SerializeField]
    GameObject m_teamInfoRoot;
    [SerializeField]
    Text m_teamVictoryInfoText;
    [SerializeField]
    Image m_redScoreBar;
    [SerializeField]
    Image m_blueScoreBar;
    [SerializeField]
    Image m_yellowScoreBar;

    [SerializeField]
    Text m_redScore;
    [SerializeField]
    Text m_blueScore;
    [SerializeField]
    Text m_yellowScore;

    [SerializeField]
    TeamOrderButtonManager m_teamOrderButtonManager;
    [SerializeField]
    TeamCmdEffectController m_teamCmdEffectController;
    [SerializeField]
    TeamOrderTipController m_teamOrderTipController;
    [SerializeField]
    TMKAndTeamMateIconController m_tmkAndTeamMateIconController;


    //ob
    [SerializeField]
    ObserverUIController m_obUIController;





    /// <summary>
    /// Must run before Open and the setters, because they use the mini-map size, localized labels
    /// and count-down color stored here.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_miniMapSize = m_miniMapImage.rectTransform.sizeDelta;

        // Binds each skill button to its skill ID once; Reset later only changes their state.
        m_speedUpButton.Init((int)SkillIDConfig.SPEED_UP);
        m_invisibleButton.Init((int)SkillIDConfig.INVISIBLE);

        m_rankString = LanguageTextManager.GetString("IDS_INGAMEUI_MYRANK");
        m_scoreString = LanguageTextManager.GetString("IDS_INGAMEUI_MYSCORE");
        m_killString = LanguageTextManager.GetString("IDS_INGAMEUI_MYKILL");
        m_captureString = LanguageTextManager.GetString("IDS_INGAMEUI_MYBLOCK");

        m_countDownOriginColor = m_CountDownText.color;

       
        // The replay button and its forbid event are wired only where ReplayKit is supported;
        // elsewhere the button stays hidden.
        if (ReplayKitManager.isSupportReplay())
        {
            m_replayKitButton.gameObject.SetActive(true);
            MyUIEventListener.AddEventLister(m_replayKitButton, my_UiEventType.click, OnReplayKitButtonClick, true);
            EventManager.Instance.RegisteEvent(EventType.SetRobChatForbidReplayerKit, SetRobChatForbidReplayerKit);
        }
        else
        {
            m_replayKitButton.gameObject.SetActive(false);
        }

        EventManager.Instance.RegisteEvent(EventType.setRobChatUI, SetRobChatUI);
        m_ImgameRobChatePlane.Init();

        m_obUIController.Init();
    }

    /// <summary>
    /// Places the command effect on the mini map by scaling miniMapPos by the cached size, as the
    /// icon setters do, and shows a tip with the issuing player's nickname.
    /// </summary>
    public void ShowTeamOrder(TeamOrderButton.TeamOrderType type, Vector2 miniMapPos, string nickName)
    {
        m_teamCmdEffectController.gameObject.SetActive(true);
        m_teamCmdEffectController.ShowWithType(type);
        m_teamCmdEffectController.GetComponent<RectTransform>().anchoredPosition = new Vector2(miniMapPos.x * m_miniMapSize.x, miniMapPos.y * m_miniMapSize.y);
        m_teamOrderTipController.Show(type, nickName);
    }

    /// <summary>
    /// Passes the cached mini-map size along so the icon controller can apply the same scaling.
    /// </summary>
    public void UpdateIconsPositon(Vector2[] mostKillPosList, List<Vector2> teamMatePosList)
    {
        m_tmkAndTeamMateIconController.UpdateIconsPositon(mostKillPosList, teamMatePosList, m_miniMapSize);
    }

    /// <summary>
    /// Team score strip layout in UI units: full background width, margin at each end and gap
    /// between adjacent bars; 422 minus two margins and two gaps leaves 408 for the three bars.
    /// </summary>
    const float TEAM_BG_WIDTH = 422;
    const float SIDE_BARGIN = 2;
    const float BAR_SPACE = 5;
    public override void AddWidgetListener()
    { 
       
    }

    public void UpdateTeamInfo(uint redScore, uint blueScore, uint yellowScore)
    {
        float redPercent = 0;
        float bluePercent = 0;
        float yellowPercent = 0;

        // The scores are unsigned, so their sum is zero only when all three are zero; that case
        // gets equal thirds instead of a division by zero.
        if (0 == redScore && redScore == blueScore && redScore == yellowScore)
        {
            redPercent = bluePercent = yellowPercent = 0.33333f;
        }
        else
        {
            // For scores 2, 1 and 1 the sum is 4 and the shares are 0.5, 0.25 and 0.25, giving bar
            // widths of 204, 102 and 102.
            float sum = redScore + blueScore + yellowScore;
            redPercent = redScore / sum;
            bluePercent = blueScore / sum;
            yellowPercent = yellowScore / sum;
        }

        //总长408
        float totalWidth = TEAM_BG_WIDTH - SIDE_BARGIN * 2 - BAR_SPACE * 2;
        //每条总长
        float redTotalWidth = totalWidth * redPercent;
        float blueTotalWidth = totalWidth * bluePercent;
        float yllowTotalWidth = totalWidth * yellowPercent;
        //每条左放坐标（减去间隔，剩下总宽度）
        float redSideBargin = -TEAM_BG_WIDTH / 2 + SIDE_BARGIN + redTotalWidth / 2;
        float blueSideBargin = redSideBargin + BAR_SPACE + (redTotalWidth + blueTotalWidth) / 2;
        float yellowSideBargin = blueSideBargin + BAR_SPACE + (blueTotalWidth + yllowTotalWidth) / 2;
        //尺寸
        m_redScoreBar.rectTransform.sizeDelta = new Vector2(redTotalWidth, m_redScoreBar.rectTransform.sizeDelta.y);
        m_blueScoreBar.rectTransform.sizeDelta = new Vector2(blueTotalWidth, m_blueScoreBar.rectTransform.sizeDelta.y);
        m_yellowScoreBar.rectTransform.sizeDelta = new Vector2(yllowTotalWidth, m_yellowScoreBar.rectTransform.sizeDelta.y);
        //中心点
        m_redScoreBar.rectTransform.anchoredPosition = new Vector2(redSideBargin, m_redScoreBar.rectTransform.anchoredPosition.y);
        m_blueScoreBar.rectTransform.anchoredPosition = new Vector2(blueSideBargin, m_blueScoreBar.rectTransform.anchoredPosition.y);
        m_yellowScoreBar.rectTransform.anchoredPosition = new Vector2(yellowSideBargin, m_yellowScoreBar.rectTransform.anchoredPosition.y);

        //文字的宽度
        m_redScore.rectTransform.sizeDelta = new Vector2(redTotalWidth, m_redScore.rectTransform.sizeDelta.y);
        m_blueScore.rectTransform.sizeDelta = new Vector2(blueTotalWidth, m_blueScore.rectTransform.sizeDelta.y);
        m_yellowScore.rectTransform.sizeDelta = new Vector2(yllowTotalWidth, m_yellowScore.rectTransform.sizeDelta.y);
        //文字设置
        m_redScore.text = redScore.ToString();
        m_blueScore.text = blueScore.ToString();
        m_yellowScore.text = yellowScore.ToString();

    }

    /// <summary>
    /// Open and SetMode both hide the order buttons, so this has to be called after them to keep
    /// the buttons visible.
    /// </summary>
    public void InitTeamOrderButtons(TeamID id)
    {
        m_teamOrderButtonManager.gameObject.SetActive(true);
        m_teamOrderButtonManager.InitButtonsWithTeamId(id);
    }

    public void SetTeamOrderButtonsToCD()
    {
        m_teamOrderButtonManager.StartCdForAllButtons();
    }

    /// <summary>
    /// Event handler; the payload must be a boxed bool or the cast throws. A true payload hides the
    /// replay button.
    /// </summary>
    void SetRobChatForbidReplayerKit(object obj)
    {
        bool forbid = (bool)obj;
        m_replayKitButton.gameObject.SetActive(!forbid);
    }


    /// <summary>
    /// Open also calls this with false, so the chat panel starts closed on each Open.
    /// </summary>
    void SetRobChatUI(object obj)
    {
        bool isOpen = (bool)obj;
        if (isOpen)
        {
            m_ImgameRobChatePlane.Open();
        }
        else
        {
            m_ImgameRobChatePlane.Close();
        }
    }

    bool m_isNewPlayerGuide;
    GameMode m_currentMode;
    /// <summary>
    /// param[0] must be an InGameUIState and param[1] a bool guide flag; missing or differently
    /// typed arguments throw at the casts.
    /// </summary>
    public override void Open(params object[] param)
    {
        
        base.Open(param);
        m_currentState = (InGameUIState)param[0];
        bool isNewPlayerGuide = (bool)param[1];
        m_isNewPlayerGuide = isNewPlayerGuide;
        // Repeats SetMode's layout because SetMode set the rank root's visibility with the
        // previous guide flag; running it again here applies the new flag.
        if (GameMode.FreeMode == m_currentMode)
        {
            mRankRoot.SetActive(!m_isNewPlayerGuide);
            m_teamInfoRoot.SetActive(false);
            m_teamOrderButtonManager.gameObject.SetActive(false);

            m_delayRoot.transform.SetParent(m_delayFreeModeAnchor);
            m_delayRoot.transform.localPosition = Vector3.zero;
        }
        else if (GameMode.TeamBattleMode == m_currentMode)
        {
            mRankRoot.SetActive(false);
            m_teamInfoRoot.SetActive(true);
            m_teamVictoryInfoText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_GOAL");
            m_teamOrderButtonManager.gameObject.SetActive(false);


            m_delayRoot.transform.SetParent(m_delayTeamBattleAnchor);
            m_delayRoot.transform.localPosition = Vector3.zero;
        }

        // Normal players get the joystick and skill controls, while observers get the observer
        // panel instead. Guide mode hides the invisibility button and energy bar but keeps
        // speed-up.
        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
        {
            m_obUIController.gameObject.SetActive(false);
            m_joyStick.SetActive(true);
            m_speedUpButton.gameObject.SetActive(true);
            m_invisibleButton.gameObject.SetActive(!isNewPlayerGuide);
            m_energySlider.gameObject.SetActive(!isNewPlayerGuide);
        }
        else if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            m_obUIController.gameObject.SetActive(true);
            m_joyStick.SetActive(false);
            m_speedUpButton.gameObject.SetActive(false);
            m_invisibleButton.gameObject.SetActive(false);
            m_energySlider.gameObject.SetActive(false);
            m_obUIController.OnGameStart();
        }
        m_miniMapImage.gameObject.SetActive(!isNewPlayerGuide);


        m_delayRoot.SetActive(!isNewPlayerGuide);
        m_CountDownText.gameObject.SetActive(!isNewPlayerGuide);
        m_ImgameRobChatePlane.gameObject.SetActive(!isNewPlayerGuide);


        // Overrides the visibility set in Init: the button is also hidden in guide mode and while
        // broadcasting.
        if (ReplayKitManager.isSupportReplay() &&  !isNewPlayerGuide && !ReplayKitManager.isBroadcasting())
        {
            m_replayKitButton.gameObject.SetActive(true);
        }
        else
        {
            m_replayKitButton.gameObject.SetActive(false);
        }

        // Each Open appends ten fresh rank rows; DeleteRankList, called from Reset, removes them,
        // which keeps the count at ten across matches.
        SetState(m_currentState);
        InitRankList();

        // Resets the player's own stat lines to bare titles until UpdateRankList fills them in.
        SetRankInfo(mRankRank, m_rankString, string.Empty);
        SetRankInfo(mRankScore, m_scoreString, string.Empty);
        SetRankInfo(mKill, m_killString, string.Empty);
        SetRankInfo(mRankCapture, m_captureString, string.Empty);

        mPlayerIcon.SetIcon(GlobalData.playerData.GetIconTexture());

        SetRobChatUI(false);
    }

    /// <summary>
    /// Toggles according to ReplayKitManager's recording state, not a local flag; the start and
    /// stop images change only through SetRecordingStarted.
    /// </summary>
    void OnReplayKitButtonClick(GameObject go)
    {
        if (!ReplayKitManager.isRedording())
        {
            ReplayKitManager.startRecording();
            MySkyNet.OnDlogCustomEvent("replaykit-click", "", "", "");
        }
        else
        {
            ReplayKitManager.stopRecording(true);
            MySkyNet.OnDlogCustomEvent("replaykit-stop-click", "", "", "");
        }
    }

    public void SetRecordingStarted(bool started)
    {
        Debug.Log("SetRecordingStarted: " + started);
        m_startRecordImg.gameObject.SetActive(!started);
        m_stopRecordImg.gameObject.SetActive(started);
    }

    public override void RefreshView()
    {
        base.RefreshView();
    }

    public void SetEnergy(float percent)
    {
        m_energySlider.value = percent;
    }

    /// <summary>
    /// Runs on each entry to GamePlay. The input mode decides which control is active, and the
    /// handle habit decides where it sits.
    /// </summary>
    public void SetInputModeAndPlayerHandleHabit()
    {
        SetInputMode();
        SetPlayerHandleHabit();
    }

    /// <summary>
    /// Lets callers force the alert on or off; SetDelay's next reading can show or hide it again.
    /// </summary>
    public void ShowDelayAlert(bool show)
    {
        if (m_delayAlertObj != null)
        {
            m_delayAlertObj.SetActive(show);
        }
    }

    /// <summary>
    /// Observers never get the joystick. For players, the saved handle type picks the joystick
    /// mode, and finger gestures are off for each joystick mode. A handle type other than the three
    /// handled here leaves both inputs untouched.
    /// </summary>
    public void SetInputMode()
    {
        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            m_joyStick.SetActive(false);
            return;
        }

        PlayerHandleType handleType = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player).playerHandleType;
       
        if (handleType == PlayerHandleType.fixedStick)
        {
            m_fingerEvent.enabled = false;
            m_joyStick.SetActive(true);
            m_joyStick.GetComponent<FourDirectionJoyStick>().SetMode(FourDirectionJoyStick.JoyStickMode.FixedAnologStick);
        }
        else if (handleType == PlayerHandleType.virtualKeyboard || handleType == PlayerHandleType.analogStick)
        {
            
            
            if (m_fingerEvent.enabled)
            {
                m_fingerEvent.enabled = false;
            }
            m_joyStick.SetActive(true);
            if (handleType == PlayerHandleType.virtualKeyboard)
            {
                m_joyStick.GetComponent<FourDirectionJoyStick>().SetMode(FourDirectionJoyStick.JoyStickMode.DPad);
            }
            else if (handleType == PlayerHandleType.analogStick)
            {
                m_joyStick.GetComponent<FourDirectionJoyStick>().SetMode(FourDirectionJoyStick.JoyStickMode.AnologStick);
            }
        }
    }

    /// <summary>
    /// Hides by scaling to zero rather than deactivating, so the anchor and anything parented to it
    /// stay active objects.
    /// </summary>
    public void SetLeftJoyStickAnchorActive(bool isActive)
    {
        if (isActive)
        {
            m_leftJoyStickAnchor.localScale = Vector3.one;
        }
        else
        {
            m_leftJoyStickAnchor.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// 设置左右手持握习惯
    /// 左右手持握习惯只影响技能按钮和摇杆的位置
    /// </summary>
    public void SetPlayerHandleHabit()
    {
        // Left habit puts the joystick on the left anchor and the skill buttons on the right
        // anchors, and the right habit mirrors this. Each moved object is zeroed so it sits
        // exactly on its anchor.
        PlayerHandleHabit playerHandleHabit = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player).playerHandleHabit;
        if (playerHandleHabit == PlayerHandleHabit.left)
        {
            m_joyStick.transform.SetParent(m_leftJoyStickAnchor);
            m_joyStick.transform.localPosition = Vector3.zero;

            m_speedUpButton.transform.SetParent(m_rightSpeedUpAnchor);
            m_speedUpButton.transform.localPosition = Vector3.zero;

            m_invisibleButton.transform.SetParent(m_rightInvisibleAnchor);
            m_invisibleButton.transform.localPosition = Vector3.zero;
        }
        else if (playerHandleHabit == PlayerHandleHabit.right)
        {
            m_joyStick.transform.SetParent(m_rightJoyStickAnchor);
            m_joyStick.transform.localPosition = Vector3.zero;

            m_speedUpButton.transform.SetParent(m_leftSpeedUpAnchor);
            m_speedUpButton.transform.localPosition = Vector3.zero;

            m_invisibleButton.transform.SetParent(m_leftInvisibleAnchor);
            m_invisibleButton.transform.localPosition = Vector3.zero;
        }
        // Runs after reparenting so the joystick works from its new place; it also runs when the
        // habit is neither left nor right.
        m_joyStick.GetComponent<FourDirectionJoyStick>().SetCenter();
    }

    public InGameUIState GetState()
    {
        return m_currentState;
    }

    /// <summary>
    /// Stores the mode that Open later reads, forwards it to the observer panel and applies the
    /// mode layout at once; the rank root uses the guide flag from the last Open.
    /// </summary>
    public void SetMode(GameMode mode)
    {
        m_currentMode = mode;
        m_obUIController.SetMode(m_currentMode);
        if (GameMode.FreeMode == m_currentMode)
        {
            mRankRoot.SetActive(!m_isNewPlayerGuide);
            m_teamInfoRoot.SetActive(false);
            m_teamOrderButtonManager.gameObject.SetActive(false);

            m_delayRoot.transform.SetParent(m_delayFreeModeAnchor);
            m_delayRoot.transform.localPosition = Vector3.zero;
        }
        else if (GameMode.TeamBattleMode == m_currentMode)
        {
            mRankRoot.SetActive(false);
            m_teamInfoRoot.SetActive(true);
            m_teamVictoryInfoText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_GOAL");
            m_teamOrderButtonManager.gameObject.SetActive(false);


            m_delayRoot.transform.SetParent(m_delayTeamBattleAnchor);
            m_delayRoot.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 各种UI切换
    /// gameplay
    /// reviveUI
    /// gameOverUI
    /// gameOverShareUI
    /// </summary>
    /// <param name="state"></param>
    public void SetState(InGameUIState state)
    {
        // Each case other than None writes all four panel roots, so exactly one panel is visible
        // afterwards.
        m_currentState = state;
        switch (m_currentState)
        {
            case InGameUIState.GamePlay:

                m_invisibleButton.DisableEffect();

                m_gamePlayObj.SetActive(true);
                m_reviveUIObj.SetActive(false);
                m_gameOverUIObj.SetActive(false);
                m_gameOverShareUIObj.SetActive(false);

                SetInputModeAndPlayerHandleHabit();




                // Stopping coroutines first keeps only one count-down running when GamePlay is
                // entered again. Only free mode shows and runs the count-down; team battle hides
                // it.
                StopAllCoroutines();
                if (GameMode.FreeMode == GamePlayManager.Instance.CurrentGameMode)
                {
                    m_CountDownText.gameObject.SetActive(true);
                    StartCoroutine(CountDown());
                }
                else if (GameMode.TeamBattleMode == GamePlayManager.Instance.CurrentGameMode)
                {
                    m_CountDownText.gameObject.SetActive(false);
                   
                }
                // A new play phase discards earlier high-delay readings.
                delayOverTime = 0;
                break;
            case InGameUIState.GameOverUI:
                m_invisibleButton.DisableEffect();
                m_gamePlayObj.SetActive(false);
                m_reviveUIObj.SetActive(false);
                m_gameOverShareUIObj.SetActive(false);
                m_gameOverUIObj.SetActive(true);
                break;
            case InGameUIState.ReviveUI:
                // Revive pauses the music rather than stopping it, clears kill tips and ends any
                // joystick input still held.
                SoundManager.Instance.PauseBGM();
                SoundManager.Instance.PlaySoundEffect("Revive");
                m_invisibleButton.DisableEffect();
                DisableMultiKillObj();
                m_gamePlayObj.SetActive(false);
                m_reviveUIObj.SetActive(true);
                m_gameOverUIObj.SetActive(false);
                m_gameOverShareUIObj.SetActive(false);
                m_joyStick.GetComponent<FourDirectionJoyStick>().OnJoyStickInputFinish();  
                
                break;
            case InGameUIState.GameOverShareUI:
                // The share panel stops the music and plays the game-over sound.
                SoundManager.Instance.StopBGM();
                SoundManager.Instance.PlaySoundEffect("Gameover");

                m_invisibleButton.DisableEffect();
                m_gamePlayObj.SetActive(false);
                m_reviveUIObj.SetActive(false);
                m_gameOverUIObj.SetActive(false);
                m_gameOverShareUIObj.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void SetupGameOverShareUI(GameMode mode, object gameOverData)
    {
        m_gameOverShareUIController.OpenSamllResultPanel(mode, gameOverData);
        MySkyNet.OnDlogCustomEvent("thisgame-evaluate", "", "", "");
    }

    public void SetupGameOverUI(GameOver_STC gostc)
    {
        m_gameOverUIController.Setup(gostc);
    }

    public void SetupReviveUI(MainPlayerDiedInfo info, Texture2D captureTex)
    {
        m_reviveUIController.Setup(info, captureTex);
    }

    /// <summary>
    /// Tips arriving while the revive or game-over panels are up are discarded, not queued.
    /// </summary>
    public void ShowMultiKillAndShutdownTip(PlayerDieCommand_STC pdcstc, string deadPlayerNickname)
    {
        if (m_currentState != InGameUIState.GamePlay)
        {
            return;
        }
        m_multiTipController.Show(pdcstc, deadPlayerNickname);
    }

    /// <summary>
    /// SetState(None) only records the state. The coroutines are then stopped so the count-down
    /// cannot tick on a closed window.
    /// </summary>
    public override void Close()
    {
        SetState(InGameUIState.None);
        StopAllCoroutines();
        base.Close();
    }

    #region mini map
    /// <summary>
    /// Allocates a new BGRA32 texture without mipmaps, fills every pixel with one color and uploads
    /// it, and the murder icon starts hidden. Each call replaces the previous texture object.
    /// </summary>
    public void InitMiniMap(int width, int height, Color32 color)
    {
        miniMapTex = new Texture2D(width, height, TextureFormat.BGRA32, false);

        Color32[] colors = new Color32[width * height];
        for (int i = 0; i < colors.Length; ++i)
        {
            colors[i] = color;
        }
        miniMapTex.SetPixels32(colors);
        miniMapTex.Apply(false);

        m_miniMapImage.texture = miniMapTex;

        ShowMurderPlayerIcon(false);
    }

    /// <summary>
    /// Writes a width by height block whose lower-left pixel is at x, y. colors must hold at least
    /// width*height entries, laid out row by row from the bottom, or the call is logged and
    /// skipped; for example, a 4 by 2 block needs 8 colors.
    /// </summary>
    public void SetMiniMap(int x, int y, int width, int height, Color32[] colors)
    {
        if (miniMapTex == null)
        {
            TraceUtil.LogError(SystemModel.UI, "SetMiniMap minimap had not Inited!", null);
            return;
        }
        if (colors.Length < width * height)
        {
            TraceUtil.LogError(SystemModel.UI, "SetMiniMap minimap colors too short!", null);
            return;
        }
        miniMapTex.SetPixels32(x, y, width, height, colors);
        miniMapTex.Apply(false);
    }

    /// <summary>
    /// Paints every pixel black one SetPixel call at a time, then uploads once; it does not reuse
    /// the fill color given to InitMiniMap.
    /// </summary>
    public void ResetMiniMap()
    {
        if (miniMapTex == null)
        {
            return;
        }

        for (int i = 0; i < miniMapTex.width; ++i)
            for (int j = 0; j < miniMapTex.height; ++j)
            {
                miniMapTex.SetPixel(i, j, Color.black);
            }

        miniMapTex.Apply(false);
    }
    #endregion

    #region rank
    /// <summary>
    /// Wraps the title in the blue color tag and the content in the yellow one, each closed with
    /// COLOR_END, for rich-text display.
    /// </summary>
    public void SetRankInfo(Text tex, string title, string content)
    {
        tex.text = ColorCodeConfig.INGAMEUI_CONTENT_BLUE + title + ColorCodeConfig.COLOR_END + ColorCodeConfig.INGAMEUI_CONTENT_YELLOW + content + ColorCodeConfig.COLOR_END;
    }

    /// <summary>
    /// Holds the rows created by InitRankList; UpdateRankList fills them by index and
    /// DeleteRankList empties the list.
    /// </summary>
    List<InGameRankContent> m_InGameRankContentList = new List<InGameRankContent>();
    public void InitRankList()
    {
        // Each row gets its 1-based rank and the grid layout as its parent, and stays hidden until
        // UpdateRankList has data for it.
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = Instantiate(Resources.Load(UIContentPathConfig.INGAME_RANK_CONTENT) as GameObject);
            InGameRankContent rc = obj.GetComponent<InGameRankContent>();
            rc.Init(i + 1, mRankLayoutRoot.transform);
            m_InGameRankContentList.Add(rc);
            rc.Hide();
        }
    }
    #endregion

    #region count down
    float m_SecondsTotal;
    float m_SecondsLeft;
    float m_timeStartCountDown;
    /// <summary>
    /// Divides the argument by 1000 to get seconds, so 90000 gives 90 seconds, shown as 01:30. The
    /// start stamp uses real time, which Time.timeScale does not affect.
    /// </summary>
    public void InitCountDown(int useconds)
    {
        m_SecondsTotal = useconds / 1000.0f;
        m_SecondsLeft = m_SecondsTotal;
        m_timeStartCountDown = Time.realtimeSinceStartup;
        SetCountDownText((int)(m_SecondsTotal));
    }

    /// <summary>
    /// Each pass waits about one second, then recomputes the remaining time from the real-time
    /// start instead of subtracting one, so waiting delays do not add up. Below 30 seconds the text
    /// flashes red for half a second, and from 10 seconds down a tick sound plays. If m_SecondsLeft
    /// is already zero or less, the body never runs.
    /// </summary>
    IEnumerator CountDown()
    {
        while (m_SecondsLeft > 0)
        {
            yield return new WaitForSeconds(1.0f);
            float timeNow = Time.realtimeSinceStartup;
            float dt = timeNow - m_timeStartCountDown;
            m_SecondsLeft = m_SecondsTotal - dt;
            int intSecondsLeft = (int)m_SecondsLeft;
            SetCountDownText(intSecondsLeft);

            if (intSecondsLeft < 30)
            {
                m_CountDownText.color = ColorConfig.COUNTDOWN_TEXT_COLOR_RED;
                // Invoke finds the method by its name string, so renaming BackupCountDownTextColor
                // stops the color reset without any compile error.
                Invoke("BackupCountDownTextColor", 0.5f);
            }
            if (intSecondsLeft <= 10)
            {
                SoundManager.Instance.PlaySoundEffect("Countdown");
            }
        }
    }

    void BackupCountDownTextColor()
    {
        m_CountDownText.color = m_countDownOriginColor;
    }

    /// <summary>
    /// Formats whole seconds as mm:ss with zero padding, so 125 gives 02:05. Negative input shows
    /// 00:00, and 100 minutes or more prints three minute digits.
    /// </summary>
    void SetCountDownText(int seconds)
    {
        if (seconds < 0)
        {
            m_CountDownText.text = "00:00";
        }
        else
        {
            int minutes = seconds / 60;
            int leftSeconds = seconds % 60;

            string minutesStr = minutes.ToString();
            if (minutes < 10)
            {
                minutesStr = "0" + minutesStr;
            }

            string secondsStr = leftSeconds.ToString();
            if (leftSeconds < 10)
            {
                secondsStr = "0" + secondsStr;
            }
            m_CountDownText.text = minutesStr + ":" + secondsStr;
        }
    }

    /// <summary>
    /// Destroys the row objects as well as clearing the list, so InitRankList must run again before
    /// rows can be shown.
    /// </summary>
    public void DeleteRankList()
    {
        for (int i = 0; i < m_InGameRankContentList.Count; i++)
        {
            Destroy(m_InGameRankContentList[i].gameObject);
        }
        m_InGameRankContentList.Clear();
    }

    /// <summary>
    /// dataList is taken as sorted by rank, so index i is rank i+1. The first pass finds the main
    /// player by user id and writes rank, score plus bonus, kills and gridNum to the own-stat
    /// lines; if the player is absent, those lines keep their previous text.
    /// </summary>
    public void UpdateRankList(List<PlayerScoreEntry> dataList)
    {
        for (int i = 0; i < dataList.Count; ++i)
        {
            bool isMainPlayer = dataList[i].playerScore.userId == NetWorkManager.onlyUserName;
            if (isMainPlayer)
            {
                SetRankInfo(mRankRank, m_rankString, (i + 1).ToString());
                var displayScore = dataList[i].playerScore.score + dataList[i].playerScore.bonusScore;
                SetRankInfo(mRankScore, m_scoreString, displayScore.ToString());
                SetRankInfo(mKill, m_killString, dataList[i].playerScore.killNumber.ToString());
                SetRankInfo(mRankCapture, m_captureString, dataList[i].playerScore.gridNum.ToString());
            }
        }

        // Rows past the end of the data are hidden, and entries past the row count are not shown;
        // with 3 entries and 10 rows, rows 4 to 10 are hidden.
        for (int i = 0; i < m_InGameRankContentList.Count; i++)
        {
            if (i >= dataList.Count)
            {
                m_InGameRankContentList[i].Hide();
            }
            else
            {
                bool isMainPlayer = dataList[i].playerScore.userId == NetWorkManager.onlyUserName;
                m_InGameRankContentList[i].Active();
                m_InGameRankContentList[i].Refresh(GamePlayManager.Instance.m_playerManager.GetPlayerNickName(dataList[i].playerScore.userId),
                (int)(dataList[i].playerScore.score + dataList[i].playerScore.bonusScore), isMainPlayer);
            }
        }
    }
    #endregion

    /// <summary>
    /// Uses the same component-wise scaling by the cached mini-map size as ShowTeamOrder.
    /// </summary>
    public void SetMainPlayerIconPos(Vector2 pos)
    {
        mPlayerIconRt.anchoredPosition = new Vector2(pos.x * m_miniMapSize.x, pos.y * m_miniMapSize.y);
    }

    public void ShowMainPlayerIcon(bool show)
    {
        mPlayerIcon.gameObject.SetActive(show);
    }

    public void SetMurderPlayerIconPos(Vector2 pos)
    {
        mEnemyIcon.rectTransform.anchoredPosition = new Vector2(pos.x * m_miniMapSize.x, pos.y * m_miniMapSize.y);
    }

    public void ShowMurderPlayerIcon(bool show)
    {
        mEnemyIcon.gameObject.SetActive(show);
    }

    /// <summary>
    /// delay is in seconds and is truncated to whole milliseconds, so 0.25 gives 250, in the middle
    /// band. Readings below 200 count as low, 200 to 400 inclusive as middle and above 400 as high.
    /// Only the high band counts toward the alert, which appears from the second consecutive high
    /// reading; any lower reading hides it and resets the count.
    /// </summary>
    public void SetDelay(float delay)
    {
        int delayint = (int)(1000 * delay);
        if (delayint < 200) //0-200
        {
            m_delayLow.gameObject.SetActive(true);
            m_delayMid.gameObject.SetActive(false);
            m_delayHigh.gameObject.SetActive(false);
            m_delayText.color = ColorConfig.INGAMEUI_DELAY_LOW;
            m_delayAlertObj.SetActive(false);
            delayOverTime = 0;
        }
        else if (delayint >= 200 && delayint <= 400) //200-400
        {
            m_delayLow.gameObject.SetActive(false);
            m_delayMid.gameObject.SetActive(true);
            m_delayHigh.gameObject.SetActive(false);
            m_delayText.color = ColorConfig.INGAMEUI_DELAY_MID;
            m_delayAlertObj.SetActive(false);
            delayOverTime = 0;
        }
        else if (delayint > 400)
        {
            m_delayLow.gameObject.SetActive(false);
            m_delayMid.gameObject.SetActive(false);
            m_delayHigh.gameObject.SetActive(true);
            m_delayText.color = ColorConfig.INGAMEUI_DELAY_HIGH;

            delayOverTime++;
            if (delayOverTime >= 2)
            {
                m_delayAlertObj.SetActive(true);
            }
        }
        m_delayText.text = delayint.ToString() + "ms";
    }

    public void DisableMultiKillObj()
    {
        m_multiTipController.DisableAll();
    }

    /// <summary>
    /// Returns both skill buttons to Enable so the next match starts with usable skills.
    /// </summary>
    void ResetSkillButton()
    {
        m_speedUpButton.SetState(SkillButtonController.SkillButtonState.Enable);
        m_invisibleButton.SetState(SkillButtonController.SkillButtonState.Enable);
    }
    /// <summary>
    /// 重置UI（退出当前场景）
    /// </summary>
    public void Reset()
    {
        // Tears down per-match UI. It hides the player icon, destroys the rank rows so the next
        // Open can rebuild ten, clears kill tips, re-enables skills, clears team orders and
        // releases any held joystick input.
        ShowMainPlayerIcon(false);
        DeleteRankList();
        DisableMultiKillObj();
        ResetSkillButton();
        ResetTeamOrder();
        m_joyStick.GetComponent<FourDirectionJoyStick>().OnJoyStickInputFinish();

        m_obUIController.Reset();
        m_tmkAndTeamMateIconController.Reset();
    }

    /// <summary>
    /// Resets the order buttons, tip and effect, and hides the buttons until InitTeamOrderButtons
    /// shows them again.
    /// </summary>
    private void ResetTeamOrder()
    {
        m_teamOrderButtonManager.Reset();
        m_teamOrderButtonManager.gameObject.SetActive(false);
        m_teamOrderTipController.Reset();
        m_teamCmdEffectController.Reset();
    }

    /// <summary>
    /// Hands watch messages to the observer panel's OnReceiveBulletScreen.
    /// </summary>
    public void OnReceiveWatchMessage(WatchMessage_STC message)
    {
        m_obUIController.OnReceiveBulletScreen(message);
    }
}
