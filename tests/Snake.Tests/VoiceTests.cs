extern alias GameServerStub;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartJobs;

/// <summary>
/// Job 25 (room voice chat in a battle), each player from one start of the program (GameContext).
/// </summary>
public static class VoiceJobs
{
    /// <summary>
    /// A player who has played before starts a battle: voice chat is on (the activity switch
    /// service), so the battle joins its voice room and shows the mic. Gives the mic panel.
    /// </summary>
    private static ImgameRobChatePlane StartBattle(string save, uint port)
    {
        LogInRealTime(save, port);
        GlobalData.playerData.isNewPlayer = false;
        EngineHost.Click(MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        ImgameRobChatePlane mic = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI).GetComponentInChildren<ImgameRobChatePlane>(true);
        Assert.True(Until(() => mic.gameObject.activeInHierarchy && mic.mRobChatStateObj.activeSelf, 10));
        return mic;
    }

    /// <summary>
    /// Once the other player is in the battle too, robs the mic: the player has it. Gives the voice
    /// state then.
    /// </summary>
    public static string RobTheMic(string save, uint port, ManualResetEventSlim together)
    {
        ImgameRobChatePlane mic = StartBattle(save, port);
        Assert.True(Until(() => together.IsSet, 30));
        EngineHost.Click(mic.mRobChatBtn);
        Assert.True(Until(() => mic.mSelfChatStateObj.activeSelf, 10));
        string state = RoomChatMgr.Instance.robChatState.ToString();
        Until(() => false, 2);
        NetWorkManager.Instance.m_client.close();
        return state;
    }

    /// <summary>
    /// The other player in the battle sees who has the mic. Gives the name shown.
    /// </summary>
    public static string HearTheMic(string save, uint port)
    {
        ImgameRobChatePlane mic = StartBattle(save, port);
        Assert.True(Until(() => mic.mOtherChatStateObj.activeSelf, 40));
        string name = mic.mOtherChatNameLable.text;
        NetWorkManager.Instance.m_client.close();
        return name;
    }
}

/// <summary>
/// Job 25 of JOBS.md against the game server stand-in on this machine; its two players sign in at once.
/// </summary>
public class VoiceTests
{
    [Fact]
    public void PlayerRobsTheMicPaysForItAndTheOtherSeesIt()
    {
        using (Stub.Server server = StartTests.StartServer())
        using (ManualResetEventSlim together = new ManualResetEventSlim())
        {
            // the platform's accounts file is there but empty: both sign-ins reach the lobby and both are recorded
            string accounts = Path.Combine((string)AppDomain.CurrentDomain.GetData("shared folder of " + server.Port), "MsdkAccounts.json");
            Directory.CreateDirectory(Path.GetDirectoryName(accounts));
            File.WriteAllText(accounts, "");
            Task<object> listener = Task.Run(() => GameContext.Run(typeof(VoiceJobs), nameof(VoiceJobs.HearTheMic), StartTests.NewSaveFolder(), (uint)server.Port));
            Task<object> robber = Task.Run(() => GameContext.Run(typeof(VoiceJobs), nameof(VoiceJobs.RobTheMic), StartTests.NewSaveFolder(), (uint)server.Port, together));
            for (int i = 0; i < 600 && !together.IsSet; i++)
            {
                Thread.Sleep(50);
                lock (server.world)
                {
                    if (server.world.matches.Values.Any(m => m.players.Values.Count(p => p.ready) == 2))
                    {
                        together.Set();
                    }
                }
            }

            Assert.Equal("selfChat", (string)robber.Result);
            string heard = (string)listener.Result;
            lock (server.world)
            {
                Stub.Match match = server.world.matches.Values.Single();
                Assert.Equal(match.players[match.talker].nickName, heard);
                Assert.Equal(100u - Stub.Match.kRobCost, match.players[match.talker].player.data.currencys[Stub.World.kDiamond]);
                Assert.Equal(2, server.world.playersByOpenId.Count);
                Assert.All(server.world.playersByOpenId.Keys, openId => Assert.Contains(openId, File.ReadAllText(accounts)));
            }
        }
    }
}
