extern alias GameServerStub;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartTests;
using static StartJobs;

/// <summary>
/// Jobs 21-24 (free battle; die, revive, game over; team battle; leave a battle) as a player does
/// them, each from one start of the program (GameContext) against the server stand-in's match.
/// </summary>
public static class BattleJobs
{
    private const string InGame = "MyWndManager/m_root/InGameUI(Clone)/";

    /// <summary>
    /// Job 21: with the fixed stick chosen in SettingUI, the lobby's start button gets the player into
    /// a free battle; the snake turns on the stick and on keys, runs faster while the speed-up button
    /// is held, the skills reach the server, the score, energy, minimap and rank list show.
    /// </summary>
    public static void FreeBattle(string save, Stub.Server server)
    {
        LogInAsReturningPlayer(save, server);
        FrontUI lobby = Window<FrontUI>(MyWndID.FrontUI);
        EngineHost.Click(lobby.mSettingBtn);
        SettingUI settings = Window<SettingUI>(MyWndID.settingUI);
        Assert.True(RunUntil(() => settings.IsActice, 1f));
        EngineHost.Click(settings.slideToggle.gameObject);
        EngineHost.Click(settings.mCloseBtn);
        Assert.Equal(PlayerHandleType.fixedStick, GlobalData.playerData.playerHandleType);
        EngineHost.Click(lobby.mStartGameBtn);
        InGameUI inGame = Window<InGameUI>(MyWndID.InGameUI);
        Assert.True(RunUntil(() => inGame.IsActice && Me() != null, 10f));
        Stub.MatchPlayer snake = SnakeOf(server);
        Assert.True(snake.alive);

        // Touches on the stick beside its centre, each across the way before: away from the middle of
        // the map, on, back toward the middle with the speed-up button held (faster, spending energy,
        // until it is let go), and back; so the trail never crosses itself.
        GameObject stick = EngineHost.Find(InGame + "m_gamePlayObj/m_leftJoyStickAnchor/m_joyStick");
        Vector2 centre = MyWndManager.Instance.m_camera.WorldToScreenPoint(stick.transform.position);
        Vector2[] offsets = { Vector2.zero, new Vector2(0, 100), new Vector2(0, -100), new Vector2(-100, 0), new Vector2(100, 0) };
        void Steer(byte way)
        {
            EngineHost.Click(stick, centre + offsets[way]);
            Assert.True(RunUntil(() => Locked(server, () => !snake.alive || snake.direction == way), 3f));
        }
        byte on = Locked(server, () => snake.direction);
        bool lowSide = Locked(server, () => on <= 2 ? snake.cellX : snake.cellY) < server.world.mapSize / 2;
        byte away = (byte)(on <= 2 ? (lowSide ? 3 : 4) : (lowSide ? 2 : 1));
        Steer(away);
        Steer(on);
        Steer(Opposite(away));

        GameObject speedUp = EngineHost.Find(InGame + "m_gamePlayObj/m_rightSpeedUpAnchor/m_speedUpButton/m_skillButton");
        float speed = Me().MOVE_SPEED;
        EngineHost.Press(speedUp, Vector2.zero);
        Assert.True(RunUntil(() => Me().MOVE_SPEED > speed, 3f));
        RunUntil(() => false, 0.5f);
        Assert.True(Locked(server, () => snake.speedUp && snake.energy < Stub.Match.kMaxEnergy));
        Assert.True(GamePlayManager.Instance.GetEnergyPercent() < 1f);
        EngineHost.Release(speedUp);
        Assert.True(RunUntil(() => Me().MOVE_SPEED == speed, 3f));
        Assert.False(Locked(server, () => snake.speedUp));
        Steer(Opposite(on));

        // And a key across the snake's way again.
        byte keyTurn = Opposite(away);
        EngineHost.KeyDown(new[] { KeyCode.None, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow }[keyTurn]);
        Assert.True(RunUntil(() => Locked(server, () => !snake.alive || snake.direction == keyTurn), 3f));

        EngineHost.Click(EngineHost.Find(InGame + "m_gamePlayObj/m_rightInvisibleAnchor/m_invisibleButton/m_skillButton"));
        Assert.True(RunUntil(() => Me().Invisible, 3f));

        Assert.Contains("9", EngineHost.Find(InGame + "m_gamePlayObj/mRankRoot/mRankCapture").GetComponent<Text>().text);
        Assert.True(inGame.GetComponentsInChildren<InGameRankContent>(true).Length > 0);
        Assert.True(GamePlayManager.Instance.GetEnergyPercent() > 0f);
        Assert.NotNull(EngineHost.Find(InGame + "m_miniMapImage").GetComponent<RawImage>().texture);
        Quit();
    }

    /// <summary>
    /// Job 22: the snake runs into the wall, the revive panel brings it back, and at the end of the
    /// round the share panel, the grading, the chest and the result lead back to the lobby. The
    /// player had filled the stars of its level and won the round before: the win opens the next
    /// level and the win streak gives grade points; the first place wins the better chest, whose
    /// unlock counts down in the lobby's chest window while the other chest waits.
    /// </summary>
    public static void DieReviveGameOver(string save, Stub.Server server)
    {
        LogInAsReturningPlayer(save, server);
        EngineHost.Click(Window<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        InGameUI inGame = Window<InGameUI>(MyWndID.InGameUI);
        Assert.True(RunUntil(() => inGame.IsActice && inGame.GetState() == InGameUI.InGameUIState.ReviveUI, 10f));
        Stub.MatchPlayer snake = SnakeOf(server);
        Assert.False(Locked(server, () => snake.alive));
        Locked(server, () => snake.player.data.rankStar = Stub.World.kLevelStars);
        Locked(server, () => snake.player.winStreak = 1);
        // The panel's buttons answer from its first frame on.
        RunUntil(() => false, 0.2f);

        EngineHost.Click(EngineHost.Find(InGame + "m_reviveUIController/m_reviveButton"));
        Assert.True(RunUntil(() => Locked(server, () => snake.alive || snake.deaths > 1), 3f));
        Assert.True(RunUntil(() => inGame.GetState() != InGameUI.InGameUIState.ReviveUI || snake.deaths > 1, 3f));

        Assert.True(RunUntil(() => inGame.GetState() == InGameUI.InGameUIState.GameOverShareUI, 10f));
        GameObject next = EngineHost.Find(InGame + "m_gameOverShareUIController/mSmallResultPanel/mSamllResultCloseBtn");
        Assert.True(RunUntil(() => next.activeInHierarchy, 5f));
        EngineHost.Click(next);
        RankSettlementUI grading = Window<RankSettlementUI>(MyWndID.RankSettlementUI);
        Assert.True(RunUntil(() => grading.IsActice && MailJobs.Field<Text>(grading, "m_sliderTxt").text == "10/100", 10f));
        Assert.Equal("Bronze II", MailJobs.Field<Text>(grading, "m_rankTitle").text);
        Assert.Equal(new uint[] { 1, 2, 1, 10 }, Locked(server, () => new[] { snake.player.data.rankSection, snake.player.data.rankNumber, snake.player.data.rankStar, snake.player.data.rankScore }));
        ContinueAfterGrading();
        GameOverTreasureUI chest = Window<GameOverTreasureUI>(MyWndID.GameOverTreasureUI);
        Assert.True(RunUntil(() => Shown(chest).Contains(LanguageTextManager.GetString("IDS_RESULT_TREASURE_DES")), 5f));
        Assert.Equal("You won a Silver chest!", chest.mTreasureTitle.text);
        Assert.Equal(2, Locked(server, () => snake.player.chests.Count));
        // The new chest takes the free slot 0 beside the first one; the round is kept once.
        Assert.Equal(new uint[] { 0, 1 }, Locked(server, () => snake.player.chests.Select(c => c.id).OrderBy(id => id).ToArray()));
        Assert.Single(Locked(server, () => snake.player.history.ToArray()));
        Assert.Single(Locked(server, () => snake.player.matchRecords.ToArray()));
        Assert.Equal(1u, Locked(server, () => snake.player.activities.Single().subActivities.Single(t => t.subActivityType == Stub.World.kGamesTask).paramList[1]));

        EngineHost.Click(chest.mCloseBtn);
        Assert.True(RunUntil(() => inGame.GetState() == InGameUI.InGameUIState.GameOverUI, 3f));
        EngineHost.Click(EngineHost.Find(InGame + "m_gameOverUIController/m_closeButton"));
        FrontUI lobby = Window<FrontUI>(MyWndID.FrontUI);
        Assert.True(RunUntil(() => lobby.IsActice && !inGame.IsActice, 5f));

        EngineHost.Click(lobby.mTreasureBoxButton.mTreasureBtn);
        TreasureUI chests = Window<TreasureUI>(MyWndID.TreasureUI);
        Assert.True(RunUntil(() => chests.IsActice, 3f));
        TreasureClientItem silver = chests.mItems[0];
        TreasureClientItem wooden = chests.mItems[1];
        EngineHost.Click(silver.mUnlockBtn);
        Assert.True(RunUntil(() => silver.mCountDown.activeSelf && silver.mCountDownText.text.StartsWith("Unlocks in 00:29:"), 5f));
        Assert.True(wooden.mNotUnlockBtn.activeSelf);
        Assert.False(wooden.mUnlockBtn.activeSelf);
        Assert.StartsWith("Chest: 00:29:", lobby.mTreasureBoxButton.mText.text);
        Quit();
    }

    /// <summary>
    /// Job 23: TeamUI's start gets the player into a team battle: the three teams and their
    /// regions, a team order back from the server, cells the snake takes for its team on keys, and
    /// at the end TeamGameOverUI with the cells and the contribution, then the lobby.
    /// </summary>
    public static void TeamBattle(string save, Stub.Server server)
    {
        LogInAsReturningPlayer(save, server);
        EngineHost.Click(Window<FrontUI>(MyWndID.FrontUI).mTeamBtn);
        TeamUI team = Window<TeamUI>(MyWndID.TeamUI);
        Assert.True(RunUntil(() => Shown(team).Contains(LanguageTextManager.GetString("IDS_TEAMUI_STARTGAME")), 3f));
        EngineHost.Click(EngineHost.Find("MyWndManager/m_root/TeamUI(Clone)/mRoot/mStartGameBtn"));
        InGameUI inGame = Window<InGameUI>(MyWndID.InGameUI);
        Assert.True(RunUntil(() => inGame.IsActice && Me() != null, 10f));
        Assert.Equal(GameMode.TeamBattleMode, GamePlayManager.Instance.CurrentGameMode);
        Assert.Equal(TeamID.team_red, GamePlayManager.Instance.PlayerManager.MainPlayerTeamId);
        Assert.Equal("36", EngineHost.Find(InGame + "m_gamePlayObj/m_teamInfoRoot/m_redScore").GetComponent<Text>().text);

        // Up then left turns the snake left whichever way it went; two cells out of the base it
        // goes down one and back right, home: the cells it closed are the team's.
        Stub.MatchPlayer snake = SnakeOf(server);
        EngineHost.KeyDown(KeyCode.UpArrow);
        Assert.True(RunUntil(() => Locked(server, () => snake.direction <= 2), 3f));
        EngineHost.KeyDown(KeyCode.LeftArrow);
        Assert.True(RunUntil(() => Locked(server, () => snake.trail.Count >= 2 || snake.taken > 0), 3f));
        int row = Locked(server, () => snake.cellY);
        EngineHost.KeyDown(KeyCode.DownArrow);
        Assert.True(RunUntil(() => Locked(server, () => snake.cellY < row || snake.taken > 0), 3f));
        EngineHost.KeyDown(KeyCode.RightArrow);
        Assert.True(RunUntil(() => Locked(server, () => snake.taken > 0), 3f));

        GameObject tip = EngineHost.Find(InGame + "m_gamePlayObj/m_teamOrderTipController/m_rootObj");
        Assert.False(tip.activeSelf);
        RunUntil(() => false, 0.2f);
        EngineHost.Click(EngineHost.Find(InGame + "m_gamePlayObj/m_teamOrderButtonManager/m_buttons0"));
        Assert.True(RunUntil(() => tip.activeSelf, 3f));

        TeamGameOverUI result = Window<TeamGameOverUI>(MyWndID.TeamGameOverUI);
        Assert.True(RunUntil(() => inGame.GetState() == InGameUI.InGameUIState.GameOverShareUI, 10f));
        GameObject next = EngineHost.Find(InGame + "m_gameOverShareUIController/mSmallResultPanel/mSamllResultCloseBtn");
        Assert.True(RunUntil(() => next.activeInHierarchy, 5f));
        EngineHost.Click(next);
        ContinueAfterGrading();
        GameOverTreasureUI chest = Window<GameOverTreasureUI>(MyWndID.GameOverTreasureUI);
        Assert.True(RunUntil(() => chest.IsActice, 5f));
        EngineHost.Click(chest.mCloseBtn);
        Assert.True(RunUntil(() => result.IsActice, 3f));
        TeamRankSingleItemController mine = result.GetComponentsInChildren<TeamRankSingleItemController>().Single(r => MailJobs.Field<Text>(r, "m_nameText").text == GlobalData.playerData.mGameName);
        Assert.Equal(Locked(server, () => snake.taken).ToString(), MailJobs.Field<Text>(mine, "m_captureNumText").text);
        Assert.Equal("100%", MailJobs.Field<Text>(mine, "m_ContributionText").text);
        EngineHost.Click(EngineHost.Find("MyWndManager/m_root/TeamGameOverUI(Clone)/m_backToLobbyButton"));
        Assert.True(RunUntil(() => Window<FrontUI>(MyWndID.FrontUI).IsActice && !result.IsActice, 5f));
        Quit();
    }

    /// <summary>
    /// Job 24: the back key, twice, leaves the battle: the server takes the snake out and the lobby
    /// shows.
    /// </summary>
    public static void LeaveBattle(string save, Stub.Server server)
    {
        LogInAsReturningPlayer(save, server);
        EngineHost.Click(Window<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        Assert.True(RunUntil(() => Window<InGameUI>(MyWndID.InGameUI).IsActice && Me() != null, 10f));
        LeaveWithTheBackKey();
        Assert.Equal(GameManager.GameState.GAME_STATE_TOWN, GameManager.Instance.CurrentState);
        Assert.Empty(Locked(server, () => server.world.matches.Values.ToArray()));
        Quit();
    }

    /// <summary>
    /// Signs in as a player who has played before: the lobby's start is a real battle, not the
    /// newbie guide.
    /// </summary>
    private static void LogInAsReturningPlayer(string save, Stub.Server server)
    {
        LogIn(save, (uint)server.Port);
        GlobalData.playerData.isNewPlayer = false;
    }

    /// <summary>
    /// RankSettlementUI shows the grading after the round; its continue button goes on.
    /// </summary>
    private static void ContinueAfterGrading()
    {
        Assert.True(RunUntil(() => Window<RankSettlementUI>(MyWndID.RankSettlementUI).IsActice, 5f));
        EngineHost.Click(EngineHost.Find("MyWndManager/m_root/RankSettlementUI(Clone)/m_root/m_content/m_continueButton"));
    }

    /// <summary>
    /// The back key, twice, leaves the battle for the lobby.
    /// </summary>
    internal static void LeaveWithTheBackKey()
    {
        EngineHost.KeyDown(KeyCode.Escape);
        RunUntil(() => false, 0.3f);
        EngineHost.KeyDown(KeyCode.Escape);
        Assert.True(RunUntil(() => Window<FrontUI>(MyWndID.FrontUI).IsActice, 5f));
    }

    /// <summary>
    /// The player's own snake on the client.
    /// </summary>
    private static Player Me()
    {
        return GamePlayManager.Instance.PlayerManager.GetPlayerByUserId(NetWorkManager.onlyUserName);
    }

    /// <summary>
    /// The way back (the server's directions: 1 up, 2 down, 3 left, 4 right).
    /// </summary>
    private static byte Opposite(byte way)
    {
        return (byte)(way % 2 == 1 ? way + 1 : way - 1);
    }

    private static Stub.MatchPlayer SnakeOf(Stub.Server server)
    {
        return Locked(server, () => server.world.matches.Values.Single().players[NetWorkManager.onlyUserName]);
    }

    private static T Locked<T>(Stub.Server server, Func<T> read)
    {
        lock (server.world)
        {
            return read();
        }
    }
}

public class BattleTests
{
    [Fact]
    public void StartButtonPlaysAFreeBattle()
    {
        using (Stub.Server server = StartServer(30f, 60))
        {
            GameContext.Run(typeof(BattleJobs), nameof(BattleJobs.FreeBattle), NewSaveFolder(), server);
        }
    }

    [Fact]
    public void DeadSnakeRevivesAndTheRoundEndsInTheLobby()
    {
        // A small map: the snake soon runs into the wall.
        using (Stub.Server server = StartServer(6f, 12))
        {
            GameContext.Run(typeof(BattleJobs), nameof(BattleJobs.DieReviveGameOver), NewSaveFolder(), server);
        }
    }

    [Fact]
    public void TeamStartPlaysATeamBattle()
    {
        using (Stub.Server server = StartServer(6f, 60))
        {
            GameContext.Run(typeof(BattleJobs), nameof(BattleJobs.TeamBattle), NewSaveFolder(), server);
        }
    }

    [Fact]
    public void BackKeyLeavesTheBattle()
    {
        using (Stub.Server server = StartServer(30f, 60))
        {
            GameContext.Run(typeof(BattleJobs), nameof(BattleJobs.LeaveBattle), NewSaveFolder(), server);
        }
    }

    private static Stub.Server StartServer(float roundSeconds, int mapSize)
    {
        Stub.Server server = new Stub.Server(0);
        server.log = line => { };
        server.world.roundSeconds = roundSeconds;
        server.world.mapSize = mapSize;
        StartTests.Start(server);
        return server;
    }
}
