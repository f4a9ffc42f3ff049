extern alias GameServerStub;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartJobs;
using static StartTests;

/// <summary>
/// Job 27 (lost connection) as a player meets it, from one start of the program (GameContext).
/// </summary>
public static class ReconnectJobs
{
    /// <summary>
    /// The server goes away: ReconnectionUI retries until it gives up; the server comes back and
    /// the retry button signs in again. Gives the texts of the floating tips then.
    /// </summary>
    public static string[] ServerGoesAwayAndComesBack(string save, int port, Func<object> restart)
    {
        LogInRealTime(save, (uint)port);
        ReconnectionUI reconnection = Window<ReconnectionUI>(MyWndID.ReconnectionUI);
        restart();
        Assert.True(Until(() => Shown(reconnection).Contains(LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM")), 10));

        restart();
        EngineHost.Click(reconnection.mSureBtn);
        Assert.True(Until(() => Shown(Window<TipsUI>(MyWndID.TipsUI)).Contains(LanguageTextManager.GetString("IDS_FLOATTIPS_RECONNECTED")), 10));
        Assert.Equal(string.Empty, Shown(reconnection));
        Assert.True(Window<FrontUI>(MyWndID.FrontUI).IsActice);
        string[] tips = Window<TipsUI>(MyWndID.TipsUI).GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text).ToArray();
        NetWorkManager.Instance.m_client.close();
        return tips;
    }

    /// <summary>
    /// The server goes into maintenance: ReconnectionUI shows the notice of the web service instead
    /// of retrying; after the maintenance, back from the background, the app signs in again. Gives the
    /// notice shown.
    /// </summary>
    public static string Maintenance(string save, int port, Action<string> maintain)
    {
        LogInRealTime(save, (uint)port);
        ReconnectionUI reconnection = Window<ReconnectionUI>(MyWndID.ReconnectionUI);
        maintain("Down for maintenance until 10:00");
        Assert.True(Until(() => reconnection.mMaintainNoticeObj.activeSelf, 10));
        string notice = reconnection.mMaintainNoticeText.text;

        maintain("");
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        Assert.True(Until(() => !reconnection.mRootObj.activeSelf && Window<FrontUI>(MyWndID.FrontUI).IsActice, 10));
        NetWorkManager.Instance.m_client.close();
        return notice;
    }

    /// <summary>
    /// The connection drops in a battle: the client signs in again, ReconnectGameUI shows and the
    /// player is back in the battle. Gives the session ids before and after.
    /// </summary>
    public static ulong[] MatchLeftRunning(string save, int port, Func<object> drop)
    {
        LogInRealTime(save, (uint)port);
        // a player who has played before: the start button starts a battle, not the guide
        GlobalData.playerData.isNewPlayer = false;
        EngineHost.Click(Window<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        Assert.True(Until(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_BATTLE, 10));
        ulong before = NetWorkManager.onlyUserName;

        drop();
        Assert.True(Until(() => Window<ReconnectGameUI>(MyWndID.ReconnectGameUI).IsActice, 10));
        Assert.True(Until(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_BATTLE
            && Window<InGameUI>(MyWndID.InGameUI).IsActice, 10));
        Assert.False(Window<ReconnectGameUI>(MyWndID.ReconnectGameUI).IsActice);
        ulong after = NetWorkManager.onlyUserName;
        NetWorkManager.Instance.m_client.close();
        return new[] { before, after };
    }

    /// <summary>
    /// The round ends while the connection is down: back in the lobby, ReconnectionGameResultUI
    /// gives the place. Gives its result text.
    /// </summary>
    public static string MatchEndedWhileAway(string save, int port, Func<object> dropUntilTheEnd)
    {
        LogInRealTime(save, (uint)port);
        // a player who has played before: the start button starts a battle, not the guide
        GlobalData.playerData.isNewPlayer = false;
        EngineHost.Click(Window<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        Assert.True(Until(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_BATTLE, 10));

        dropUntilTheEnd();
        ReconnectionGameResultUI result = Window<ReconnectionGameResultUI>(MyWndID.ReconnectionGameResultUI);
        Assert.True(Until(() => result.IsActice, 10));
        Assert.True(Window<FrontUI>(MyWndID.FrontUI).IsActice);
        NetWorkManager.Instance.m_client.close();
        return result.mResult_text.text;
    }
}

/// <summary>
/// Job 27 of JOBS.md against the game server stand-in on this machine.
/// </summary>
public class ReconnectTests
{
    [Fact]
    public void ServerThatComesBackIsReachedAgainByTheRetryButton()
    {
        int port = FreePort();
        Stub.Server server = StartServer(port);
        int starts = 0;
        Func<object> restart = () =>
        {
            // first call: the server goes away; second: it comes back
            if (starts++ == 0)
            {
                server.Dispose();
            }
            else
            {
                server = StartServer(port);
            }
            return null;
        };
        try
        {
            string[] tips = (string[])GameContext.Run(typeof(ReconnectJobs), nameof(ReconnectJobs.ServerGoesAwayAndComesBack), NewSaveFolder(), port, restart);

            Assert.Contains("Reconnected", tips);
            lock (server.world)
            {
                // the server that came back knows the player: it signed in there
                Assert.Single(server.world.playersByOpenId);
            }
        }
        finally
        {
            server.Dispose();
        }
    }

    [Fact]
    public void MaintenanceShowsItsNoticeAndTheRetryButtonSignsInAfterIt()
    {
        using (Stub.Server server = StartServer(0))
        {
            Action<string> maintain = server.Maintain;
            string notice = (string)GameContext.Run(typeof(ReconnectJobs), nameof(ReconnectJobs.Maintenance), NewSaveFolder(), server.Port, maintain);

            Assert.Equal("Down for maintenance until 10:00", notice);
        }
    }

    [Fact]
    public void ConnectionLostInABattleRejoinsTheMatch()
    {
        using (Stub.Server server = StartServer(0))
        {
            Func<object> drop = () =>
            {
                lock (server.world)
                {
                    server.world.playersByOpenId.Values.Single().session.Close();
                }
                return null;
            };
            ulong[] ids = (ulong[])GameContext.Run(typeof(ReconnectJobs), nameof(ReconnectJobs.MatchLeftRunning), NewSaveFolder(), server.Port, drop);

            Assert.NotEqual(ids[0], ids[1]);
            lock (server.world)
            {
                Stub.Match match = server.world.matches.Values.Single();
                Assert.Equal(new[] { ids[1] }, match.players.Keys.ToArray());
            }
        }
    }

    [Fact]
    public void MatchThatEndedWhileAwayShowsThePlaceInTheLobby()
    {
        using (Stub.Server server = StartServer(0))
        {
            server.world.roundSeconds = 3f;
            Func<object> dropUntilTheEnd = () =>
            {
                lock (server.world)
                {
                    server.world.playersByOpenId.Values.Single().session.Close();
                }
                Thread.Sleep(3500);
                return null;
            };
            string result = (string)GameContext.Run(typeof(ReconnectJobs), nameof(ReconnectJobs.MatchEndedWhileAway), NewSaveFolder(), server.Port, dropUntilTheEnd);

            Assert.Equal("Your final place: 1", result);
            lock (server.world)
            {
                // The round that ended while the player was away counts among its games.
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(1u, player.activities.Single().subActivities.Single(t => t.subActivityType == Stub.World.kGamesTask).paramList[1]);
            }
        }
    }

    private static Stub.Server StartServer(int port)
    {
        Stub.Server server = new Stub.Server(port);
        server.log = line => { };
        StartTests.Start(server);
        return server;
    }

    private static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
