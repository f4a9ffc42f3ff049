extern alias GameServerStub;
using System.Linq;
using UnityEngine;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 18 of JOBS.md (share and rewards) against the game server stand-in on a free port of this
/// machine.
/// </summary>
public class ShareTests
{
    [Fact]
    public void ShareLinkIsShownAndTheFirstShareOfTheDayIsRewardedOnce()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string[] shown = (string[])GameContext.Run(typeof(ShareJobs), nameof(ShareJobs.ShareTwice), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(new[] { "1100", "1100" }, shown);
                Assert.Equal(1100u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal(100u, player.shareTotalCoin);
            }
        }
    }
}

/// <summary>
/// Job 18 as a player does it, from one start of the program (GameContext).
/// </summary>
public static class ShareJobs
{
    /// <summary>
    /// The lobby's share page shows the player's link and its QR code and copies it; its share
    /// button opens the share window, and a share through QQ gives the first-share award. ShareUI
    /// asks a short link service for the link first (a web address of the code's, not reached
    /// here), so the share it then hands to the MSDK stand-in is made as it makes it. A second share
    /// gives no award. Gives the coins the lobby shows after each share.
    /// </summary>
    public static string[] ShareTwice(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        EngineHost.Click(lobby.mShareAwardBtn);
        ShareAwardUI page = StartJobs.Window<ShareAwardUI>(MyWndID.ShareAwardUI);
        Assert.True(StartJobs.RunUntil(() => page.mUrlLable.text.StartsWith("http"), 5f));
        Assert.NotNull(page.mCodeImage.texture);
        string url = page.mUrlLable.text;
        Assert.Equal("http://127.0.0.1/share/" + GlobalData.playerData.mAwardPlayerID + "?source=1", url);

        EngineHost.Click(page.mCopyUrlBtn);
        Assert.Contains(LanguageTextManager.GetString("IDS_SHAREUI_COPYSUCCESS"), StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)));

        EngineHost.Click(page.mShareGameBtn);
        Assert.True(StartJobs.Window<ShareUI>(MyWndID.ShareUI).IsActice);
        ComonItemShowUI award = StartJobs.Window<ComonItemShowUI>(MyWndID.ComonItemShowUI);
        Msdk_SkyNet.Instance.ShareUrl(LoginMode.qq, "title", "message", url, new byte[0]);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(award).Contains(LanguageTextManager.GetString("IDS_SHAREGETITEM_FIRSTTITLE")), 5f));
        string coinsAfterFirst = lobby.mCoin_text.text;

        EngineHost.Click(award.transform.Find("mRoot/m_sureButton").gameObject);
        Msdk_SkyNet.Instance.ShareUrl(LoginMode.qq, "title", "message", url, new byte[0]);
        StartJobs.RunUntil(() => false, 1f);
        Assert.Equal(string.Empty, StartJobs.Shown(award));
        string[] shown = { coinsAfterFirst, lobby.mCoin_text.text };
        StartJobs.Quit();
        return shown;
    }
}
