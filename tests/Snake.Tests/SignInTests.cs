extern alias GameServerStub;
using System.Linq;
using UnityEngine;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 16 (daily sign-in) as a player does it, from one start of the program (GameContext).
/// </summary>
public static class SignInJobs
{
    /// <summary>
    /// The lobby's sign-in button shows the calendar, which signs today in by itself and shows the
    /// day's award; opening it again the same day gives nothing more. Gives the coins the lobby
    /// shows.
    /// </summary>
    public static string SignInOncePerDay(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        SignInData data = GameDataMgr.Instance.GetGameData<SignInData>(eGameDataType.signIn);
        Assert.True(StartJobs.RunUntil(() => data.GetSignInfo(SignInType.DailySignIn) != null, 5f));
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);

        EngineHost.Click(lobby.mSignInBtn);
        SignInUI calendar = StartJobs.Window<SignInUI>(MyWndID.SignInUI);
        ComonItemShowUI award = StartJobs.Window<ComonItemShowUI>(MyWndID.ComonItemShowUI);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(award).Contains("x100"), 5f));
        Assert.True(calendar.IsActice);
        Assert.True(data.IsSignToday(SignInType.DailySignIn));
        Assert.Equal(1, data.GetSignInfo(SignInType.DailySignIn).signDay);
        EngineHost.Click(MailJobs.Field<UnityEngine.UI.Button>(award, "m_sureButton").gameObject);

        EngineHost.Click(MailJobs.Field<UnityEngine.UI.Button>(calendar, "m_closeButton").gameObject);
        Assert.False(calendar.IsActice);
        EngineHost.Click(lobby.mSignInBtn);
        StartJobs.RunUntil(() => false, 1.5f);
        Assert.Equal(string.Empty, StartJobs.Shown(award));
        string coins = lobby.mCoin_text.text;
        StartJobs.Quit();
        return coins;
    }
}

/// <summary>
/// Job 16 of JOBS.md against the game server stand-in on a free port of this machine.
/// </summary>
public class SignInTests
{
    [Fact]
    public void CalendarSignsInOnceADayAndGivesTheDaysAward()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string coins = (string)GameContext.Run(typeof(SignInJobs), nameof(SignInJobs.SignInOncePerDay), StartTests.NewSaveFolder(), (uint)server.Port);

            Assert.Equal("1100", coins);
            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(1, player.signIns.Single(s => s.signType == Stub.World.kDailySignIn).signDay);
                Assert.Equal(1100u, player.data.currencys[Stub.World.kCoin]);
            }
        }
    }
}
