extern alias GameServerStub;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 28 (server notices) as a player meets it, from one start of the program (GameContext);
/// the server's operator gives its commands meanwhile.
/// </summary>
public static class NoticesJobs
{
    /// <summary>
    /// In the lobby: a notice runs on the marquee, an error code shows its tip, another its dialog.
    /// </summary>
    public static void PushedToThePlayer(string save, uint port, Func<string, object> server)
    {
        StartJobs.LogIn(save, port);
        MarqueeUI marquee = StartJobs.Window<MarqueeUI>(MyWndID.MarqueeUI);
        server("notice Servers restart at 3:00");
        Assert.True(StartJobs.RunUntil(() => marquee.mRoot.activeInHierarchy, 5f));
        Assert.Equal("Servers restart at 3:00", marquee.mContent.text);

        server("error " + Stub.Handlers.kErrorMailId);
        Assert.True(StartJobs.RunUntil(() => StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)).Contains(LanguageTextManager.GetString("IDS_MAIL_IDWRONGTIPS")), 5f));

        // 6: the login failed; the dialog offers to log in again
        ComonOneTipUI dialog = StartJobs.Window<ComonOneTipUI>(MyWndID.commonOneTip);
        server("error 6");
        Assert.True(StartJobs.RunUntil(() => dialog.IsActice, 5f));
        Assert.Equal(LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL05"), dialog.mDesText.text);
        StartJobs.Quit();
    }

    /// <summary>
    /// In the lobby: each error code that ErrorCodeService answers with a tip shows a text, not its
    /// key.
    /// </summary>
    public static void EveryErrorCodeShowsAText(string save, uint port, Func<string, object> server)
    {
        StartJobs.LogIn(save, port);
        TipsUI tips = StartJobs.Window<TipsUI>(MyWndID.TipsUI);
        IEnumerable<int> codes = new[] { 3, 4 }.Concat(Enumerable.Range(7, 8)).Concat(Enumerable.Range(17, 20)).Concat(Enumerable.Range(39, 3));
        foreach (int code in codes)
        {
            foreach (Text text in tips.GetComponentsInChildren<Text>(true))
            {
                text.text = "";
            }
            server("error " + code);
            string tip = null;
            Assert.True(StartJobs.RunUntil(() => (tip = StartJobs.TextsOf(tips).FirstOrDefault(t => t != "")) != null, 5f), "no tip for code " + code);
            Assert.DoesNotContain(",null string", tip);
        }
        StartJobs.Quit();
    }

    /// <summary>
    /// A login while players are ahead in the queue waits in QueueLoadingUI, which counts them down;
    /// when the queue is empty the lobby shows.
    /// </summary>
    public static void WaitInTheLoginQueue(string save, uint port, Func<string, object> server)
    {
        StartJobs.StartProgram(save, port);
        QueueLogingUI queue = StartJobs.Window<QueueLogingUI>(MyWndID.QueueLoadingUI);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        server("queue 2");
        LoginUI login = StartJobs.Window<LoginUI>(MyWndID.LoginUI);
        login.mIsReadExplain_Toggle.isOn = true;
        EngineHost.Click(login.mQQLoginBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(queue).Contains(string.Format(LanguageTextManager.GetString("IDS_LINE_SUCCESS"), 2)), 10f));

        server("queue 1");
        Assert.True(StartJobs.RunUntil(() => queue.mDes_text.text == string.Format(LanguageTextManager.GetString("IDS_LINE_SUCCESS"), 1), 5f));
        Assert.False(lobby.IsActice);

        server("queue 0");
        Assert.True(StartJobs.RunUntil(() => lobby.IsActice, 5f));
        Assert.Equal(string.Empty, StartJobs.Shown(queue));
        StartJobs.Quit();
    }
}

/// <summary>
/// Job 28 of JOBS.md against the game server stand-in on a free port of this machine, with the
/// operator's commands given as on its standard input.
/// </summary>
public class NoticesTests
{
    [Fact]
    public void NoticeAndErrorCodesReachThePlayerOnline()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            GameContext.Run(typeof(NoticesJobs), nameof(NoticesJobs.PushedToThePlayer), StartTests.NewSaveFolder(), (uint)server.Port, Operator(server));
        }
    }

    [Fact]
    public void EveryErrorCodeShowsATextNotAKey()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            GameContext.Run(typeof(NoticesJobs), nameof(NoticesJobs.EveryErrorCodeShowsAText), StartTests.NewSaveFolder(), (uint)server.Port, Operator(server));
        }
    }

    [Fact]
    public void LoginWaitsInTheQueueUntilItIsEmpty()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            GameContext.Run(typeof(NoticesJobs), nameof(NoticesJobs.WaitInTheLoginQueue), StartTests.NewSaveFolder(), (uint)server.Port, Operator(server));
        }
    }

    private static Func<string, object> Operator(Stub.Server server)
    {
        return line =>
        {
            StringWriter output = new StringWriter();
            Stub.ServerConsole.Run(server, line, output);
            Assert.Equal("ok", output.ToString().Trim());
            return null;
        };
    }
}
