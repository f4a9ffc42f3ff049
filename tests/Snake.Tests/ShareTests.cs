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
    public void ShareLinkIsShownTheFirstShareOfTheDayIsRewardedOnceAndAnAdGivesDiamonds()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string[] shown = (string[])GameContext.Run(typeof(ShareJobs), nameof(ShareJobs.ShareTwiceAndWatchAnAd), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(new[] { "1100", "1100", "110" }, shown);
                Assert.Equal(1100u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal(100u, player.shareTotalCoin);
                Assert.Equal(1u, player.watchAds.Single(a => a.blockid == Stub.World.kAdFreeDiamond).count);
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
    /// The lobby's share page shows the player's link (from the long-link service) and its QR code
    /// and copies it; its share button opens the share window, whose QQ button asks the short-link
    /// service and shares through the MSDK stand-in: the first share gives the first-share award, a
    /// second one none. The page's video ad (switched on by the activity switch service) gives
    /// diamonds. Gives the coins the lobby shows after each share and the diamonds after the ad.
    /// </summary>
    public static string[] ShareTwiceAndWatchAnAd(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        EngineHost.Click(lobby.mShareAwardBtn);
        ShareAwardUI page = StartJobs.Window<ShareAwardUI>(MyWndID.ShareAwardUI);
        Assert.True(StartJobs.RunUntil(() => page.mUrlLable.text.StartsWith("http"), 5f));
        Assert.NotNull(page.mCodeImage.texture);
        Assert.Equal("http://127.0.0.1:" + GameScenes.WebPort + "/share/" + GlobalData.playerData.mAwardPlayerID + "?source=1", page.mUrlLable.text);

        EngineHost.Click(page.mCopyUrlBtn);
        Assert.Contains(LanguageTextManager.GetString("IDS_SHAREUI_COPYSUCCESS"), StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)));

        EngineHost.Click(page.mShareGameBtn);
        ShareUI share = StartJobs.Window<ShareUI>(MyWndID.ShareUI);
        Assert.True(share.IsActice);
        ComonItemShowUI award = StartJobs.Window<ComonItemShowUI>(MyWndID.ComonItemShowUI);
        EngineHost.Click(share.mShareBtns[0]);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(award).Contains(LanguageTextManager.GetString("IDS_SHAREGETITEM_FIRSTTITLE")), 5f));
        string coinsAfterFirst = lobby.mCoin_text.text;

        EngineHost.Click(award.transform.Find("mRoot/m_sureButton").gameObject);
        EngineHost.Click(share.mShareBtns[0]);
        StartJobs.RunUntil(() => false, 1f);
        Assert.Equal(string.Empty, StartJobs.Shown(award));
        string coinsAfterSecond = lobby.mCoin_text.text;

        Assert.True(page.mShowAdBtn.activeSelf);
        EngineHost.Click(page.mShowAdBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(award).Contains(LanguageTextManager.GetString("IDS_WATCHAD_REWARD")), 5f));
        string[] shown = { coinsAfterFirst, coinsAfterSecond, lobby.mDiamond_text.text };
        StartJobs.Quit();
        return shown;
    }
}
