extern alias GameServerStub;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartJobs;

/// <summary>
/// Job 25 (room voice chat in a battle), from one start of the program (GameContext).
/// </summary>
public static class VoiceJobs
{
    /// <summary>
    /// With the voice chat switched on, a battle joins its voice room and shows the mic; robbing
    /// it gives the player the mic. Gives the voice state then.
    /// </summary>
    public static string RobTheMic(string save, uint port)
    {
        LogInRealTime(save, port);
        FrontUI lobby = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);

        // the answer of the activity switch service (GameManager.StartDownLoadMiroToActivity), which
        // this machine can't reach: voice chat is on for this version
        EventManager.Instance.TriggerEvent(EventType.GetMiroToActivityData, "{\"activityList\":[{\"event_position\":\""
            + MiroToActivityType.xfhy_voice_chat + "\",\"event_ext\":\"true\",\"version_mix\":\"" + MySkyNet.GetVersionName() + "\"}]}");
        // a player who has played before: the start button starts a battle
        GlobalData.playerData.isNewPlayer = false;
        EngineHost.Click(lobby.mStartGameBtn);
        ImgameRobChatePlane mic = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI).GetComponentInChildren<ImgameRobChatePlane>(true);
        Assert.True(Until(() => mic.gameObject.activeInHierarchy && mic.mRobChatStateObj.activeSelf, 10));

        EngineHost.Click(mic.mRobChatBtn);
        Assert.True(Until(() => mic.mSelfChatStateObj.activeSelf, 10));
        string state = RoomChatMgr.Instance.robChatState.ToString();
        NetWorkManager.Instance.m_client.close();
        return state;
    }
}

/// <summary>
/// Job 25 of JOBS.md against the game server stand-in on this machine.
/// </summary>
public class VoiceTests
{
    [Fact]
    public void BattleJoinsTheVoiceRoomAndRobbingTheMicPaysForIt()
    {
        using (Stub.Server server = new Stub.Server(0))
        {
            server.log = line => { };
            server.Start();
            string save = Path.Combine(Path.GetTempPath(), "snake-voice-" + Guid.NewGuid().ToString("N"));

            string state = (string)GameContext.Run(typeof(VoiceJobs), nameof(VoiceJobs.RobTheMic), save, (uint)server.Port);

            Assert.Equal("selfChat", state);
            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(100u - Stub.Match.kRobCost, player.data.currencys[Stub.World.kDiamond]);
                Stub.Match match = server.world.matches.Values.Single();
                Assert.Same(player, match.players[match.talker].player);
            }
        }
    }
}
