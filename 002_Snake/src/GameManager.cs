/*
 * Runs the game's startup and top-level flow as a single scene object reached through the static
 * Instance. Awake and Start set up subsystems and register event handlers, then queue the INTRO
 * state and begin the network login. State changes are deferred: GotoState only records the next
 * state, and LateUpdate applies it once per frame and calls OnStateChanged to swap windows and
 * music. Escape presses route either to a double-press exit from a match or a double-press quit of
 * the application, each armed for two seconds by a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public enum GameState
    {
        Nor = 0, //无
        INTRO = 1, //介绍界面
        GAME_STATE_LOGIN = 2, //登陆
        GAME_STATE_TOWN = 3, //主界面
        GAME_STATE_BATTLE = 4, //游戏中
        GAME_STATE_NEWPLAYER_GUIDE = 5, //新手引导
        RECONNECTGAME = 6, //断线重连
    };

    /// <summary>
    /// When true, log calls may check EnableLog and SystemModelContained against m_enableLogList to
    /// decide whether to write.
    /// </summary>
    [SerializeField]
    private bool m_enableLog = false;

    [SerializeField]
    private SystemModel[] m_enableLogList = null;


    /// <summary>
    /// Only LateUpdate writes this, so a state requested mid-frame is not visible through
    /// CurrentState until that frame's LateUpdate has run.
    /// </summary>
    private GameState m_currentState = GameState.Nor;
    public GameState CurrentState {
        get {
            return m_currentState;
        }
    }

    /// <summary>
    /// m_nextState holds the pending target and m_changeState marks that it must be applied;
    /// m_previousState keeps the state left by the last change.
    /// </summary>
    private GameState m_previousState = GameState.Nor;
    private GameState m_nextState = GameState.Nor;
    private bool m_changeState = false;

    public SceneManager SceneManager = null;

    /// <summary>
    /// 是否准备退出游戏的标记
    /// </summary>
    private bool isReadyExitGame = false;

    /// <summary>
    /// Set by the first Escape outside a match and cleared two seconds later; a second press while
    /// it is set quits the application.
    /// </summary>
    private bool isReadyQuitGame = false;

    /// <summary>
    /// Assigned in Awake, so it is null before this object has woken.
    /// </summary>
    private static GameManager m_instance;

    public static GameManager Instance {
        get {
            return m_instance;
        }
    }

    public bool IsLockOperatorMode {
        get;
        set;
    }

    public bool SceneLoaded {
        get;
        set;
    }

    public bool isTestProject = false;

    public GameObject configContainer;

    /// <summary>
    /// 在游戏开始前载入
    /// </summary>
    void Awake() {

        // The device screen is kept awake and the frame rate is capped at 30 for the whole
        // session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;

        // The serialized prefab reference is replaced by its scene instance, so afterwards the
        // field points to the live copy.
        configContainer = Instantiate(configContainer) as GameObject;

        // Set here in Awake, which Unity runs before any Start in the scene, so other objects'
        // Start methods can rely on Instance.
        m_instance = this;

        SkyNetSDKController.JoinBBSEvent += JoinBBS;

        mCurrentLoginBase = new M_SdkLogin();
        mCurrentLoginBase.Init();

        MySkyNet.ClearAllLocalNotify();
    }

    // Use this for initialization
	/// <summary>
    /// 游戏开始
    /// </summary>
    void Start () {
        // Handlers are registered before Init and before the INTRO state is queued, so events
        // raised during startup already reach them.
        EventManager.Instance.RegisteEvent(EventType.LoadingFinish, LoadingFinish);
        EventManager.Instance.RegisteEvent(EventType.StartGame, OnStartGame);
        EventManager.Instance.RegisteEvent(EventType.ReceiveStartWatch, OnStartWatch);                                 //交付OB
        EventManager.Instance.RegisteEvent(EventType.NewplayerGuideStartGame, OnStartGameNewplayerGuide);              //新手引导
        EventManager.Instance.RegisteEvent(EventType.OnGetDeepLinkDataForFunc, OnGetDeepLinkDataForFunc);              //Deeplink

        Init();

        StartCoroutine(StartDownLoadMiroToActivity());

        // Only queued here; OnStateChanged for INTRO runs in this frame's LateUpdate.
        GotoState(GameState.INTRO);

        StartLogin();
	}

    ILoginBase mCurrentLoginBase;

    public void LoginOut()
    {
        mCurrentLoginBase.LoginOut();
    }

    public void StartLogin()
    {
        NetWorkManager.Instance.Init();
    }

    public void ConnectSDK(LoginMode mode = LoginMode.auto)
    {
        mCurrentLoginBase.ConnectSDK(mode);
    }

    public void GetFriendInfo()
    {
        mCurrentLoginBase.GetFriendInfo();
    }

    private void Init(){

        // The data managers and language table are initialised before the window manager, and
        // player data is read only after GameDataMgr.Init has run.
        string test = DeepLinkManager.Instance.GetJsonDataString("friend", "10012");

        ConfigContainer.Instance.Init();
        LanguageTextManager.Init();
        GameDataMgr.Instance.Init();
        ItemManager.Instance.Init();

        PushInstance.Instance.Init();
        UpdataSystemLanguage();

        MyWndManager.Instance.Init();

        PlayerData playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);

        // Each saved on/off flag maps to full volume or silence, e.g. mIsOpenBgSound false gives a
        // BGM volume of 0.
        SoundManager.Instance.SetBgmVolume(playerData.mIsOpenBgSound ? 1f: 0f);
        SoundManager.Instance.SetSfxVolume(playerData.mIsOpenGameSound ? 1f: 0f);

        SkyNetSDKController.OnLoginCallback += playerData.LoginCallBack;
        SkyNetSDKController.OnGetDeepLinkJsonData += OnGetDeepLinkJsonData;
    }

    void JoinBBS(bool isJoin)
    {
        // While the forum is open both channels are muted; on leaving, volumes are restored from
        // the player's saved flags rather than from values held before muting.
        if (isJoin)
        {
            SoundManager.Instance.SetBgmVolume(0f);
            SoundManager.Instance.SetSfxVolume(0f);
        }
        else
        {
            float tmpBGMusicVol = GlobalData.playerData.mIsOpenBgSound ? 1f : 0f;
            float tmpEffectMusicVol = GlobalData.playerData.mIsOpenGameSound ? 1f : 0f;
            SoundManager.Instance.SetBgmVolume(tmpBGMusicVol);
            SoundManager.Instance.SetSfxVolume(tmpEffectMusicVol);
        }
    }

    //更新系统的默认设置
    private void UpdataSystemLanguage()
    {
        SystemLanguage systemLanguage = MySkyNet.GetSystemLanguage();
        // Simplified Chinese is kept only when the system language is Chinese; otherwise a switch
        // to Traditional is requested. Traditional moves to Simplified on a Chinese system.
        // English always requests Traditional. The checks run in sequence, so a later branch sees
        // whatever LanguageType holds after an earlier event.
        if (LanguageTextManager.LanguageType == eLanguageType.ChineseSimplified)
        {
            if (systemLanguage == SystemLanguage.Chinese || systemLanguage == SystemLanguage.ChineseSimplified)
            {
                return;
            }
            else
            {
                EventManager.Instance.TriggerEvent(EventType.ChangeLanguegeType, eLanguageType.ChineseTraditional);
            }
        }
        if (LanguageTextManager.LanguageType == eLanguageType.ChineseTraditional)
        {
            if (systemLanguage == SystemLanguage.Chinese || systemLanguage == SystemLanguage.ChineseSimplified)
            {
                EventManager.Instance.TriggerEvent(EventType.ChangeLanguegeType, eLanguageType.ChineseSimplified);
                return;
            }
        }
        if (LanguageTextManager.LanguageType == eLanguageType.English)
        {
            EventManager.Instance.TriggerEvent(EventType.ChangeLanguegeType, eLanguageType.ChineseTraditional);
        }
    }

    public bool EnableLog() {
        return m_enableLog;
    }


    public bool SystemModelContained(SystemModel model) {
        // Linear scan using Equals; returns true on the first match and false when the list has no
        // entries.
        for (int i = 0; i < m_enableLogList.Length; ++i) {
            if (m_enableLogList[i].Equals(model)) {
                return true;
            }
        }

        return false;
    }
	
    //处理deeplink数据。
    private void OnGetDeepLinkDataForFunc(object obj)
    {
        string func = obj.ToString();
        // Handling is deferred to a coroutine so a deep link arriving during login or loading
        // waits for the main screen.
        StartCoroutine(StartToTriggerDeepLink(func));
    }

    IEnumerator StartToTriggerDeepLink(string func)
    {
        // Polls once per frame until the town state has been applied, then waits two more frames,
        // so the trigger fires no earlier than the second frame after that state is set.
        while (this.m_currentState != GameState.GAME_STATE_TOWN)
        {
            yield return null;
        }
        yield return null;
        yield return null;
        EventManager.Instance.TriggerEvent(EventType.TriggerDeepLink, func);
    }

    private void OnGetDeepLinkJsonData(string jsonData)
    {
        Debug.Log("GameManager, OnGetDeepLinkJsonData, data = " + jsonData);
        DeepLinkManager.Instance.AddDeepLinkData(jsonData);
    }

    private void LoadingFinish(object obj) {
        // The payload must be a boxed bool; only true moves to town, and the forced overload
        // applies even if already in town.
        bool isFinish = (bool)obj;
        if (isFinish){
            GotoState(GameState.GAME_STATE_TOWN, true);
        }
    }


    IEnumerator StartDownLoadMiroToActivity()
    {
        string url = "https://activity.example/querySwitch?gameId=" + MySkyNet.GameId() + "&version_mix=" + MySkyNet.GetVersionName();
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            // The response body is placed as the value of an "activityList" key to form a JSON
            // object, e.g. a body of [1,2] becomes {"activityList":[1,2]}.
            string jsonText = "{\"activityList\":" + www.text + "}";
            EventManager.Instance.TriggerEvent(EventType.GetMiroToActivityData, jsonText);
        }
        else
        {
            TraceUtil.LogError(SystemModel.GameDataMgr, "Get MiroToActivity Error: " + www.error, null);
        }
        // Reached on both success and error, so the request is disposed either way.
        www.Dispose();
    }

    private void OnStartGame(object obj) 
    {
        // Forced, so re-entering battle while already in it re-runs the battle setup.
        GotoState(GameState.GAME_STATE_BATTLE, true);
    }

	//接受观战
    private void OnStartWatch(object obj)
    {
        GotoState(GameState.GAME_STATE_BATTLE, true);
    }

    //新手引导状态
    private void OnStartGameNewplayerGuide(object obj)
    {
        GotoState(GameState.GAME_STATE_NEWPLAYER_GUIDE);
    }

    private void OnExitGameHandle(object obj)
    {
        // Quits after a half-second delay instead of at once.
        StartCoroutine(AppQuit(0.5f));
    }

    IEnumerator AppQuit(float time)
    {
        yield return new WaitForSeconds(time);
        Application.Quit();
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    /// <param name="pause"></param>
    public void pauseGame(bool pause)
    {
        // WaitForSeconds runs on scaled time, so with a time scale of 0 the two-second
        // double-press coroutines do not expire until play resumes.
        if (pause)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;

    }

    /// <summary>
    /// 切换为指定State
    /// </summary>
    /// <param name="state"></param>
    public void GotoState(GameState state) {
        // Compares against the applied state, not the pending one; if several requests arrive in
        // one frame, the last one set wins.
        if (m_currentState != state) {
            m_nextState = state;
            m_changeState = true;
        }
    }

    public void GotoState(GameState state, bool force) {
        // Queues the state whether or not it equals the current one, so LateUpdate re-runs that
        // state's setup.
        m_nextState = state;
        m_changeState = true;
    }

    public bool CanExitGame()
    {
        InGameUI inGameUI = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI);
        InGameUI.InGameUIState state = inGameUI.GetState();
        // Back is honoured only while the play (joystick) or revive screen is showing, so other in-match
        // panels are not skipped past.
        bool canExit = state == InGameUI.InGameUIState.GamePlay || state == InGameUI.InGameUIState.ReviveUI;
        return canExit;
    }

    public void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscapeKeyDown();
        }
        // Raised every frame after Escape handling, letting other systems hook a per-frame tick
        // without their own Update.
        EventManager.Instance.TriggerEvent(EventType.Update, null);
    }

    /// <summary>
    /// 延时State切换
    /// </summary>
    public void LateUpdate() {
        // Applying the change here and clearing the flag first means one transition per frame; a
        // GotoState made inside OnStateChanged is applied on the next frame.
        if (m_changeState) {
            m_changeState = false;
            m_previousState = m_currentState;
            m_currentState = m_nextState;

            // Cleared on every transition, before the new state's handler runs.
            SceneLoaded = false;
            OnStateChanged(m_currentState);
        }
    }

    private void OnStateChanged(GameState state) {
        switch (state) {
            case GameState.INTRO:
                {
                    // Every open window is closed before the login window opens, so no earlier
                    // panel remains on the intro screen.
                    MyWndManager.Instance.CloseAllOpenWnd();
                    MyWndManager.Instance.Open(MyWndID.LoginUI);
                    SoundManager.Instance.PlayBGM("Main screen");
                }
                break;
            case GameState.GAME_STATE_LOGIN:
                {

                }
                break;
            case GameState.GAME_STATE_TOWN:
                {
                    SoundManager.Instance.PlayBGM("Main screen");
                    MyWndManager.Instance.CloseAllOpenWnd();
                    MyWndManager.Instance.Open(MyWndID.FrontUI);
                }
                break;
            case GameState.GAME_STATE_BATTLE:
                {
                    SoundManager.Instance.PlayBGM("Freemode");
                    MyWndManager.Instance.CloseAllOpenWnd();
                    // The second argument is false here and true for the newplayer guide; the
                    // battle path closes all windows first, while the guide path closes only
                    // FrontUI.
                    MyWndManager.Instance.Open(MyWndID.InGameUI, new object[] { InGameUI.InGameUIState.GamePlay, false });
                    EventManager.Instance.TriggerEvent(EventType.ClearSubscriptionRemindDataMessage, null);
                    // Normal players signal ready, observers signal watch-ready, and any other
                    // role type raises neither event.
                    if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
                    {
                        EventManager.Instance.TriggerEvent(EventType.GameReady, null);
                    }
                    else if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
                    {
                        EventManager.Instance.TriggerEvent(EventType.SendWatchReady, null);
                    }
                } break;
            case GameState.GAME_STATE_NEWPLAYER_GUIDE:
                {
                    SoundManager.Instance.PlayBGM("Freemode");
                    MyWndManager.Instance.Open(MyWndID.NewplayerGuideInGameUI);
                    NewplayerGuideManager.Instance.Init();
                    MyWndManager.Instance.Close(MyWndID.FrontUI);
                    MyWndManager.Instance.Open(MyWndID.InGameUI, new object[] { InGameUI.InGameUIState.GamePlay, true});
                    EventManager.Instance.TriggerEvent(EventType.ClearSubscriptionRemindDataMessage, null);
                }
                break;
            case GameState.RECONNECTGAME:
                MyWndManager.Instance.Open(MyWndID.ReconnectGameUI);
                break;
        }
    }

    public void OnLevelWasLoaded(int level) {
        // Only scene index 1 triggers removal of the splash, and only when a BootManager instance
        // still exists.
        if (level == 1) {
            if (BootManager.Instance) {
                BootManager.Instance.DestroySplashAndSelf();
            }
        }
    }

    /// <summary>
    /// 进入State
    /// </summary>
    /// <param name="state"></param>
    private void OnEnterState(GameState state){
        switch (state) {
            case GameState.INTRO:
                {
                }
                break;
            case GameState.GAME_STATE_LOGIN:
                {
                }
                break;
            case GameState.GAME_STATE_TOWN:
                {
                }
                break;
        }
    }

    private void OnApplicationQuit() {
    }

    //按下Escape键
    private void OnEscapeKeyDown()
    {
        // In battle, Escape counts toward leaving the match only when CanExitGame allows it; in
        // every other state it counts toward quitting the application.
        switch (CurrentState)
        {
            case GameState.GAME_STATE_BATTLE:
                {
                    if (CanExitGame())
                    {
                        TryExitGame();
                    }
                }
                break;
            default:
                {
                    TryQuitGame();
                }
                break;
        }
    }

    private void TryExitGame()
    {
        // Observers get no response to Escape here: no tip is shown and no exit is armed.
        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)//观战退出
        {
            return;
        }

        if (isReadyExitGame)
        {
            // On a second press within the window, the grading data decides whether the player
            // must confirm in a dialog; otherwise the match is left at once through
            // ContineGame(false).
            if (GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading).IsShowQuitGameTips())
            {
                string content = LanguageTextManager.GetString("IDS_WARNING_QUITGAME");
                string title = LanguageTextManager.GetString("IDS_WARNING_QUITGAME_TITLE");
                string rightTitle = LanguageTextManager.GetString("IDS_EXITWARNING_CONTINUE");
                string leftTitle = LanguageTextManager.GetString("IDS_EXITWARNING_GIVEUP");
                ComonTipUI comonTipUI = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip,
                    new object[]{content, rightTitle, leftTitle, title, ComminButtonType.Green, ComminButtonType.Orange});
                // The dialog reports the player's choice through this callback, and only a false
                // result leaves the match.
                comonTipUI.mEndCallBack = ContineGame;
            }
            else
            {
                ContineGame(false);
            }
        }
        else
        {
            // First press: the flag arms the exit and a tip is shown; e.g. presses at 0 s and 1.5
            // s leave the match, while a press at 2.5 s counts as a new first press.
            isReadyExitGame = true;
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("再按一次退出玩法");
            StartCoroutine(TryExitGameCoroutine());
        }
    }

    //没有按返回键继续游戏
    void ContineGame(bool isContine)
    {
        if (!isContine)
        {
            // Leaving raises ExitGamePlay and marks the rank data as a normal game over; choosing
            // to continue changes nothing.
            EventManager.Instance.TriggerEvent(EventType.ExitGamePlay, null);
            RankData rankData = GameDataMgr.Instance.GetGameData<RankData>(eGameDataType.rank);
            rankData.isNormalGmaeOver = true;
        }
    }

    //退出游戏
    IEnumerator TryExitGameCoroutine()
    {
        // Each first press starts its own timer coroutine that clears the flag after two seconds.
        yield return new WaitForSeconds(2f);
        isReadyExitGame = false;
    }

    private void TryQuitGame()
    {
        if (isReadyQuitGame)
        {
            Application.Quit();
        }
        else
        {
            isReadyQuitGame = true;
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("再按一次关闭游戏");
            StartCoroutine(TryQuitGameCoroutine());
        }
    }

    IEnumerator TryQuitGameCoroutine()
    {
        yield return new WaitForSeconds(2f);
        isReadyQuitGame = false;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Forwards the pause flag to listeners: true when the app goes to background, false when
        // it returns.
        EventManager.Instance.TriggerEvent(EventType.ApplicationPause, pauseStatus);
    }

    public bool IsAcceptSubscription()
    {
        // True in every state except battle, newplayer guide and reconnect, including Nor, INTRO,
        // login and town.
        return (m_currentState != GameState.GAME_STATE_BATTLE 
            && m_currentState != GameState.GAME_STATE_NEWPLAYER_GUIDE
            && m_currentState != GameState.RECONNECTGAME); 
    }
}
