/*
 * Bridges the snake game client and its server during play. AddProtocals binds each incoming
 * server message type to a handler, and almost every handler simply re-raises the message as a
 * local EventManager event. RegisterEvents does the reverse: UI and game events become outgoing
 * requests. The group id from StartGame_STC is kept both in groupID and in NetWorkManager.GroupId.
 * Group-scoped sends (ready, direction, skill, exit, restart, team orders) rely on that id, so
 * they belong after a game has started.
 */
using Snake.BasicTypes;
using Snake.GameLogic;
using SkyNet;
using UnityEngine;

public class GamePlayService : Service
{
    private ulong managerUserName;
    private ulong groupID;

    /// <summary>
    /// Only stores the client; no protocols or events are hooked up here, so AddProtocals and
    /// RegisterEvents must still be called for the service to do anything.
    /// </summary>
    public GamePlayService(Client client)
    {
        m_client = client;
    }

    /// <summary>
    /// Each registration pairs one server-to-client message type with its handler. A new server
    /// message needs both an entry here and a handler that forwards it.
    /// </summary>
    public override void AddProtocals()
    {
        #region 反回房间信息
        m_client.addProtocol<DirectionCommand_STC>(OnReceiveDirectionCommond);

        m_client.addProtocol<PlayerCreate_STC>(OnReceivePlayerCreate);

        m_client.addProtocol<PlayerChange_STC>(OnReceivePlayerChange);

        m_client.addProtocol<PlayerDieCommand_STC>(OnReceivePlayerDie);

        m_client.addProtocol<StartGame_STC>(OnReceiveStartGame);

        m_client.addProtocol<RestartGame_STC>(OnReceiveRestartGameFromServer);

        m_client.addProtocol<PlayerScores_STC>(OnReceivePlayerScores);

        m_client.addProtocol<GameOver_STC>(OnReceiveGameOver);

        m_client.addProtocol<ExitGame_STC>(OnReceiveExitGameFromServer);

        m_client.addProtocol<NetworkDelay>(OnReceiveNetWorkDelay);

        m_client.addProtocol<Invisible_STC>(OnReceiveInvisibleFromServer);

        m_client.addProtocol<SpeedChanged_STC>(OnReceiveSpeedChangeFromServer);

        m_client.addProtocol<SyncEnergy_STC>(OnSyncEnergySTC);

        m_client.addProtocol<PlayerChangeOpt_STC>(OnReceivePlayerChangeOpt);

        m_client.addProtocol<AwardScore_STC>(OnReceiveAwardScoreSTC);

        m_client.addProtocol<TeamInfoList_STC>(OnReceiveTeamInfoList);

        m_client.addProtocol<UpdateTeamScore_STC>(OnReceiveUpdateTeamScore);

        m_client.addProtocol<UpdateTeamMostKill_STC>(OnReceiveUpdateTeamMostKill);

        m_client.addProtocol<UpdateTeamMemberCount_STC>(OnReceiveUpdateTeamMemberCount);

        m_client.addProtocol<TeamRegionCreate_STC>(OnReceiveTeamRegionCreate);

        m_client.addProtocol<TeamRegionDestroy_STC>(OnReceiveTeamRegionDestroy);

        m_client.addProtocol<TeamPlayerCreate_STC>(OnReceiveTeamPlayerCreate);
        m_client.addProtocol<TeamCmd_STC>(OnReceiveTeamCmd);

        m_client.addProtocol<TeamGameOver_STC>(OnReceiveTeamGameOver);

        #endregion
    }

    /// <summary>
    /// Every subscription made here has a matching removal in UnRegisterEvent using the same
    /// method, so adding an event means editing both lists.
    /// </summary>
    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.SendCmdToServer, OnCmdEvent);
        EventManager.Instance.RegisteEvent(EventType.RestartGame, OnReceiveRestartGame);
        EventManager.Instance.RegisteEvent(EventType.JoinGroupSuccess, OnReceiveJoinGroupSuccess);
        EventManager.Instance.RegisteEvent(EventType.GameReady, OnReceiveGameReady);
        EventManager.Instance.RegisteEvent(EventType.ExitGamePlay, OnReceiveExitGamePlay);
        EventManager.Instance.RegisteEvent(EventType.SendNetWorkDelay, SendNetWorkDelay);
        EventManager.Instance.RegisteEvent(EventType.ClickStartGame, OnClickStartGame);
        EventManager.Instance.RegisteEvent(EventType.SendTeamCmd, SendTeamCmd);
        EventManager.Instance.RegisteEvent(EventType.ClickTeamBattle, SendStartTeamBattle);
        EventManager.Instance.RegisteEvent(EventType.ReConnect, onReConnect);
    }
    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.SendCmdToServer, OnCmdEvent);
        EventManager.Instance.RemoveEventHandel(EventType.RestartGame, OnReceiveRestartGame);
        EventManager.Instance.RemoveEventHandel(EventType.JoinGroupSuccess, OnReceiveJoinGroupSuccess);
        EventManager.Instance.RemoveEventHandel(EventType.GameReady, OnReceiveGameReady);
        EventManager.Instance.RemoveEventHandel(EventType.ExitGamePlay, OnReceiveExitGamePlay);
        EventManager.Instance.RemoveEventHandel(EventType.SendNetWorkDelay, SendNetWorkDelay);
        EventManager.Instance.RemoveEventHandel(EventType.ClickStartGame, OnClickStartGame);
        EventManager.Instance.RemoveEventHandel(EventType.SendTeamCmd, SendTeamCmd);
        EventManager.Instance.RemoveEventHandel(EventType.ClickTeamBattle, SendStartTeamBattle);
        EventManager.Instance.RemoveEventHandel(EventType.ReConnect, onReConnect);
    }

    private void OnReceiveTeamGameOver(TeamGameOver_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.TeamGameOver, message);
    }
    private void OnReceiveTeamCmd(TeamCmd_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.TeamCmd, message);
    }
    private void OnReceiveTeamPlayerCreate(TeamPlayerCreate_STC message)
    {

        EventManager.Instance.TriggerEvent(EventType.TeamPlayerCreate, message);
    }
    private void OnReceiveTeamRegionDestroy(TeamRegionDestroy_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.TeamRegionDestroy, message);
    }
    private void OnReceiveTeamRegionCreate(TeamRegionCreate_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.TeamRegionCreate, message);
    }

    private void OnReceiveUpdateTeamMemberCount(UpdateTeamMemberCount_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.UpdateTeamMemberCount, message);
    }
    private void OnReceiveUpdateTeamMostKill(UpdateTeamMostKill_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.UpdateTeamMostKill, message);
    }
    private void OnReceiveUpdateTeamScore(UpdateTeamScore_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.UpdateTeamScore, message);
    }
    private void OnReceiveTeamInfoList(TeamInfoList_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.TeamInfoList, message);
    }
    private void OnReceiveAwardScoreSTC(AwardScore_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.AwardScore, message);
    }
    private void OnReceivePlayerLegendarySTC(PlayerLegendary_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.PlayerBecomeLegendary, message);
    }

    private void OnSyncEnergySTC(SyncEnergy_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.SyncEnergy, message);
    }

    private void OnReceiveInvisibleFromServer(Invisible_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.InvisibleSTC, message);
    }

    private void OnReceiveSpeedChangeFromServer(SpeedChanged_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.SpeedChangeSTC, message);
    }


    /// <summary>
    /// Adapts the object-argument event signature to SendStartGame; the event payload is ignored.
    /// </summary>
    private void OnClickStartGame(object obj)
    {
        SendStartGame();
    }

    private void OnReceiveMurderPlayerMiniMapPos(object obj)
    {
    }

    /// <summary>
    /// Uses the stored groupID for both the message body and the send target, unlike the other
    /// group sends, which target NetWorkManager.GroupId. Both hold the same value once
    /// OnReceiveStartGame has run.
    /// </summary>
    private void OnReceiveExitGamePlay(object obj)
    {
        ExitGame_CTS message = new ExitGame_CTS();
        message.groupId = groupID;
        m_client.sendGroupMessage<ExitGame_CTS>(message, groupID);
    }

    /// <summary>
    /// Translates one local control command into at most one request; any command other than the
    /// seven checked below sends nothing.
    /// </summary>
    private void OnCmdEvent(object obj)
    {
        // The event payload must be a boxed integer; the double cast first unboxes to int, then
        // converts to CmdControl.
        CmdControl cmd = (CmdControl)(int)obj;
        if (cmd == CmdControl.Up || cmd == CmdControl.Down || cmd == CmdControl.Left || cmd == CmdControl.Right)
        {
            DirectionCommand_CTS message = new DirectionCommand_CTS();
            // The server receives the enum's numeric value, so the numbering of Up, Down, Left and
            // Right in CmdControl is part of the wire format.
            message.direction = (byte)cmd;
            message.groupId = groupID;
            m_client.sendGroupMessage<DirectionCommand_CTS>(message, NetWorkManager.GroupId);
        }
        else if (cmd == CmdControl.SpeedUpBegin)
        {
            SkillCommand_CTS message = new SkillCommand_CTS();
            message.groupId = groupID;
            // Speed-up is sent as a begin/end pair with the same skill id, letting the server
            // apply the boost for as long as the input is held.
            message.begin = true;
            message.skillId = SkillIDConfig.SPEED_UP;
            m_client.sendGroupMessage<SkillCommand_CTS>(message, NetWorkManager.GroupId);
        }
        else if (cmd == CmdControl.SpeedUpEnd)
        {
            SkillCommand_CTS message = new SkillCommand_CTS();
            message.groupId = groupID;
            message.begin = false;
            message.skillId = SkillIDConfig.SPEED_UP;
            m_client.sendGroupMessage<SkillCommand_CTS>(message, NetWorkManager.GroupId);
        }
        else if (cmd == CmdControl.InvisibleBegin)
        {
            SkillCommand_CTS message = new SkillCommand_CTS();
            message.groupId = groupID;
            message.begin = true;
            message.skillId = SkillIDConfig.INVISIBLE;
            m_client.sendGroupMessage<SkillCommand_CTS>(message, NetWorkManager.GroupId);
        }
    }

    private void OnReceiveJoinGroupSuccess(object obj)
    {
    }

    /// <summary>
    /// Ignores the payload and sends the ready request with the current groupID.
    /// </summary>
    private void OnReceiveGameReady(object obj)
    {
        SendGameReady();
    }

    private void OnReceiveNetWorkDelay(NetworkDelay message)
    {
        EventManager.Instance.TriggerEvent(EventType.GetNetWorkDelayFromServer, message);
    }

    /// <summary>
    /// Stamps the request with the local real-time clock; OnReceiveNetWorkDelay forwards the reply
    /// as GetNetWorkDelayFromServer, where the returned time can be compared with the current
    /// clock.
    /// </summary>
    private void SendNetWorkDelay(object obj)
    {
        NetworkDelay delay = new NetworkDelay();
        delay.time = UnityEngine.Time.realtimeSinceStartup;
        m_client.sendServerMessage<NetworkDelay>(delay, 1u);
    }

    #region 收到服务器的消息

    /// <summary>
    /// This is where groupID is set; before it arrives the field is still 0. For example, a
    /// StartGame_STC with groupId 42 makes both groupID and NetWorkManager.GroupId 42 before
    /// StartGame fires, so listeners already see the new id.
    /// </summary>
    private void OnReceiveStartGame(StartGame_STC message)
    {
        groupID = message.groupId;
        NetWorkManager.GroupId = groupID;
        NetWorkManager.ManagerUserName = managerUserName;
        EventManager.Instance.TriggerEvent(EventType.StartGame, message);
    }

    /// <summary>
    /// Despite the name, this handles the local RestartGame event and sends the restart request to
    /// the current group.
    /// </summary>
    private void OnReceiveRestartGame(object obj)
    {
        RestartGame_CTS message = new RestartGame_CTS();
        message.groupId = groupID;
        m_client.sendGroupMessage<RestartGame_CTS>(message, NetWorkManager.GroupId);
    }

    private void OnReceiveExitGameFromServer(ExitGame_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ExitGamePlayFromServer, message);
    }

    private void OnReceiveDirectionCommond(DirectionCommand_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ServerDirectionCommand, message);
    }

    private void OnReceivePlayerCreate(PlayerCreate_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.PlayerCreate, message);
    }

    private void OnReceivePlayerDie(PlayerDieCommand_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.PlayerDie, message);
    }

    private void OnReceivePlayerChange(PlayerChange_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.PlayerChange, message);
    }


    private void OnReceivePlayerChangeOpt(PlayerChangeOpt_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.PlayerChangeOpt, message);
    }

    private void OnReceiveRestartGameFromServer(RestartGame_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.RestartGameFormServer, message);
    }

    private void OnReceivePlayerScores(PlayerScores_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.PlayerScores, message);
    }

    private void OnReceiveGameOver(GameOver_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.GameOver, message);
    }

    /// <summary>
    /// Re-sends the same mode-0 start request as SendStartGame, differing only in the logged custom
    /// event and trace text.
    /// </summary>
    public void onReConnect(object obj)
    {
        MySkyNet.OnDlogCustomEvent("reconnect", string.Empty, string.Empty, string.Empty);
        StartGame_CTS message = new StartGame_CTS();
        message.gameMode = 0;
        m_client.sendServerMessage<StartGame_CTS>(message);
        TraceUtil.Log(SystemModel.GamePlay, "onReConnect!!!");
    }
    #endregion


    #region 发起请求到服务器
    /// <summary>
    /// Goes to the server rather than a group, since no group exists yet; gameMode 0 here contrasts
    /// with gameMode 1 in SendStartTeamBattle.
    /// </summary>
    public void SendStartGame()
    {
        MySkyNet.OnDlogCustomEvent("entergame", string.Empty, string.Empty, string.Empty);
        StartGame_CTS message = new StartGame_CTS();
        message.gameMode = 0;
        m_client.sendServerMessage<StartGame_CTS>(message);
        TraceUtil.Log(SystemModel.GamePlay, "Send Start Game!!!!");
    }

    private void SendExitGame()
    {
        ExitGame_CTS message = new ExitGame_CTS();
        message.groupId = groupID;
        m_client.sendGroupMessage<ExitGame_CTS>(message, groupID);
        TraceUtil.Log(SystemModel.GamePlay, "Send Exit Game!!!!");
    }

    /// <summary>
    /// Needs the player data entry to exist and carry a nickname, because GetBytes throws on a null
    /// string.
    /// </summary>
    public void SendGameReady()
    {
        GameReady_CTS message = new GameReady_CTS();
        PlayerData playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        // The UTF-8 round trip leaves well-formed text unchanged and replaces any unpaired
        // surrogate with U+FFFD.
        message.tempNickName = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(playerData.mGameName));
        message.groupId = groupID;
        m_client.sendGroupMessage<GameReady_CTS>(message, NetWorkManager.GroupId);
        TraceUtil.Log(SystemModel.GamePlay, "Send Game Ready!!!!");
    }

    /// <summary>
    /// A team order is sent only while the main player exists and is alive; otherwise the event is
    /// dropped silently.
    /// </summary>
    private void SendTeamCmd(object obj)
    {
        Player mainPlayer = GamePlayManager.Instance.PlayerManager.MainPlayer;
        if (mainPlayer != null && mainPlayer.IsPlayerAlive())
        {
            // The payload must be a boxed integer holding a TeamOrderType value; it travels as a
            // byte, so only values up to 255 survive.
            TeamOrderButton.TeamOrderType type = (TeamOrderButton.TeamOrderType)(int)obj;
            TeamCmd_CTS message = new TeamCmd_CTS();
            message.cmdtype = (byte)type;
            // The 3D head position is projected onto the ground plane, with x kept as x and z sent
            // as y. A head at (3, 0.5, 7) becomes (3, 7).
            var pos = mainPlayer.GetHeadPos();
            message.cmdPosition = new Vector2f();
            message.cmdPosition.x = pos.x;
            message.cmdPosition.y = pos.z;
            m_client.sendGroupMessage<TeamCmd_CTS>(message, NetWorkManager.GroupId);
        }
    }

    /// <summary>
    /// Same request as SendStartGame but with gameMode 1, triggered by the team battle button.
    /// </summary>
    private void SendStartTeamBattle(object obj)
    {
        StartGame_CTS message = new StartGame_CTS();
        message.gameMode = 1;
        m_client.sendServerMessage(message);
    }
    #endregion
}
