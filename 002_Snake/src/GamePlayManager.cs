/*
 * Runs the client side of a match as a Unity component with one static instance, reacting to
 * server events routed through EventManager. It keeps the match state: mode, role as player or
 * observer, the started flag, energy, per-player scores and team info. It passes results on to
 * MapController, PlayerManager and the InGameUI window. A start (StartGame or StartWatch) first
 * builds the map and then the minimap, which also fetches the InGameUI reference; only then does
 * it start the minimap refresh coroutine and the network delay ping loop. While a match is
 * running, Update ticks skill cooldowns and energy, and in team battle mode it also moves minimap
 * icons. Game over, exit, leaving watch and disconnect each clear the score list, map, cooldowns
 * and coroutines and drop the started flag.
 */
using Snake.GameLogic;
using Snake.WatchSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{

    #region Data Members

    /// <summary>
    /// Set to Normal when a game starts and to OB when watching; both game-over handlers branch on
    /// it to pick the result screen.
    /// </summary>
    private GamePlayRoleType m_currentGamePlayRoleType;

    /// <summary>
    /// None until a start message arrives; Update and the death snapshot coroutine branch on
    /// FreeMode and TeamBattleMode.
    /// </summary>
    private GameMode m_currentGameMode = GameMode.None;

    public GamePlayRoleType CurrentGamePlayRoleType
    {
        get { return m_currentGamePlayRoleType; }
    }

    /// <summary>
    /// Add refills energy and Consume drains it; speed change messages for the local user switch
    /// between the two.
    /// </summary>
    public enum EnergyState
    {
        Add,
        Consume
    }

    public MapController m_mapController;
    public PlayerManager m_playerManager;

    public GameMode CurrentGameMode
    {
        get
        {
            return m_currentGameMode;
        }
    }

    /// <summary>
    /// Map size in cells, copied from the start message; InitMap and InitMiniMap read these, so
    /// they must be assigned before either call.
    /// </summary>
    private int m_mapSizeX;
    private int m_mapSizeY;
    /// <summary>
    /// One entry per player, replaced in place by user id when scores arrive and kept sorted by
    /// total score; cleared at every end of a match.
    /// </summary>
    List<PlayerScoreEntry> m_PlayerScoreList = new List<PlayerScoreEntry>();
    /// <summary>
    /// Gates Update, the minimap refresh loop, the delay ping loop and the delay alert; start
    /// handlers set it true and every end handler sets it false.
    /// </summary>
    private bool m_Started = false;

    public bool Started
    {
        get
        {
            return m_Started;
        }
    }

    private SkillCDSystem m_skillCDsys;

    public SkillCDSystem SkillCdSys
    {
        get
        {
            return m_skillCDsys;
        }
    }

    /// <summary>
    /// Reset to 0 on each start, at the same time as the murderer icon is hidden.
    /// </summary>
    private ulong m_MurderPlayerId = 0;

    public ulong MurderPlayerId
    {
        get { return m_MurderPlayerId; }
        set { m_MurderPlayerId = value; }
    }

    private ulong m_MainPlayerId = 0;

    public ulong MainPlayerId
    {
        get { return m_MainPlayerId; }
        set { m_MainPlayerId = value; }
    }

    /// <summary>
    /// Keyed by team. TeamInfoList fills it, and then the team score, most-kill and member-count
    /// messages patch single fields. Those three index it directly, so they throw
    /// KeyNotFoundException for a team that was not listed first.
    /// </summary>
    private Dictionary<TeamID, Snake.GameLogic.TeamInfo> m_teamInfoDic = new Dictionary<TeamID, Snake.GameLogic.TeamInfo>(3);

    private List<float> m_delayList = new List<float>(5);

    public PlayerManager PlayerManager
    {
        get
        {
            return m_playerManager;
        }
    }

    #endregion

    #region Data Logic

    /// <summary>
    /// Assigned in Awake, so Instance returns the most recently awakened component.
    /// </summary>
    static GamePlayManager m_instance;

    public static GamePlayManager Instance
    {
        get { return m_instance; }
    }

    public MapController MapController
    {
        get
        {
            return m_mapController; 
        }
    }

    /// <summary>
    /// Energy runs from 0 up to m_maxEnergy and the UI gets the ratio. At +1000 per second a refill
    /// from empty to 60000 takes 60 seconds; at -10000 per second a full bar drains in 6 seconds.
    /// </summary>
    private float m_currentEnergy = 0f;
    private float m_maxEnergy = 60000f;

    public Camera m_recoverCamera;

    EnergyState m_energyState = EnergyState.Add;

    public void SetEnergyState(EnergyState state)
    {
        m_energyState = state;
    }

    /// <summary>
    /// For example 30000 of 60000 gives 0.5. A server sync can store any value, and only the bound
    /// for the current direction is clamped later.
    /// </summary>
    public float GetEnergyPercent()
    {
        return m_currentEnergy / m_maxEnergy;
    }

    /// <summary>
    /// Called every frame from Update while a match is running. Example: with a 0.5 second frame,
    /// Add raises energy by 500 and Consume lowers it by 5000. Only the limit in the direction of
    /// change is enforced: the top while adding, zero while draining.
    /// </summary>
    public void UpdateEnergy(float deltaTime)
    {
        if (m_energyState == EnergyState.Add)
        {
            m_currentEnergy += 1000f * deltaTime;
            if (m_currentEnergy > m_maxEnergy)
            {
                m_currentEnergy = m_maxEnergy;
            }
        }
        else if (m_energyState == EnergyState.Consume)
        {
            m_currentEnergy -= 10000f * deltaTime;
            if (m_currentEnergy < 0f)
            {
                m_currentEnergy = 0f;
            }
        }
        // m_ingameUI is assigned only once InitMiniMap has run, so this check covers calls made
        // before the first match.
        if (null != m_ingameUI)
        {
            m_ingameUI.SetEnergy(m_currentEnergy / m_maxEnergy);
        }
    }


    /// <summary>
    /// Registration happens in Awake rather than Start, so messages raised before the first frame
    /// still reach their handlers; OnDestroy removes them again.
    /// </summary>
    void Awake()
    {
        m_instance = this;
        m_skillCDsys = new SkillCDSystem();
        RegEvents();
    }

    /// <summary>
    /// Maps each server message type to one handler. Every entry here has a matching removal in
    /// UnRegEvents, so a new event must be added to both lists.
    /// </summary>
    void RegEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateMainPlayerPos, new EventDelegate(OnReceiveMainPlayerPos));
        EventManager.Instance.RegisteEvent(EventType.UpdateMurderPlayerPos, new EventDelegate(OnReceiveMurderPlayerPos));
        EventManager.Instance.RegisteEvent(EventType.PlayerScores, new EventDelegate(OnReceivePlayerScores));
        EventManager.Instance.RegisteEvent(EventType.GameOver, new EventDelegate(OnReceiveGameOver));
        EventManager.Instance.RegisteEvent(EventType.RestartGameFormServer, new EventDelegate(OnReceiveRestartGameFromServer));
        EventManager.Instance.RegisteEvent(EventType.MainPlayerDied, new EventDelegate(OnReceiveMainPlayDied));
        EventManager.Instance.RegisteEvent(EventType.ExitGamePlayFromServer, new EventDelegate(OnReceiveExitGameFromServer));
        EventManager.Instance.RegisteEvent(EventType.MurderCreate, new EventDelegate(OnReceiveMurderCreate));
        EventManager.Instance.RegisteEvent(EventType.MurderDie, new EventDelegate(OnReceiveMurderDie));
        EventManager.Instance.RegisteEvent(EventType.GetNetWorkDelayFromServer, new EventDelegate(OnReceiveNetWorkDelayFromServer));
        EventManager.Instance.RegisteEvent(EventType.ServerDisconnected, new EventDelegate(OnServerDisconnected));
        EventManager.Instance.RegisteEvent(EventType.SpeedChangeSTC, new EventDelegate(OnReceiveSpeedChangeSTC));
        EventManager.Instance.RegisteEvent(EventType.SyncEnergy, new EventDelegate(OnReceiveSyncEnergySTC));
        EventManager.Instance.RegisteEvent(EventType.UpdatePlayerHandle, new EventDelegate(OnReceiveUpdatePlayerHandle));
        EventManager.Instance.RegisteEvent(EventType.UpdateNetWorkDelayStatus, new EventDelegate(OnReceiveNetWorkDelayStatus));
        EventManager.Instance.RegisteEvent(EventType.SetReplayKitStart, new EventDelegate(OnReceiveReplaykitStart));
        
        EventManager.Instance.RegisteEvent(EventType.StartGame, new EventDelegate(OnReceiveStartGame));
        EventManager.Instance.RegisteEvent(EventType.NewplayerGuideOver, new EventDelegate(OnReceiveNewplayerGuideOver));
        EventManager.Instance.RegisteEvent(EventType.TeamInfoList, new EventDelegate(OnReceiveTeamInfoList));
        EventManager.Instance.RegisteEvent(EventType.UpdateTeamScore, new EventDelegate(OnReceiveUpdateTeamScore));
        EventManager.Instance.RegisteEvent(EventType.UpdateTeamMostKill, new EventDelegate(OnReceiveUpdateTeamMostKill));
        EventManager.Instance.RegisteEvent(EventType.UpdateTeamMemberCount, new EventDelegate(OnReceiveUpdateTeamMemberCount));
        EventManager.Instance.RegisteEvent(EventType.TeamRegionCreate, new EventDelegate(OnReceiveTeamRegionCreate));
        EventManager.Instance.RegisteEvent(EventType.TeamRegionDestroy, new EventDelegate(OnReceiveTeamRegionDestroy));
        EventManager.Instance.RegisteEvent(EventType.TeamCmd, new EventDelegate(OnReceiveTeamCmd));
        EventManager.Instance.RegisteEvent(EventType.TeamGameOver, new EventDelegate(OnReceiveTeamGameOverSTC));
        EventManager.Instance.RegisteEvent(EventType.MainTeamPlayerCreate, new EventDelegate(OnReceiveTeamMainPlayerCreate));
        EventManager.Instance.RegisteEvent(EventType.ReceiveStartWatch, new EventDelegate(OnReceiveStartWatch));
        EventManager.Instance.RegisteEvent(EventType.ReceiveWatchMessage, new EventDelegate(OnReceiveWatchMessage));
        EventManager.Instance.RegisteEvent(EventType.ReceiveLeaveWatch, new EventDelegate(OnReceiveLeaveWatchFromServer));
    }

    /// <summary>
    /// Mirrors RegEvents entry for entry, though in a slightly different order; called from
    /// OnDestroy.
    /// </summary>
    void UnRegEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateMainPlayerPos, new EventDelegate(OnReceiveMainPlayerPos));
        EventManager.Instance.RemoveEventHandel(EventType.UpdateMurderPlayerPos, new EventDelegate(OnReceiveMurderPlayerPos));
        EventManager.Instance.RemoveEventHandel(EventType.PlayerScores, new EventDelegate(OnReceivePlayerScores));
        EventManager.Instance.RemoveEventHandel(EventType.GameOver, new EventDelegate(OnReceiveGameOver));
        EventManager.Instance.RemoveEventHandel(EventType.RestartGameFormServer, new EventDelegate(OnReceiveRestartGameFromServer));
        EventManager.Instance.RemoveEventHandel(EventType.MainPlayerDied, new EventDelegate(OnReceiveMainPlayDied));
        EventManager.Instance.RemoveEventHandel(EventType.ExitGamePlayFromServer, new EventDelegate(OnReceiveExitGameFromServer));
        EventManager.Instance.RemoveEventHandel(EventType.MurderCreate, new EventDelegate(OnReceiveMurderCreate));
        EventManager.Instance.RemoveEventHandel(EventType.MurderDie, new EventDelegate(OnReceiveMurderDie));
        EventManager.Instance.RemoveEventHandel(EventType.GetNetWorkDelayFromServer, new EventDelegate(OnReceiveNetWorkDelayFromServer));
        EventManager.Instance.RemoveEventHandel(EventType.ServerDisconnected, new EventDelegate(OnServerDisconnected));
        EventManager.Instance.RemoveEventHandel(EventType.SpeedChangeSTC, new EventDelegate(OnReceiveSpeedChangeSTC));
        EventManager.Instance.RemoveEventHandel(EventType.SyncEnergy, new EventDelegate(OnReceiveSyncEnergySTC));
        EventManager.Instance.RemoveEventHandel(EventType.UpdatePlayerHandle, new EventDelegate(OnReceiveUpdatePlayerHandle));
        EventManager.Instance.RemoveEventHandel(EventType.UpdateNetWorkDelayStatus, new EventDelegate(OnReceiveNetWorkDelayStatus));
        EventManager.Instance.RemoveEventHandel(EventType.NewplayerGuideOver, new EventDelegate(OnReceiveNewplayerGuideOver));
        EventManager.Instance.RemoveEventHandel(EventType.SetReplayKitStart, new EventDelegate(OnReceiveReplaykitStart));
        EventManager.Instance.RemoveEventHandel(EventType.StartGame, new EventDelegate(OnReceiveStartGame));
        EventManager.Instance.RemoveEventHandel(EventType.TeamInfoList, new EventDelegate(OnReceiveTeamInfoList));
        EventManager.Instance.RemoveEventHandel(EventType.UpdateTeamScore, new EventDelegate(OnReceiveUpdateTeamScore));
        EventManager.Instance.RemoveEventHandel(EventType.UpdateTeamMostKill, new EventDelegate(OnReceiveUpdateTeamMostKill));
        EventManager.Instance.RemoveEventHandel(EventType.UpdateTeamMemberCount, new EventDelegate(OnReceiveUpdateTeamMemberCount));
        EventManager.Instance.RemoveEventHandel(EventType.TeamRegionCreate, new EventDelegate(OnReceiveTeamRegionCreate));
        EventManager.Instance.RemoveEventHandel(EventType.TeamRegionDestroy, new EventDelegate(OnReceiveTeamRegionDestroy));
        EventManager.Instance.RemoveEventHandel(EventType.TeamCmd, new EventDelegate(OnReceiveTeamCmd));
        EventManager.Instance.RemoveEventHandel(EventType.TeamGameOver, new EventDelegate(OnReceiveTeamGameOverSTC));
        EventManager.Instance.RemoveEventHandel(EventType.MainTeamPlayerCreate, new EventDelegate(OnReceiveTeamMainPlayerCreate));
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveStartWatch, new EventDelegate(OnReceiveStartWatch));
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveWatchMessage, new EventDelegate(OnReceiveWatchMessage));
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveLeaveWatch, new EventDelegate(OnReceiveLeaveWatchFromServer));
    }

    /// <summary>
    /// Enters a match as an observer. The role becomes OB, and the watched team is stored both in
    /// GlobalData and as PlayerManager's main team. The remaining steps follow OnReceiveStartGame,
    /// except that the UI is not reset here.
    /// </summary>
    void OnReceiveStartWatch(object obj)
    {
        StartWatch_STC swstc = (StartWatch_STC)obj;

        m_currentGameMode = (GameMode)swstc.gameMode;
        m_currentGamePlayRoleType = GamePlayRoleType.OB;
        GlobalData.playerData.mObserverTeamId = (TeamID)swstc.teamId;
        PlayerManager.MainPlayerTeamId = (TeamID)swstc.teamId;
        m_mapSizeX = swstc.mapSize.x;
        m_mapSizeY = swstc.mapSize.y;
        // InitMap must run before InitMiniMap, and InitMiniMap must run before any m_ingameUI call
        // because it is what fetches that reference.
        InitMap();
        InitPlayerScoreUI();
        InitMiniMap();
        m_ingameUI.InitCountDown((int)swstc.time);
        m_ingameUI.SetMode(m_currentGameMode);

        // Must be set before the coroutine starts, because its loop exits as soon as this flag
        // reads false.
        m_Started = true;
        // ugly hack since the update of games may not be done at the start frame
        StartCoroutine(UpdateMiniMapForSeconds(0.2f));

        EventManager.Instance.TriggerEvent(EventType.UpdateSelfColorEvent, null);
        // Starts the ping loop: the server's reply reaches OnReceiveNetWorkDelayFromServer, which
        // schedules the next send.
        SendNetWorkDelay();

        MurderPlayerId = 0;
        m_ingameUI.ShowMurderPlayerIcon(false);

        // Every match begins with a full bar in refill mode.
        m_currentEnergy = m_maxEnergy;
        SetEnergyState(EnergyState.Add);
    }

    void OnReceiveWatchMessage(object obj)
    {
        Snake.WatchSystem.WatchMessage_STC wmessage = (Snake.WatchSystem.WatchMessage_STC)obj;
        m_ingameUI.OnReceiveWatchMessage(wmessage);
    }

    void OnReceiveTeamMainPlayerCreate(object obj)
    {
        // The payload is unboxed as an int and then converted to TeamID.
        TeamID teamid = (TeamID)(int)obj;
        m_ingameUI.InitTeamOrderButtons(teamid);
    }

    /// <summary>
    /// Ends a team battle. Observers get a separate result window and players get the share screen
    /// inside InGameUI. The cleanup after that is the same as in OnReceiveGameOver.
    /// </summary>
    void OnReceiveTeamGameOverSTC(object obj)
    {
        Snake.GameLogic.TeamGameOver_STC toverstc = (Snake.GameLogic.TeamGameOver_STC)obj;

        m_ingameUI.Reset();

        if (CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            MyWndManager.Instance.Open(MyWndID.TeamGameOverUI, toverstc);
        }
        else
        {
            m_ingameUI.SetState(InGameUI.InGameUIState.GameOverShareUI);
            m_ingameUI.SetupGameOverShareUI(m_currentGameMode, toverstc);
        }

        m_PlayerScoreList.Clear();

        m_mapController.OnGameOver();

        m_skillCDsys.ClearAll();

        // Stops the minimap refresh coroutine and any snapshot capture that is still running.
        StopAllCoroutines();

        m_Started = false;

        // Any tip window already showing is closed first, so the recording prompt below opens
        // fresh.
        ComonTipUI tmpWnd = MyWndManager.Instance.Get<ComonTipUI>(MyWndID.commonTip);
        if (tmpWnd.IsActice)
        {
            tmpWnd.Close();
        }

        // Only a local recording that is not a live broadcast asks the player whether to save or
        // discard; the answer goes to OnRecordSaveButtonClick.
        if (ReplayKitManager.isSupportReplay() && ReplayKitManager.isRedording() && !ReplayKitManager.isBroadcasting())
        {
            string strEndTip = LanguageTextManager.GetString("IDS_REPLAYKIT_ENDTIP");
            string strSave = LanguageTextManager.GetString("IDS_REPLAYKIT_SAVE");
            string strCancel = LanguageTextManager.GetString("IDS_REPLAYKIT_CANCEL");

            MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, strEndTip, strSave, strCancel);
            tmpWnd.mEndCallBack = OnRecordSaveButtonClick;
        }

        // After the first finished match the new-player flag is cleared and written to local
        // storage, so this runs once.
        if (GlobalData.playerData.isNewPlayer)
        {
            GlobalData.playerData.isNewPlayer = false;
            GlobalData.playerData.WriteLocalData();
        }
    }

    /// <summary>
    /// Marks a team order on the minimap and labels it with the nickname of the player who issued
    /// it.
    /// </summary>
    void OnReceiveTeamCmd(object obj)
    {
        Snake.GameLogic.TeamCmd_STC tcstc = (Snake.GameLogic.TeamCmd_STC)obj;

        // When the order came from the local user, that user's order buttons go into cooldown.
        if (tcstc.userId == NetWorkManager.onlyUserName)
        {
            m_ingameUI.SetTeamOrderButtonsToCD();
        }

        string playerNickName = m_playerManager.GetPlayerNickName(tcstc.userId);

        // The command's x and y become world X and Z at height 0, because GetPosInMiniMap takes a
        // world position.
        Vector3 gamePoint = new Vector3(tcstc.cmdPosition.x, 0, tcstc.cmdPosition.y);
        Vector2 miniMapPos = m_mapController.GetPosInMiniMap(gamePoint);
        m_ingameUI.ShowTeamOrder((TeamOrderButton.TeamOrderType)tcstc.cmdtype, miniMapPos, playerNickName);


    }

    void OnReceiveTeamRegionDestroy(object obj)
    {

    }

    /// <summary>
    /// Colors map cells for a team. Each region entry is a horizontal run: x is the first column, y
    /// the row and z the length. Example: (5, 7, 3) adds cells (5, 7), (6, 7) and (7, 7).
    /// </summary>
    void OnReceiveTeamRegionCreate(object obj)
    {
        Snake.GameLogic.TeamRegionCreate_STC trcstc = (Snake.GameLogic.TeamRegionCreate_STC)obj;

        int regionCount = trcstc.region.Count;
        // Stays 0 for any team other than red, yellow or blue, and key 0 is then looked up in the
        // color table.
        int colorID = 0;
        TeamID teamId = (TeamID)trcstc.teamId;
        if (teamId == TeamID.team_red)
        {
            colorID = TeamColorConfig.TEAM_RED_ID;
        }
        else if (teamId == TeamID.team_yellow)
        {
            colorID = TeamColorConfig.TEAM_YELLOW_ID;
        }
        else if (teamId == TeamID.team_blue)
        {
            colorID = TeamColorConfig.TEAM_BLUE_ID;
        }
        Dictionary<int, ColorEntry> colorData = ConfigContainer.Instance.GetScriptableObject<ColorDataBase>(eConfigType.color).Get();
        ColorEntry newColorEntry = colorData[colorID];
        for (int i = 0; i < regionCount; i++)
        {
            Snake.BasicTypes.Vector3 region3 = trcstc.region[i];
            for (int j = 0; j < region3.z; j++)
            {
                Snake.BasicTypes.Vector2 region2 = new Snake.BasicTypes.Vector2();
                region2.y = region3.y;
                region2.x = (ushort)(region3.x + j);
                Coordinate co = new Coordinate();
                co.x = region2.x;
                co.y = region2.y;
                m_mapController.AddRegionForTeam(co, (TeamID)trcstc.teamId, newColorEntry.hsvData);
            }
        }
        // A non-zero removeUserId names a player whose body is trimmed once the region exists.
        if (trcstc.removeUserId != 0)
        {
           
            m_playerManager.RemoveBodyAfterTeamRegionCreate(trcstc.removeUserId, trcstc.removeBody);
        }
        // A non-zero endUserId names a player whose last command point is moved to endPoint.
        if (trcstc.endUserId != 0)
        {
            m_playerManager.ChangePlayerLastCmdPoint(trcstc.endUserId, trcstc.endPoint);
        }
    }

    /// <summary>
    /// This handler and the next two each patch one field of a team's entry and then redraw the
    /// three team scores.
    /// </summary>
    void OnReceiveUpdateTeamMemberCount(object obj)
    {
        Snake.GameLogic.UpdateTeamMemberCount_STC utmcstc = (Snake.GameLogic.UpdateTeamMemberCount_STC)obj;
        m_teamInfoDic[(TeamID)utmcstc.teamId].teamMemberCount = utmcstc.teamMemberCount;
        RefreshTeamInfoUI();
    }

    void OnReceiveUpdateTeamMostKill(object obj)
    {
        Snake.GameLogic.UpdateTeamMostKill_STC utmostc = (Snake.GameLogic.UpdateTeamMostKill_STC)obj;

        m_teamInfoDic[(TeamID)utmostc.teamId].mostKillUserId = utmostc.mostKillUserId;
        RefreshTeamInfoUI();
    }

    void OnReceiveUpdateTeamScore(object obj)
    {
        Snake.GameLogic.UpdateTeamScore_STC utsstc = (Snake.GameLogic.UpdateTeamScore_STC)obj;

        m_teamInfoDic[(TeamID)utsstc.teamId].score = utsstc.score;

        RefreshTeamInfoUI();
    }

    /// <summary>
    /// Replaces the team entries and places the safe regions. The array has three slots, so the
    /// list must hold at most three teams. Each center is the corner plus half the side: safePoint
    /// (10, 20) with safeLength 8 gives (14, 24).
    /// </summary>
    void OnReceiveTeamInfoList(object obj)
    {
        Snake.GameLogic.TeamInfoList_STC infoList = (Snake.GameLogic.TeamInfoList_STC)obj;
        Snake.BasicTypes.Vector2f[] safeZonPos = new Snake.BasicTypes.Vector2f[3];
        for (int i = 0; i < infoList.infoList.Count; i++)
        {
            Snake.GameLogic.TeamInfo info = infoList.infoList[i];
            m_teamInfoDic[(TeamID)info.teamId] = info;
            safeZonPos[i] = new Snake.BasicTypes.Vector2f();
            safeZonPos[i].x = info.safePoint.x + (float)info.safeLength / 2;
            safeZonPos[i].y = info.safePoint.y + (float)info.safeLength / 2;
        }

        RefreshTeamInfoUI();
        m_mapController.SetupSafeRegion(true, safeZonPos);

    }

    /// <summary>
    /// Reads red, blue and yellow directly, so all three must already have been listed by
    /// TeamInfoList.
    /// </summary>
    void RefreshTeamInfoUI()
    {
        uint scoreRed = m_teamInfoDic[TeamID.team_red].score;
        uint scoreBlue = m_teamInfoDic[TeamID.team_blue].score;
        uint scoreYellow = m_teamInfoDic[TeamID.team_yellow].score;
        m_ingameUI.UpdateTeamInfo(scoreRed, scoreBlue, scoreYellow);
    }

    void OnReceiveReplaykitStart(object obj)
    {
        bool result = (bool)obj;
        if (null != m_ingameUI)
        {
            m_ingameUI.SetRecordingStarted(result);
        }
    }

    /// <summary>
    /// The alert is shown only while a match is running and is ignored at other times.
    /// </summary>
    void OnReceiveNetWorkDelayStatus(object obj)
    {
        if (m_Started == true)
        {
            bool isBad = (bool)obj;

            m_ingameUI.ShowDelayAlert(isBad);
        }
    }

    void OnReceiveUpdatePlayerHandle(object obj)
    {
        if (null != m_ingameUI)
        {
            m_ingameUI.SetInputModeAndPlayerHandleHabit();
        }
    }

    /// <summary>
    /// Replaces local energy with the server's value; UpdateEnergy keeps counting from there on the
    /// next frame.
    /// </summary>
    void OnReceiveSyncEnergySTC(object obj)
    {
        Snake.GameLogic.SyncEnergy_STC seSTC = (Snake.GameLogic.SyncEnergy_STC)obj;
        m_currentEnergy = seSTC.energyValue;
    }

    /// <summary>
    /// Only the local user's speed change counts: begin switches to draining energy and the end
    /// switches back to refilling.
    /// </summary>
    void OnReceiveSpeedChangeSTC(object obj)
    {
        Snake.GameLogic.SpeedChanged_STC sccstc = (Snake.GameLogic.SpeedChanged_STC)obj;
        if (sccstc.userId == NetWorkManager.onlyUserName)
        {
            if (sccstc.begin == true)
            {
                SetEnergyState(EnergyState.Consume);
            }
            else
            {
                SetEnergyState(EnergyState.Add);
            }
        }
    }

    /// <summary>
    /// Clears match state the same way the game-over handlers do, but shows no result screen and
    /// does not change game state. The UI steps are guarded because the connection can drop before
    /// any match has assigned m_ingameUI.
    /// </summary>
    void OnServerDisconnected(object obj)
    {
        if (null != m_ingameUI)
        {
            m_ingameUI.Reset();
            TryStopRecording();
        }
        m_PlayerScoreList.Clear();
        m_mapController.OnGameOver();
        m_skillCDsys.ClearAll();

        StopAllCoroutines();

        m_Started = false;
    }

    /// <summary>
    /// Measures round-trip delay by treating ndstc.time as an earlier realtimeSinceStartup reading.
    /// Example: a stamp of 12.40 received at 12.55 shows 0.15 seconds.
    /// </summary>
    void OnReceiveNetWorkDelayFromServer(object obj)
    {
        Snake.GameLogic.NetworkDelay ndstc = (Snake.GameLogic.NetworkDelay)obj;
        float delay = Time.realtimeSinceStartup - ndstc.time;
        m_ingameUI.SetDelay(delay);
        if (m_Started == true)
        {
            // The next ping is scheduled one second later by method name, so renaming
            // SendNetWorkDelay breaks the loop without a compile error.
            Invoke("SendNetWorkDelay", 1);
        }
    }

    void SendNetWorkDelay()
    {
        EventManager.Instance.TriggerEvent(EventType.SendNetWorkDelay, null);
    }

    /// <summary>
    /// The payload is the murderer's world position, which is converted to minimap coordinates for
    /// the icon.
    /// </summary>
    void OnReceiveMurderCreate(object obj)
    {
        m_ingameUI.ShowMurderPlayerIcon(true);
        Vector3 pos3 = (Vector3)obj;
        Vector2 pos2 = m_mapController.GetPosInMiniMap(pos3);
        m_ingameUI.SetMurderPlayerIconPos(pos2);
    }

    void OnReceiveMurderDie(object obj)
    {
        m_ingameUI.ShowMurderPlayerIcon(false);
    }

    /// <summary>
    /// Removes the leaving player's entries, then re-sorts and republishes rank and most-kill
    /// state. Entries keep the index values set by the last score update, and those break ties. If
    /// the leaver is the local user, the match is torn down and the game returns to town.
    /// </summary>
    void OnReceiveExitGameFromServer(object obj)
    {
        Snake.GameLogic.ExitGame_STC egSTC = (Snake.GameLogic.ExitGame_STC)obj;
        for (int i = 0; i < m_PlayerScoreList.Count; i++)
        {
            if (m_PlayerScoreList[i].playerScore.userId == egSTC.userId)
            {
                m_PlayerScoreList.RemoveAt(i);
            }
        }
        m_PlayerScoreList.Sort(ScoreCompare);

        UpdateMostKill();
        m_playerManager.UpdateRank(m_PlayerScoreList);
        m_ingameUI.UpdateRankList(m_PlayerScoreList);

        if (NetWorkManager.onlyUserName == egSTC.userId)
        {
            m_ingameUI.Reset();
            m_PlayerScoreList.Clear();
            m_mapController.OnGameOver();

            m_skillCDsys.ClearAll();

            StopAllCoroutines();
            TryStopRecording();

            GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN);

            m_Started = false;
        }
        // Raised in both cases, after the list and the UI have been updated.
        EventManager.Instance.TriggerEvent(EventType.PlayerListModifyFinish, null);

    }

    /// <summary>
    /// An observer leaves. A forced exit is recorded in GlobalData, then the match is torn down the
    /// same way as a local exit and the game returns to town.
    /// </summary>
    void OnReceiveLeaveWatchFromServer(object obj)
    {
        Snake.WatchSystem.LeaveWatch_STC lstc = (Snake.WatchSystem.LeaveWatch_STC)obj;
        LeaveWatchType ltype = (LeaveWatchType)lstc.type;

        if (ltype == LeaveWatchType.Force)
        {
            GlobalData.playerData.mObserverForceExit = true;
        }


        m_ingameUI.Reset();
        m_PlayerScoreList.Clear();
        m_mapController.OnGameOver();

        m_skillCDsys.ClearAll();

        StopAllCoroutines();
        TryStopRecording();

        GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN);

        m_Started = false;
    }

    /// <summary>
    /// Switches energy back to refilling. The death point is in tenths of a world unit and the
    /// capture camera sits 10 units up. For deadPoint (120, 340) the camera goes to (12, 10, 34),
    /// or to (12.05, 10, 34.05) when a murderer is set.
    /// </summary>
    void OnReceiveMainPlayDied(object obj)
    {
        MainPlayerDiedInfo info = (MainPlayerDiedInfo)obj;
        SetEnergyState(EnergyState.Add);
        Vector3 deadPos;
        if (info.pdcstc.murderer == 0)
        {
            deadPos = new Vector3(info.pdcstc.deadPoint.x * 0.1f, 10f, info.pdcstc.deadPoint.y * 0.1f);
        }
        else
        {
            deadPos = new Vector3(info.pdcstc.deadPoint.x * 0.1f + 0.05f, 10f, info.pdcstc.deadPoint.y * 0.1f + 0.05f);
        }
        StartCoroutine(RecoverSnapShotAndCapture(info, deadPos));

    }

    /// <summary>
    /// Saves player states and the map around the death point so that RecoverSnapShotAndCapture can
    /// restore them; it uses the same scaling but without the 0.05 offset.
    /// </summary>
    public void TakeSnapeShot(MainPlayerDiedInfo info)
    {
        m_playerManager.SavePlayerStates(info.pdcstc.murderer);

        Vector3 deadPos = new Vector3(info.pdcstc.deadPoint.x * 0.1f, 10f, info.pdcstc.deadPoint.y * 0.1f);
        m_mapController.SaveRecordMap(deadPos, info.pdcstc.murderer);

    }

    /// <summary>
    /// In free mode it restores the saved scene and waits one frame. It then renders the scene
    /// through m_recoverCamera into a 1280x720 render texture and copies that into snapTexture for
    /// the revive UI. Finally it clears the restored objects and camera targets. Team battle mode
    /// skips the capture and passes the existing snapTexture field.
    /// </summary>
    IEnumerator RecoverSnapShotAndCapture(MainPlayerDiedInfo info, Vector3 eventPos)
    {
        if (m_currentGameMode == GameMode.FreeMode)
        {
            m_playerManager.RecoverPlayerHead();
            m_mapController.RecoverPlayDieScene(eventPos);

            // One frame passes so the restored objects are in the scene before the camera renders.
            yield return null;

            if (null == snapTexture)
            {
                // Created once and reused for every later death; OnDestroy frees it.
                snapTexture = new Texture2D(1280, 720, TextureFormat.ARGB32, false);
            }

            m_recoverCamera.gameObject.SetActive(true);
            m_recoverCamera.transform.position = eventPos;

            if (null == rt)
            {
                rt = new RenderTexture(1280, 720, 0);
            }
            m_recoverCamera.targetTexture = rt;
            m_recoverCamera.Render();

            // ReadPixels copies from whichever render texture is active, so rt is made active here
            // and reset to null at the end.
            RenderTexture.active = rt;

            snapTexture.ReadPixels(new Rect(0, 0, 1280, 720), 0, 0);
            snapTexture.Apply();

            m_ingameUI.SetupReviveUI(info, snapTexture);
            m_recoverCamera.gameObject.SetActive(false);
            m_playerManager.ClearPlayerStates();
            m_mapController.ClearRecordObjs();
            m_recoverCamera.targetTexture = null;
            RenderTexture.active = null;
        }
        else if (m_currentGameMode == GameMode.TeamBattleMode)
        {
            m_ingameUI.SetupReviveUI(info, snapTexture);
        }
        // Both modes end on the revive screen.
        m_ingameUI.SetState(InGameUI.InGameUIState.ReviveUI);
    }

    private Texture2D snapTexture = null;
    private RenderTexture rt = null;

    /// <summary>
    /// Returns the UI to play after a restart and resumes the background music.
    /// </summary>
    void OnReceiveRestartGameFromServer(object obj)
    {
        m_ingameUI.SetState(InGameUI.InGameUIState.GamePlay);
        SoundManager.Instance.ResumeBGM();
    }

    void OnReceiveLeaveGame(object obj)
    {
    }

    /// <summary>
    /// Converts the main player's world position to minimap coordinates and shows the icon there.
    /// </summary>
    void OnReceiveMainPlayerPos(object obj)
    {
        Vector3 pos3 = (Vector3)obj;
        Vector2 pos2 = m_mapController.GetPosInMiniMap(pos3);

        m_ingameUI.ShowMainPlayerIcon(true);
        m_ingameUI.SetMainPlayerIconPos(pos2);
    }

    void OnReceiveMurderPlayerPos(object obj)
    {
        Vector3 pos3 = (Vector3)obj;
        Vector2 pos2 = m_mapController.GetPosInMiniMap(pos3);

        m_ingameUI.ShowMurderPlayerIcon(true);
        m_ingameUI.SetMurderPlayerIconPos(pos2);
    }

    /// <summary>
    /// Merges a batch of scores by user id: known ids are replaced in place and unknown ones are
    /// appended. A user id of 0 is logged as an error but still merged.
    /// </summary>
    void OnReceivePlayerScores(object obj)
    {
        Snake.GameLogic.PlayerScores_STC pssSTC = (Snake.GameLogic.PlayerScores_STC)obj;
        for (int i = 0; i < pssSTC.scores.Count; i++)
        {
            if (pssSTC.scores[i].userId == 0)
            {
                TraceUtil.LogError(SystemModel.GamePlay, "OnReceivePlayerScores with null name");
            }
            bool exist = false;
            for (int j = 0; j < m_PlayerScoreList.Count; j++)
            {
                if (m_PlayerScoreList[j].playerScore.userId == pssSTC.scores[i].userId)
                {
                    m_PlayerScoreList[j].playerScore = pssSTC.scores[i];
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                PlayerScoreEntry tmp = new PlayerScoreEntry();
                tmp.playerScore = pssSTC.scores[i];
                m_PlayerScoreList.Add(tmp);
            }
        }
        // Indexes are stamped from the current list order before sorting, so ScoreCompare can
        // break ties by earlier position even though List.Sort is not stable.
        for (int j = 0; j < m_PlayerScoreList.Count; j++)
        {
            m_PlayerScoreList[j].index = j;
        }

        m_PlayerScoreList.Sort(ScoreCompare);

        UpdateMostKill();
        m_playerManager.UpdateRank(m_PlayerScoreList);
        m_ingameUI.UpdateRankList(m_PlayerScoreList);

    }

    /// <summary>
    /// Players with the highest kill count, and at least one kill, go to mostKillList; all others
    /// go to notMostKillList, and ties all count as most. Example: kills 3, 1, 3, 0 for A, B, C, D
    /// give most [A, C] and not [B, D]. When nobody has a kill, mostKillList stays empty.
    /// </summary>
    void UpdateMostKill()
    {
        if (null != m_PlayerScoreList)
        {
            List<ulong> mostKillList = new List<ulong>();
            List<ulong> notMostKillList = new List<ulong>();
            // Starts at 1, so a player needs at least one kill to qualify.
            int tmp = 1;
            for (int i = 0; i < m_PlayerScoreList.Count; i++)
            {
                if (m_PlayerScoreList[i].playerScore.killNumber > tmp)
                {
                    // A new highest count moves everyone collected so far into the other list.
                    notMostKillList.AddRange(mostKillList);
                    mostKillList.Clear();
                    mostKillList.Add(m_PlayerScoreList[i].playerScore.userId);
                    tmp = m_PlayerScoreList[i].playerScore.killNumber;
                }
                else if (m_PlayerScoreList[i].playerScore.killNumber == tmp)
                {
                    mostKillList.Add(m_PlayerScoreList[i].playerScore.userId);
                }
                else
                {
                    notMostKillList.Add(m_PlayerScoreList[i].playerScore.userId);
                }
            }
            m_playerManager.UpdateMostKill(mostKillList, notMostKillList);
        }
    }

    /// <summary>
    /// Orders by score plus bonus, highest first, and equal totals by ascending index. Example:
    /// 100+20 and 110+10 both total 120, so the entry with the lower index comes first.
    /// </summary>
    private int ScoreCompare(PlayerScoreEntry x, PlayerScoreEntry y)
    {
        uint xscore = x.playerScore.score + x.playerScore.bonusScore;
        uint yscore = y.playerScore.score + y.playerScore.bonusScore;
        if (xscore == yscore)
        {
            return x.index.CompareTo(y.index);
        }
        return yscore.CompareTo(xscore);
    }

    /// <summary>
    /// Orders by score alone, highest first, for the free-mode result list.
    /// </summary>
    private int ScoreCompare(Snake.GameLogic.GameOverInfo x, Snake.GameLogic.GameOverInfo y)
    {
        uint xscore = x.score;
        uint yscore = y.score;
        return yscore.CompareTo(xscore);
    }

    /// <summary>
    /// Ends a non-team match. It sorts the results by score, shows the observer or player result
    /// screen, then clears match state. Everything after the screen choice matches
    /// OnReceiveTeamGameOverSTC.
    /// </summary>
    void OnReceiveGameOver(object obj)
    {
        Snake.GameLogic.GameOver_STC gosSTC = (Snake.GameLogic.GameOver_STC)obj;

        gosSTC.infos.Sort(this.ScoreCompare);

        m_ingameUI.Reset();

        if (CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            m_ingameUI.SetState(InGameUI.InGameUIState.GameOverUI);
            m_ingameUI.SetupGameOverUI(gosSTC);
        }
        else
        {
            m_ingameUI.SetState(InGameUI.InGameUIState.GameOverShareUI);
            m_ingameUI.SetupGameOverShareUI(m_currentGameMode, gosSTC);
        }

        m_PlayerScoreList.Clear();

        m_mapController.OnGameOver();

        m_skillCDsys.ClearAll();

        StopAllCoroutines();

        m_Started = false;

        ComonTipUI tmpWnd = MyWndManager.Instance.Get<ComonTipUI>(MyWndID.commonTip);
        if (tmpWnd.IsActice)
        {
            tmpWnd.Close();
        }

        if (ReplayKitManager.isSupportReplay() && ReplayKitManager.isRedording() && !ReplayKitManager.isBroadcasting())
        {
            string strEndTip = LanguageTextManager.GetString("IDS_REPLAYKIT_ENDTIP");
            string strSave = LanguageTextManager.GetString("IDS_REPLAYKIT_SAVE");
            string strCancel = LanguageTextManager.GetString("IDS_REPLAYKIT_CANCEL");
            MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, strEndTip, strSave, strCancel);
            tmpWnd.mEndCallBack = OnRecordSaveButtonClick;
        }

        if (GlobalData.playerData.isNewPlayer)
        {
            GlobalData.playerData.isNewPlayer = false;
            GlobalData.playerData.WriteLocalData();
        }
    }

    /// <summary>
    /// True saves the recording and false discards it; nothing happens if recording has already
    /// stopped.
    /// </summary>
    void OnRecordSaveButtonClick(bool yes)
    {
        if (ReplayKitManager.isRedording())
        {
            if (yes)
            {
                ReplayKitManager.stopRecording(true);
            }
            else
            {
                ReplayKitManager.stopRecording(false);
            }
        }
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Per-frame ticking of cooldowns, energy and team icons happens only while a match is running.
    /// </summary>
    void Update()
    {
        if (m_Started == true)
        {
            float deltaTime = Time.deltaTime;
            m_skillCDsys.Update(deltaTime);
            UpdateEnergy(deltaTime);
            if (m_currentGameMode == GameMode.TeamBattleMode)
            {
                UpdateTeamMostKillAndTeamMateIcons();
            }
        }
    }

    /// <summary>
    /// Fills one slot per team with the minimap position of that team's most-kill player, or (-1,
    /// -1) when that player is missing or dead. It then collects positions of living teammates.
    /// Casting 0, 1 and 2 to TeamID relies on those being the three team keys. With fewer than
    /// three team entries every slot stays at Vector2.zero.
    /// </summary>
    void UpdateTeamMostKillAndTeamMateIcons()
    {
        Vector2[] teamMostKillPos = new Vector2[3];
        if (null != m_teamInfoDic && m_teamInfoDic.Count == 3)
        {
            for (int i = 0; i < 3; i++)
            {
                TeamID id = (TeamID)i;
                ulong mostKillUserId = m_teamInfoDic[id].mostKillUserId;
                Player mostKillPlayer = m_playerManager.GetPlayerByUserId(mostKillUserId);
                if (null != mostKillPlayer && mostKillPlayer.IsPlayerAlive())
                {
                    Vector3 pos3D = mostKillPlayer.GetHeadPos();
                    teamMostKillPos[i] = m_mapController.GetPosInMiniMap(pos3D);
                }
                else
                {
                    teamMostKillPos[i] = new Vector2(-1, -1);

                }
            }
        }
        List<Vector2> teamMatePosList = new List<Vector2>();
        List<Player> teamMateList = m_playerManager.GetTeamMateList();
        if (null != teamMateList)
        {
            for (int i = 0; i < teamMateList.Count; i++)
            {
                if (teamMateList[i].IsPlayerAlive())
                {
                    Vector3 pos3D = teamMateList[i].GetHeadPos();
                    teamMatePosList.Add(m_mapController.GetPosInMiniMap(pos3D));
                }
            }
        }
        m_ingameUI.UpdateIconsPositon(teamMostKillPos, teamMatePosList);
    }

    /// <summary>
    /// The map is cut into mapSplitNumber by mapSplitNumber tiles, 16 with the value 4, and each
    /// UpdateMiniMap call redraws one tile.
    /// </summary>
    int mapSplitNumber = 4;
    int m_CurrentMiniMapUpdateIndex = 0;

    int m_UpdateSizeX;
    int m_UpdateSIzeY;

    //update a small area per call
    void UpdateMiniMap()
    {
        // Tile index k picks column k % 4 and row k / 4. Example: a 200x100 map has 50x25 tiles,
        // and k = 6 covers x 100..149 and y 25..49. Colors are stored row by row with width
        // m_UpdateSizeX, and the index wraps to 0 after 15.
        int currentIndexY = m_CurrentMiniMapUpdateIndex % mapSplitNumber;
        int currentIndexX = m_CurrentMiniMapUpdateIndex / mapSplitNumber;
        int startX = m_UpdateSizeX * currentIndexY;
        int startY = m_UpdateSIzeY * currentIndexX;


        for (int x = 0; x < m_UpdateSizeX; x++)
        {
            for (int y = 0; y < m_UpdateSIzeY; y++)
            {
                m_color32Array[y * m_UpdateSizeX + x] = m_mapController.GetMapColor(startX + x, startY + y);
            }
        }

        m_ingameUI.SetMiniMap(startX, startY, m_UpdateSizeX, m_UpdateSIzeY, m_color32Array);

        m_CurrentMiniMapUpdateIndex++;
        if (m_CurrentMiniMapUpdateIndex >= mapSplitNumber * mapSplitNumber)
        {
            m_CurrentMiniMapUpdateIndex = 0;
        }


    }

    Color32[] m_color32Array;

    /// <summary>
    /// Redraws one tile every 0.2 seconds, so the whole minimap refreshes every 3.2 seconds. It
    /// ends once m_Started is false or StopAllCoroutines runs.
    /// </summary>
    IEnumerator UpdateMiniMapForSeconds(float time)
    {
        while (m_Started)
        {
            yield return new WaitForSeconds(time);
            UpdateMiniMap();
        }
    }

    /// <summary>
    /// Assigned only in InitMiniMap.
    /// </summary>
    InGameUI m_ingameUI;

    /// <summary>
    /// Starts a guided tutorial match. Setup matches a normal start but skips the score UI,
    /// countdown, refresh coroutine and ping loop, and the UI is forced into free mode.
    /// </summary>
    public void OnReceiveNewplayerGuideStartGame(object obj)
    {
        Snake.GameLogic.StartGame_STC agSTC = (Snake.GameLogic.StartGame_STC)obj;
        m_currentGamePlayRoleType = GamePlayRoleType.Normal;
        m_mapSizeX = agSTC.mapSize.x;
        m_mapSizeY = agSTC.mapSize.y;
        m_currentGameMode = (GameMode)agSTC.gameMode;
        InitMap();
        InitMiniMap();
        m_ingameUI.SetMode(GameMode.FreeMode);
        m_Started = true;

        EventManager.Instance.TriggerEvent(EventType.UpdateSelfColorEvent, null);
    }

    /// <summary>
    /// Clears the map only; the started flag and other match state are left unchanged.
    /// </summary>
    public void OnReceiveNewplayerGuideOver(object obj)
    {
        m_mapController.OnGameOver();
    }

    /// <summary>
    /// Starts a normal match as a player. The order matters: map, then minimap, which fetches
    /// m_ingameUI, then the UI calls, then the started flag before the refresh coroutine.
    /// </summary>
    public void OnReceiveStartGame(object obj)
    {
        Snake.GameLogic.StartGame_STC agSTC = (Snake.GameLogic.StartGame_STC)obj;
        m_currentGameMode = (GameMode)agSTC.gameMode;
        m_currentGamePlayRoleType = GamePlayRoleType.Normal;
        m_mapSizeX = agSTC.mapSize.x;
        m_mapSizeY = agSTC.mapSize.y;
        InitMap();
        InitPlayerScoreUI();
        InitMiniMap();
        // Reset comes after InitMiniMap because that call supplies m_ingameUI.
        m_ingameUI.Reset();
        m_ingameUI.InitCountDown((int)agSTC.time);
        m_ingameUI.SetMode(m_currentGameMode);
        m_Started = true;
        // ugly hack since the update of games may not be done at the start frame
        StartCoroutine(UpdateMiniMapForSeconds(0.2f));

        EventManager.Instance.TriggerEvent(EventType.UpdateSelfColorEvent, null);
        SendNetWorkDelay();

        MurderPlayerId = 0;
        m_ingameUI.ShowMurderPlayerIcon(false);

        m_currentEnergy = m_maxEnergy;
        SetEnergyState(EnergyState.Add);
    }

    void InitMap()
    {
        m_mapController.InitMap(m_mapSizeX, m_mapSizeY, m_currentGameMode);
    }

    void InitPlayerScoreUI()
    {
    }

    void RefreshPlayerScoreUI()
    {

    }
    /// <summary>
    /// Fetches the InGameUI window and sizes the tile buffer. Tile size is the map size divided by
    /// mapSplitNumber using integer division, for example 200 / 4 = 50.
    /// </summary>
    void InitMiniMap()
    {
        m_ingameUI = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI);
        m_ingameUI.InitMiniMap(m_mapSizeX, m_mapSizeY, ColorConfig.MINIMAP_BG);

        m_UpdateSizeX = m_mapSizeX / mapSplitNumber;
        m_UpdateSIzeY = m_mapSizeY / mapSplitNumber;
        m_color32Array = new Color32[m_UpdateSizeX * m_UpdateSIzeY];
    }

    /// <summary>
    /// Passes the death details and nickname through to the in-game UI.
    /// </summary>
    public void ShowMultiKillAndShutdownTip(Snake.GameLogic.PlayerDieCommand_STC pdcstc, string deadPlayerNickname)
    {
        m_ingameUI.ShowMultiKillAndShutdownTip(pdcstc, deadPlayerNickname);
    }


    /// <summary>
    /// Unregisters events and frees the render texture and snapshot texture, which are engine
    /// resources not released with the component.
    /// </summary>
    void OnDestroy()
    {
        UnRegEvents();
        m_skillCDsys = null;
        if (null != rt)
        {
            rt.Release();
            Destroy(rt);
            rt = null;
        }
        if (null != snapTexture)
        {
            Destroy(snapTexture);
            snapTexture = null;
        }
    }

    /// <summary>
    /// Pausing stops a local recording without saving it; resuming continues a live broadcast if
    /// one is running.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            TryStopRecording();
        }
        else
        {
            if (ReplayKitManager.isBroadcasting())
            {
                ReplayKitManager.resumeBroadcast();
            }
        }
    }

    /// <summary>
    /// Broadcasts are left running; only a plain local recording is stopped, and it is discarded.
    /// </summary>
    private void TryStopRecording()
    {
        if (ReplayKitManager.isSupportReplay() && ReplayKitManager.isRedording() && !ReplayKitManager.isBroadcasting())
        {
            ReplayKitManager.stopRecording(false);
        }
    }
}
#endregion
