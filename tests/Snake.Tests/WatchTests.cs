extern alias GameServerStub;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartJobs;
using static StartTests;

/// <summary>
/// Job 20 (watch a match): one start of the program plays a battle, another one watches it
/// (each a GameContext of its own).
/// </summary>
public static class WatchJobs
{
    /// <summary>
    /// A player who has played before starts a battle and plays until told to stop.
    /// </summary>
    public static void Play(string save, uint port, ManualResetEventSlim stop)
    {
        LogInRealTime(save, port);
        GlobalData.playerData.isNewPlayer = false;
        EngineHost.Click(MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        Until(() => stop.IsSet, 60);
        NetWorkManager.Instance.m_client.close();
    }

    /// <summary>
    /// WatchUI lists the player; its watch button shows the match as an observer; bullet chat sent
    /// comes back on the screen; leave goes back to the lobby. Gives the texts of the list's first
    /// card and the bullet chat shown.
    /// </summary>
    public static string[][] Watch(string save, uint port)
    {
        LogInRealTime(save, port);
        EngineHost.Click(MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI).mWatchBtn);
        GameObject card = EngineHost.Find("MyWndManager/m_root/WatchUI(Clone)/fivePlayers0");
        Assert.True(Until(() => card.activeSelf, 10));
        string[] cardTexts = TextsOf(card);

        EngineHost.Click(EngineHost.Find("MyWndManager/m_root/WatchUI(Clone)/fivePlayers0/btnWatch"));
        InGameUI game = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI);
        Assert.True(Until(() => game.IsActice && GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB, 10));

        const string observer = "MyWndManager/m_root/InGameUI(Clone)/m_gamePlayObj/m_obUIController/";
        // bullet chat goes out at most once in 5 seconds since the last one (or the start)
        Until(() => Time.realtimeSinceStartup > 5.5f, 10);
        EngineHost.Find(observer + "m_BSBarRoot/m_BSInputField").GetComponent<InputField>().text = "nice move";
        EngineHost.Click(EngineHost.Find(observer + "m_BSBarRoot/m_BSSendButton"));
        GameObject bulletRoot = EngineHost.Find(observer + "m_bsTextRoot");
        Assert.True(Until(() => bulletRoot.GetComponentsInChildren<BSTextController>().Length > 0, 10));
        string[] bullets = TextsOf(bulletRoot);

        EngineHost.Click(EngineHost.Find(observer + "m_leaveObButton"));
        Assert.True(Until(() => MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI).IsActice, 10));
        Assert.Equal(GameManager.GameState.GAME_STATE_TOWN, GameManager.Instance.CurrentState);
        NetWorkManager.Instance.m_client.close();
        return new[] { cardTexts, bullets };
    }

    private static string[] TextsOf(GameObject go)
    {
        return go.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }
}

/// <summary>
/// Job 20 of JOBS.md against the game server stand-in on this machine.
/// </summary>
public class WatchTests
{
    [Fact]
    public void WatcherSeesTheMatchChatsAndLeaves()
    {
        using (Stub.Server server = new Stub.Server(0))
        using (ManualResetEventSlim stop = new ManualResetEventSlim())
        {
            server.log = line => { };
            StartTests.Start(server);
            Task player = Task.Run(() => GameContext.Run(typeof(WatchJobs), nameof(WatchJobs.Play), NewSaveFolder(), (uint)server.Port, stop));
            string name = null;
            for (int i = 0; i < 600 && name == null; i++)
            {
                Thread.Sleep(50);
                lock (server.world)
                {
                    name = server.world.matches.Values.SelectMany(m => m.players.Values).Where(p => p.ready).Select(p => p.player.data.nickName).FirstOrDefault();
                }
            }
            Assert.NotNull(name);

            try
            {
                string[][] shown = (string[][])GameContext.Run(typeof(WatchJobs), nameof(WatchJobs.Watch), NewSaveFolder(), (uint)server.Port);

                Assert.Contains(name, shown[0]);
                Assert.Contains("nice move", shown[1]);
                lock (server.world)
                {
                    Assert.Empty(server.world.matches.Values.Single().watchers);
                }
            }
            finally
            {
                stop.Set();
                player.Wait();
            }
        }
    }
}
