extern alias GameServerStub;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartJobs;
using static StartTests;

/// <summary>
/// Job 26 (the newbie guide) as a new player meets it, from one start of the program (GameContext).
/// </summary>
public static class GuideJobs
{
    /// <summary>
    /// A new player's first start is the scripted guide; each tip waits for its move; the guide
    /// ends by starting a real battle. Gives the tips shown, in order.
    /// </summary>
    public static string[] PlayTheGuide(string save, uint port)
    {
        NewplayerGuideInGameUI guide = StartTheGuide(save, port);
        Text tip = guide.GetComponentsInChildren<Text>(true).Single(t => t.name == "m_text_tips");
        string[] tips = new string[6];
        // the snake goes its first cells, then the first tip waits for a move
        Assert.True(Until(() => tip.text != "", 10));
        CmdControl[] moves = { CmdControl.Right, CmdControl.Down, CmdControl.Left };
        for (int i = 0; i < moves.Length; i++)
        {
            tips[i] = tip.text;
            // what the joystick or the arrow keys send
            EventManager.Instance.TriggerEvent(EventType.CmdControl, moves[i]);
            Assert.True(Until(() => tip.text != tips[i], 10));
        }
        tips[3] = tip.text;
        Assert.True(Until(() => tip.text != tips[3], 10));
        tips[4] = tip.text;
        EngineHost.Click(EngineHost.Find("MyWndManager/m_root/InGameUI(Clone)/m_gamePlayObj/m_rightSpeedUpAnchor/m_speedUpButton/m_skillButton"));
        Assert.True(Until(() => tip.text != tips[4], 10));
        tips[5] = tip.text;

        Assert.True(Until(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_BATTLE, 10));
        Assert.False(guide.IsActice);
        NetWorkManager.Instance.m_client.close();
        return tips;
    }

    /// <summary>
    /// The skip button ends the guide at once with a real battle.
    /// </summary>
    public static void SkipTheGuide(string save, uint port)
    {
        NewplayerGuideInGameUI guide = StartTheGuide(save, port);
        EngineHost.Click(EngineHost.Find("MyWndManager/m_root/NewplayerGuideInGameUI(Clone)/m_skipButton"));
        Assert.True(Until(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_BATTLE, 10));
        Assert.False(guide.IsActice);
        NetWorkManager.Instance.m_client.close();
    }

    private static NewplayerGuideInGameUI StartTheGuide(string save, uint port)
    {
        LogInRealTime(save, port);
        FrontUI lobby = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);

        EngineHost.Click(lobby.mStartGameBtn);
        NewplayerGuideInGameUI guide = MyWndManager.Instance.Get<NewplayerGuideInGameUI>(MyWndID.NewplayerGuideInGameUI);
        Assert.True(Until(() => guide.IsActice, 10));
        Assert.Equal(GameManager.GameState.GAME_STATE_NEWPLAYER_GUIDE, GameManager.Instance.CurrentState);
        return guide;
    }
}

/// <summary>
/// Job 26 of JOBS.md against the game server stand-in on this machine.
/// </summary>
public class GuideTests
{
    [Fact]
    public void NewPlayersFirstGameIsTheGuideThenARealBattle()
    {
        using (Stub.Server server = StartServer())
        {
            string[] tips = (string[])GameContext.Run(typeof(GuideJobs), nameof(GuideJobs.PlayTheGuide), NewSaveFolder(), (uint)server.Port);

            Assert.Equal(new[] { "Swipe right to turn right", "Now swipe down", "Swipe left to head back home",
                "Back home: the land you circled is yours!", "Press the speed button to speed up", "Well done! Now for a real game" }, tips);
            AssertInABattle(server);
        }
    }

    [Fact]
    public void SkipEndsTheGuideWithARealBattle()
    {
        using (Stub.Server server = StartServer())
        {
            GameContext.Run(typeof(GuideJobs), nameof(GuideJobs.SkipTheGuide), NewSaveFolder(), (uint)server.Port);

            AssertInABattle(server);
        }
    }

    private static void AssertInABattle(Stub.Server server)
    {
        lock (server.world)
        {
            Assert.Single(server.world.matches);
        }
    }
}
