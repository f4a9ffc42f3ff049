/*
 * Keeps the client's table of players keyed by user id, and creates, updates and destroys Player
 * objects in response to events registered in Awake and removed in OnDestroy. Create messages for
 * the single and team modes instantiate the player prefab, pick a color and record which player is
 * the local one. Movement, death, territory-change, invisibility and speed messages are routed to
 * the matching Player by id. Game start, game over, disconnect and similar events empty the whole
 * table. It also snapshots head poses so they can later be rebuilt on the GameRecord layer.
 */
using Snake.BasicTypes;
using Snake.GameLogic;
using System;

using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine;
/// <summary>
/// Snapshot of one player's head id, position and rotation, filled by SavePlayerStates and read
/// back by RecoverPlayerHead.
/// </summary>
public class PlayerHeadDataAtDieMonent
{
    public ulong m_playerId;
    public int m_headId;
    //头的三围数据
    public UnityEngine.Vector3 m_headPos;
    public Quaternion m_headQuaternion;
}

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Set by UpdateSelfColor together with selfColor, and applied to the local player when
    /// OnPlayerCreate builds it.
    /// </summary>
    private HSVData selfHSV;

    private Player m_mainPlayer;
    public Player MainPlayer
    {
        get { return m_mainPlayer; }
    }

    public GameObject m_PlayerPrefab;
    public GameObject m_regionPrefab;

    /// <summary>
    /// All players keyed by user id, the local player included. ClearAllPlayer destroys their
    /// GameObjects and empties it.
    /// </summary>
    Dictionary<ulong, Player> m_playerDic = new Dictionary<ulong, Player>();
    private List<PlayerHeadDataAtDieMonent> m_playerHeadRecordList = new List<PlayerHeadDataAtDieMonent>();

    private Color selfColor = Color.white;

    /// <summary>
    /// Parallel to m_OthersHSVList: index i of one matches index i of the other, so OnPlayerCreate
    /// draws a single random index for both. UpdateSelfColor fills them with every configured color
    /// except the local player's.
    /// </summary>
    private List<Color> m_OthersColorList = new List<Color>();

    private List<HSVData> m_OthersHSVList = new List<HSVData>();
    private TeamID m_mainPlayerTeamId = TeamID.team_none;
    public TeamID MainPlayerTeamId
    {
        get { return m_mainPlayerTeamId; }
        set { m_mainPlayerTeamId = value; }
    }

    void Awake()
    {
        // All 1000 region objects are acquired before any is released. Because of this, no
        // acquisition can be served by the object just handed back, and the pool ends up holding
        // that many at load time.
        int maxCircleCount = 1000;

        //防止动态分配
        GameObject[] tempArray = new GameObject[maxCircleCount];

        for (int i = 0; i < maxCircleCount; i++)
        {
            tempArray[i] = GameObjectPool.Instance.AcquireLocal(m_regionPrefab);
        }

        for (int i = 0; i < maxCircleCount; i++)
        {
            GameObjectPool.Instance.Release(tempArray[i]);
        }

        tempArray = null;

        // Each handler added in RegisterEvent is paired with a removal in RemoveEvent, which
        // OnDestroy calls.
        RegisterEvent();
    }

    void RegisterEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.PlayerCreate, OnPlayerCreate);

        EventManager.Instance.RegisteEvent(EventType.PlayerChange, OnplayerChange);
        EventManager.Instance.RegisteEvent(EventType.PlayerChangeOpt, OnplayerChangeOpt);


        EventManager.Instance.RegisteEvent(EventType.PlayerDie, OnPlayerDie);
        EventManager.Instance.RegisteEvent(EventType.ServerDirectionCommand, OnPlayerDirectionCommand);


        EventManager.Instance.RegisteEvent(EventType.RemovePlayer, OnPlayerRemove);
        EventManager.Instance.RegisteEvent(EventType.ServerDisconnected, OnServerDisconnected);


        EventManager.Instance.RegisteEvent(EventType.GameOver, OnGameOver);
        EventManager.Instance.RegisteEvent(EventType.StartGame, OnStartGame);
        EventManager.Instance.RegisteEvent(EventType.ExitGamePlayFromServer, OnReceiveExitGameFromServer);

        EventManager.Instance.RegisteEvent(EventType.ReceiveLeaveWatch, OnReceiveLeaveWatchFromServer);

        EventManager.Instance.RegisteEvent(EventType.UpdateSelfColorEvent, UpdateSelfColor);

        EventManager.Instance.RegisteEvent(EventType.InvisibleSTC, OnReceiveInvisibleSTC);
        EventManager.Instance.RegisteEvent(EventType.SpeedChangeSTC, OnReceiveSpeedChangeSTC);
        EventManager.Instance.RegisteEvent(EventType.NewplayerGuideOver, OnReceiveNewplayerGuideOver);
        EventManager.Instance.RegisteEvent(EventType.AwardScore,OnReceiveAwardScore);
        EventManager.Instance.RegisteEvent(EventType.PlayerBecomeLegendary, OnReceivePlayerLegendary);

        EventManager.Instance.RegisteEvent(EventType.TeamPlayerCreate, OnReceiveTeamPlayerCreate);
        EventManager.Instance.RegisteEvent(EventType.TeamGameOver, OnReceiveTeamGameOver);
    }

    void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.PlayerCreate, OnPlayerCreate);

        EventManager.Instance.RemoveEventHandel(EventType.PlayerChange, OnplayerChange);
        EventManager.Instance.RemoveEventHandel(EventType.PlayerChangeOpt, OnplayerChangeOpt);

        EventManager.Instance.RemoveEventHandel(EventType.PlayerDie, OnPlayerDie);

        EventManager.Instance.RemoveEventHandel(EventType.ServerDirectionCommand, OnPlayerDirectionCommand);


        EventManager.Instance.RemoveEventHandel(EventType.RemovePlayer, OnPlayerRemove);
        EventManager.Instance.RemoveEventHandel(EventType.ServerDisconnected, OnServerDisconnected);
        EventManager.Instance.RemoveEventHandel(EventType.GameOver, OnGameOver);
        EventManager.Instance.RemoveEventHandel(EventType.StartGame, OnStartGame);
        EventManager.Instance.RemoveEventHandel(EventType.ExitGamePlayFromServer, OnReceiveExitGameFromServer);
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveLeaveWatch, OnReceiveLeaveWatchFromServer);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateSelfColorEvent, UpdateSelfColor);

        EventManager.Instance.RemoveEventHandel(EventType.CmdInvislble, OnInvisible);
        EventManager.Instance.RemoveEventHandel(EventType.InvisibleSTC, OnReceiveInvisibleSTC);
        EventManager.Instance.RemoveEventHandel(EventType.SpeedChangeSTC, OnReceiveSpeedChangeSTC);
        EventManager.Instance.RemoveEventHandel(EventType.NewplayerGuideOver, OnReceiveNewplayerGuideOver);
        EventManager.Instance.RemoveEventHandel(EventType.AwardScore, OnReceiveAwardScore);
        EventManager.Instance.RemoveEventHandel(EventType.PlayerBecomeLegendary, OnReceivePlayerLegendary);
        EventManager.Instance.RemoveEventHandel(EventType.TeamPlayerCreate, OnReceiveTeamPlayerCreate);
        EventManager.Instance.RemoveEventHandel(EventType.TeamGameOver, OnReceiveTeamGameOver);
    }

    #region 比赛开始结束清理所有角色

    void OnStartGame(object obj)
    {
        ClearAllPlayer();
    }

    void OnReceiveLeaveWatchFromServer(object obj)
    {
        ClearAllPlayer();
    }

    void OnReceiveTeamGameOver(object obj)
    {
        ClearAllPlayer();
    }
    #endregion

    #region 组队模式下角色管理

    void OnReceiveTeamPlayerCreate(object obj)
    {
        // Once GamePlayManager reports the game as not started, create messages are logged and
        // dropped, so late messages spawn nothing.
        TeamPlayerCreate_STC data = (TeamPlayerCreate_STC)obj;
        if (!GamePlayManager.Instance.Started)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "Player Create After GameOver!!!  id = " + data.userId);
            return;
        }

        Player player = null;
        m_playerDic.TryGetValue(data.userId, out player);

        // An existing entry is reused. Its objects and data are torn down and rebuilt from the
        // message whether or not it is alive; only the alive case is logged.
        if (null != player)
        {
            if (!player.IsPlayerAlive())
            {
                player.DestroyObjAndData();
                player.InitPlayerWithTeamMode(data);
            }
            else
            {
                player.DestroyObjAndData();
                player.InitPlayerWithTeamMode(data);
                TraceUtil.LogError(SystemModel.GamePlay, "the player already exit when player create message arrive!!!!!! id = " + data.userId);
            }
        }
        else
        {
            GameObject goPlayer = GameObject.Instantiate(m_PlayerPrefab);
            Player playerSc = goPlayer.GetComponent<Player>();

            // colorId stays 0 for any team other than red, yellow or blue. The color-table indexer
            // below throws if the id it gets is missing.
            int colorId = 0;
            TeamID tid = (TeamID)data.teamId;
            if (tid == TeamID.team_red)
            {
                colorId = TeamColorConfig.TEAM_RED_ID;
            }
            else if (tid == TeamID.team_yellow)
            {
                colorId = TeamColorConfig.TEAM_YELLOW_ID;
            }
            else if (tid == TeamID.team_blue)
            {
                colorId = TeamColorConfig.TEAM_BLUE_ID;
            }

            Dictionary<int, ColorEntry> dataDic = ConfigContainer.Instance.GetScriptableObject<ColorDataBase>(eConfigType.color).Get();
            ColorEntry colorEntry = dataDic[colorId];

            // MainTeamPlayerCreate fires after m_mainPlayerTeamId is set but before m_mainPlayer
            // is assigned and before InitPlayerWithTeamMode runs. Handlers can therefore rely on
            // the team id only.
            if (data.userId == NetWorkManager.onlyUserName)
            {
                playerSc.SetColor(colorEntry.color);
                playerSc.SetHSVData(colorEntry.hsvData);

                m_mainPlayerTeamId = (TeamID)data.teamId;
                EventManager.Instance.TriggerEvent(EventType.MainTeamPlayerCreate, m_mainPlayerTeamId);

                m_mainPlayer = playerSc;
            }
            else
            {
                playerSc.SetColor(colorEntry.color);
                playerSc.SetHSVData(colorEntry.hsvData);
            }

            playerSc.InitPlayerWithTeamMode(data);
            m_playerDic.Add(data.userId, playerSc);
        }

        // Raised after every accepted create, whether a player was added or an existing one was
        // rebuilt.
        EventManager.Instance.TriggerEvent(EventType.PlayerListModifyFinish);
    }

    //当主角死亡时，保存头部状态数据（头部ID，位置，角度）
    public void SavePlayerStates(ulong murderId)
    {
        // The list is cleared first, so each call keeps only the newest snapshot. Only the local
        // player and the given murderId are recorded, which gives at most two entries.
        m_playerHeadRecordList.Clear();
        foreach (ulong id in m_playerDic.Keys)
        {
            if ((id == NetWorkManager.onlyUserName) || (id == murderId))
            {
                Player player = m_playerDic[id];

                PlayerHeadDataAtDieMonent headData = new PlayerHeadDataAtDieMonent();
                headData.m_headId = player.HeadId;
                headData.m_headPos = player.GetHeadPos();
                headData.m_headQuaternion = player.GetHeadTrans().rotation;
                headData.m_playerId = id;

                m_playerHeadRecordList.Add(headData);
            }
        }
    }

    public void ClearPlayerStates()
    {
        m_playerHeadRecordList.Clear();
        // Destroys the heads built by RecoverPlayerHead as well as dropping the snapshots, so a
        // second call finds both lists empty.
        for(int i=0;i<m_recoverHeadObjList.Count;i++)
        {
            Destroy(m_recoverHeadObjList[i]);
        }
        m_recoverHeadObjList.Clear();
    }

    private List<GameObject> m_recoverHeadObjList = new List<GameObject>();
    /// <summary>
    /// For each snapshot, instantiates the configured head model, initialises its
    /// PlayerHeadController with the saved head id, moves it onto the GameRecord layer and restores
    /// the saved pose. The created heads are kept so ClearPlayerStates can destroy them.
    /// </summary>
    public void RecoverPlayerHead()
    {
        for (int i = 0; i < m_playerHeadRecordList.Count; i++)
        {
            PlayerHeadDataAtDieMonent headData = m_playerHeadRecordList[i];

            Dictionary<int, CharacterItemEntry> dataDic = ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.characterHead).Get();
            CharacterItemEntry headDataEntry = dataDic[headData.m_headId];

            GameObject head = null;
            if ((headDataEntry != null) && (headDataEntry.model != null))
            {
                head = GameObject.Instantiate(headDataEntry.model);
            }

            head.GetComponent<PlayerHeadController>().Init(headData.m_headId);
            head.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GameRecord"));
            head.transform.position = headData.m_headPos;
            head.transform.rotation = headData.m_headQuaternion;

            m_recoverHeadObjList.Add(head);
        }
    }

    void OnInvisible(object obj)
    {
        // The payload is expected to be a boxed ulong user id; the unboxing cast throws for any
        // other type.
        ulong userId = (ulong)obj;
        Player player = GetPlayerByUserId(userId);
        if (null != player)
        {
            player.SetInvisible(true);
        }
    }
    void OnReceiveInvisibleSTC(object obj)
    {
        Invisible_STC info = (Invisible_STC)obj;
        Player player = GetPlayerByUserId(info.userId);
        if (null != player)
        {
            player.SetInvisible(info.invisible);
        }
    }

    void OnReceiveSpeedChangeSTC(object obj)
    {
        SpeedChanged_STC info = (SpeedChanged_STC)obj;
        Player player = GetPlayerByUserId(info.userId);
        if (null != player)
        {
            player.SpeedChange(info);
        }
    }
    void OnReceiveExitGameFromServer(object obj)
    {
        ExitGame_STC info = (ExitGame_STC)obj;
        // When the local player exits, the whole table is cleared first. The lookup below then
        // returns null and nothing else happens.
        if (NetWorkManager.onlyUserName == info.userId)
        {
            ClearAllPlayer();
        }

        Player player = GetPlayerByUserId(info.userId);
        if (player != null)
        {
            player.DestroyObjAndData();
            Destroy(player.gameObject);
            m_playerDic.Remove(info.userId);

            // If the leaving player was the recorded murderer, that id is reset to 0 and MurderDie
            // is raised.
            if (info.userId == GamePlayManager.Instance.MurderPlayerId)
            {
                GamePlayManager.Instance.MurderPlayerId = 0;
                EventManager.Instance.TriggerEvent(EventType.MurderDie);
            }
        }
    }

    public void TryShowPlayerGetScore(ulong userName, string text)
    {
        Player player = GetPlayerByUserId(userName);
        // Score popups appear only on the local player; any other id is ignored.
        if (null != player
            && player.IsMainPlayer()
            )
        {
            player.ShowScore(text);
        }
    }

    void OnPlayerLeave(object obj)
    {
    }

    void OnPlayerRemove(object obj)
    {
    }

    void OnGameOver(object obj)
    {
        ClearAllPlayer();
    }

    void OnReceiveNewplayerGuideOver(object obj)
    {
        ClearAllPlayer();
    }

    void ClearAllPlayer()
    {
        // Unity defers Destroy to the end of the frame, so the Player objects stay readable until
        // then. DestroyObjAndData is not called on this path.
        foreach (Player player in m_playerDic.Values)
        {
            Destroy(player.gameObject);
        }
        m_playerDic.Clear();
    }

    void OnServerDisconnected(object obj)
    {
        ClearAllPlayer();
    }

    /// <summary>
    /// Returns null for unknown ids. Every caller in this class checks for null before use.
    /// </summary>
    public Player GetPlayerByUserId(ulong userId)
    {
        Player player = null;
        m_playerDic.TryGetValue(userId, out player);
        return player;
    }


    public List<Player> GetPlayerListByTeamId(TeamID tid)
    {
        // Returns null for team_none, but an empty list when the team has no other members. The
        // local player is never included.
        if (tid == TeamID.team_none)
        {
            return null;
        }
        List<Player> playerList = new List<Player>(5);
        foreach (Player player in m_playerDic.Values)
        {
            if (player.SelfTeamID == tid && !player.IsMainPlayer())
            {
                playerList.Add(player);
            }
        }

        return playerList;
    }

    /// <summary>
    /// Returns the live dictionary itself, so changes made through it change this manager's table.
    /// </summary>
    public Dictionary<ulong,Player> GetPlayerDic()
    {
        return m_playerDic;
    }

    public List<Player> GetTeamMateList()
    {
        // Teammates of the local player, without the local player. The result is null while
        // MainPlayerTeamId is team_none.
        return GetPlayerListByTeamId(m_mainPlayerTeamId);
    } 
    #endregion

    #region 鱿鱼模式下角色管理

    void OnPlayerCreate(object obj)
    {               
        PlayerCreate_STC data = (PlayerCreate_STC)obj;
        // Same drop-and-reuse rules as the team-mode create; only the color choice differs.
        if (!GamePlayManager.Instance.Started)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "Player Create After GameOver!!!  id = " + data.userId);
            return;
        }

        Player player = null;
        m_playerDic.TryGetValue(data.userId, out player);
        if (null != player)
        {                      
            if (!player.IsPlayerAlive())
            {                
                player.DestroyObjAndData();                
                player.InitPlayer(data);
            }
            else
            {             
                player.DestroyObjAndData();               
                player.InitPlayer(data);              
                TraceUtil.LogError(SystemModel.GamePlay, "the player already exit when player create message arrive!!!!!! id = " + data.userId);
            }
        }
        else
        {
            GameObject goPlayer = GameObject.Instantiate(m_PlayerPrefab);
            Player playerSc = goPlayer.GetComponent<Player>();

            //如果是自己则设置自己颜色            
            if (data.userId == NetWorkManager.onlyUserName)
            {
                playerSc.SetColor(selfColor);
                playerSc.SetHSVData(selfHSV);
                m_mainPlayer = playerSc;
                EventManager.Instance.TriggerEvent(EventType.MainPlayerCreate);
            }
            else
            {
                // Random.Range with int bounds excludes the upper bound, so rand indexes both
                // parallel lists. For example, with 8 configured colors, 7 go to others and rand
                // falls in 0..6.
                int rand = UnityEngine.Random.Range(0, m_OthersColorList.Count);
                playerSc.SetColor(m_OthersColorList[rand]);
                playerSc.SetHSVData(m_OthersHSVList[rand]);
            }

            playerSc.InitPlayer(data);
            m_playerDic.Add(data.userId, playerSc);
        }

        EventManager.Instance.TriggerEvent(EventType.PlayerListModifyFinish);
    }

    //角色死亡
    void OnPlayerDie(object obj)
    {
        PlayerDieCommand_STC data = (PlayerDieCommand_STC)obj;

        Player player = GetPlayerByUserId(data.userId);
        if (null != player)
        {
            player.OnDieCommond(data);
        }
        else
        {
            TraceUtil.LogError(SystemModel.GamePlay, "can not find player with userName: " + data.userId);
        }

        // A murderer of 0 means no killer. The attack animation plays only when the local player
        // is the killer or the victim.
        if(data.murderer != 0)
        {
            Player murderPlayer = GetPlayerByUserId(data.murderer);
            if (murderPlayer != null && (murderPlayer.IsMainPlayer() || (player != null && player.IsMainPlayer())))
            {
                murderPlayer.PlayAttackAnim();
     
            }
        }
        
    }

    void OnPlayerDirectionCommand(object obj)
    {
        DirectionCommand_STC data = (DirectionCommand_STC)obj;

        Player player = GetPlayerByUserId(data.userId);
        if (null != player)
        {
            player.OnMoveCommond(data);
        }
        else
        {
            TraceUtil.LogError(SystemModel.GamePlay, "OnPlayerDirectionCommand, can not find Player:" + data.userId);
        }
    }

    void OnplayerChange(object obj)
    {
        // Each pointList entry is a horizontal run: x and y give the first cell and z gives the
        // cell count. For example, (10, 4, 3) covers (10,4), (11,4) and (12,4). For every cell,
        // the current owner is told it lost the cell (false), then the changing player claims it
        // (true).
        PlayerChange_STC data = (PlayerChange_STC)obj;
        Player player = GetPlayerByUserId(data.userId);

        if (null != player)
        {
            // The player's last command point is synced before any cells change hands.
            player.SyncOnChangheCommond(data.endPoint);
        }

        int count = data.pointList.Count;
        for (int batchIndex = 0; batchIndex < count; batchIndex++)
        {
            Snake.BasicTypes.Vector3 point48 = data.pointList[batchIndex];
            for (int i = 0; i < point48.z; i++)
            {
                Snake.BasicTypes.Vector2 pos = new Snake.BasicTypes.Vector2();
                pos.y = point48.y;
                pos.x = (ushort)(point48.x + i);

                Coordinate coord;
                coord = new Coordinate();
                coord.x = pos.x;
                coord.y = pos.y;

                MapBlock block = GamePlayManager.Instance.MapController.MapDataManager.GetMapData(coord);
                // Ownership is read before the claim below. If the changing player already owns
                // the cell, it is told false and then true.
                if (block.m_hasOwner)
                {
                    Player blockPlayer = GetPlayerByUserId(block.m_regionOwnerId);
                    blockPlayer.OnChangeCommond(coord, false);
                }

                if (null != player)
                {
                    player.OnChangeCommond(coord, true);
                }
            }
        }

        if (null != player)
        {
            // Runs once after every run has been applied, not per cell.
            player.RemoveUnusedBodyAfterChangeCommond();
        }
    }

    public void OnplayerChangeOpt(object obj)
    {
        // pointList is a path of corner points, and each segment is expected to be axis-aligned.
        // Every segment is expanded into list cell by cell, including its start but not its end,
        // so the final corner is never added. For example, (2,5)->(5,5)->(5,3) gives (2,5), (3,5),
        // (4,5), (5,5), (5,4).
        PlayerChangeOpt_STC data = (PlayerChangeOpt_STC)obj;

        List<Coordinate> list = new List<Coordinate>(64);

        Player player = GetPlayerByUserId(data.userId);

        if (null != player)
        {
            int length = data.pointList.Count;

            Coordinate startPoint;
            startPoint = new Coordinate();
            // Reading pointList[0] and pointList[length - 1] needs at least one point. A single
            // point gives startPoint equal to endPoint and an empty list.
            startPoint.x = data.pointList[0].x;
            startPoint.y = data.pointList[0].y;

            Coordinate endPoint;
            endPoint = new Coordinate();
            endPoint.x = data.pointList[length - 1].x;
            endPoint.y = data.pointList[length - 1].y;

            player.SyncOnChangheCommond(data.pointList[length - 1]);

            for (int i = 0; i < length - 1; i++)
            {
                Snake.BasicTypes.Vector2 start = data.pointList[i];
                Snake.BasicTypes.Vector2 end = data.pointList[i + 1];

                int line = end.x - start.x;
                int col = end.y - start.y;

                // A diagonal segment is logged but still expanded: first the x steps along the
                // start row, then the y steps along the start column.
                if (line != 0 && col != 0)
                {
                    TraceUtil.LogError(SystemModel.GamePlay, "wrong direction command pos!!!!!");
                }

                for (int k = 0; k < Math.Abs(line); k++)
                {
                    // mid is the step sign, +1 or -1. The loop body runs only when line is
                    // non-zero, so the division never divides by zero.
                    int mid = line / Math.Abs(line);
                    Coordinate coord;
                    coord = new Coordinate();
                    coord.x = (ushort)(start.x + mid * k);
                    coord.y = start.y;

                    list.Add(coord);
                }

                for (int k = 0; k < Math.Abs(col); k++)
                {
                    int mid = col / Math.Abs(col);
                    Coordinate coord;
                    coord = new Coordinate();
                    coord.y = (ushort)(start.y + mid * k);
                    coord.x = start.x;

                    list.Add(coord);
                }
            }

            // DoFill gets the first and last corners plus the expanded border cells, then unused
            // body is removed once.
            player.DoFill(startPoint, endPoint, list);
            player.RemoveUnusedBodyAfterChangeCommond();
        }
        else
        {
            TraceUtil.LogError(SystemModel.GamePlay, "OnplayerChangeOpt, can not find player!", this);
            return;
        }
    }	
    #endregion

    public void RemoveBodyAfterTeamRegionCreate(ulong userId, List<Snake.BasicTypes.Vector2> removeList)
    {
        Player player = GetPlayerByUserId(userId);
        if(null != player && null != removeList)
        {
            player.RemoveBodyAfterTeamRegionCreate(removeList);
        }
    }

    public void ChangePlayerLastCmdPoint(ulong userId, Snake.BasicTypes.Vector2 endPoint)
    {
        Player player = GetPlayerByUserId(userId);
        if (null != player)
        {
            player.ChangeLastCmdPoint(endPoint);
        }
    }

    void OnReceiveAwardScore(object obj)
    {
        AwardScore_STC info = (AwardScore_STC)obj;
        // Zero scores show nothing. type selects a localized format by key: 0 IDS_KILLSCORE, 1
        // IDS_REVENGESCORE, 2 or 3 IDS_SHUTDOWNSCORE, 4 IDS_BLOCKSCORE, 5 IDS_TEAMMATCH_KILLHVT.
        // Any other type leaves the text empty, and the empty text is still passed on.
        if (info.score != 0)
        {
            string text = string.Empty;
            if (info.type == 0)
                text = string.Format(LanguageTextManager.GetString("IDS_KILLSCORE"), info.score);
            else if (info.type == 1)
                text = string.Format(LanguageTextManager.GetString("IDS_REVENGESCORE"), info.score);
            else if (info.type == 2 || info.type == 3)
                text = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWNSCORE"), info.score);
            else if (info.type == 4)
                text = string.Format(LanguageTextManager.GetString("IDS_BLOCKSCORE"), info.score);
            else if(info.type == 5)
                text = string.Format(LanguageTextManager.GetString("IDS_TEAMMATCH_KILLHVT"), info.score);
            // Always shown against the local player's id; the message's own fields pick only the
            // text and number.
            GamePlayManager.Instance.PlayerManager.TryShowPlayerGetScore(NetWorkManager.onlyUserName, text);
        }
    }

    void OnReceivePlayerLegendary(object obj)
    {
        PlayerLegendary_STC info = (PlayerLegendary_STC)obj;

        Player player = GetPlayerByUserId(info.userId);
        if (null != player)
        {
            player.IsLegendary = true;
        }
    }

    void CreateBodyBetweenTwoPoint(Snake.BasicTypes.Vector2 startPoint, Snake.BasicTypes.Vector2 endPoint)
    {
    }

    /// <summary>
    /// An unknown id returns the literal text "null Player" rather than null.
    /// </summary>
    public string GetPlayerNickName(ulong userName)
    {
        Player player = null;
        m_playerDic.TryGetValue(userName, out player);
        if (null != player)
        {
            return player.NickName;
        }
        return "null Player";
    }

    void OnDestroy()
    {
        RemoveEvent();
    }

    public void UpdateMostKill(List<ulong> mostKillPlayerList, List<ulong> noMostKillPlayerList)
    {
        // Players in neither list keep their previous flag, and ids missing from the table are
        // skipped.
        for (int i = 0; i < mostKillPlayerList.Count; i++)
        {
            Player player = GetPlayerByUserId(mostKillPlayerList[i]);
            if (null != player)
            {
                player.IsMostKill = true;
            }
        }

        for (int i = 0; i < noMostKillPlayerList.Count; i++)
        {
            Player player = GetPlayerByUserId(noMostKillPlayerList[i]);
            if (null != player)
            {
                player.IsMostKill = false;
            }
        }
    }

    public void UpdateRank(List<PlayerScoreEntry> scoreList)
    {
        // Rank is the 1-based position in scoreList, so the third entry gets Rank 3 whatever its
        // score.
        for (int i = 0; i < scoreList.Count; i++)
        {
            Player player = GetPlayerByUserId(scoreList[i].playerScore.userId);
            if (null != player)
            {
                player.Rank = i + 1;
            }
        }
    }

    private void UpdateSelfColor(object mess)
    {
        // Both other-color lists are rebuilt from scratch, so repeated events do not add
        // duplicates.
        m_OthersColorList.Clear();
        m_OthersHSVList.Clear();

        Dictionary<int, ColorEntry> dataDic = ConfigContainer.Instance.GetScriptableObject<ColorDataBase>(eConfigType.color).Get();
        PlayerData data = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        ColorEntry curEnter = null;
        int selfColorId = 0;

        // If the saved color id is not in the table, a random configured color is used instead.
        // That pick is not written back to PlayerData here.
        if (!dataDic.TryGetValue(data.mCurrentColorID, out curEnter))
        {
            //如果本地保存的colorId为空或不存在则随机取一个！
            List<ColorEntry> colorEntryList = new List<ColorEntry>(dataDic.Values);
            int count = colorEntryList.Count;
            int randomIndex = UnityEngine.Random.Range(0, count);
            selfColorId = colorEntryList[randomIndex].id;
        }
        else
        {
            selfColorId = data.mCurrentColorID;
        }

        // Entries are matched on their id field, not the dictionary key. Every entry that does not
        // match goes to the others lists.
        foreach (KeyValuePair<int, ColorEntry> kvp in dataDic)
        {
            if (selfColorId == kvp.Value.id)
            {
                selfColor = kvp.Value.color;
                selfHSV = kvp.Value.hsvData;
            }
            else
            {
                m_OthersColorList.Add(kvp.Value.color);
                m_OthersHSVList.Add(kvp.Value.hsvData);
            }
        }
    }

}
