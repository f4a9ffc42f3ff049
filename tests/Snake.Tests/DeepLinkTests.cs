extern alias GameServerStub;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartJobs;

/// <summary>
/// Job 29 (notifications and deep links) as a player meets it, from one start of the program
/// (GameContext).
/// </summary>
public static class DeepLinkJobs
{
    /// <summary>
    /// The app goes to the background: local notifications are set through MSDK, and cleared when
    /// it comes back; then a deep link to a player opens that player's info. Gives the titles of the
    /// notifications set, and the texts of the info window.
    /// </summary>
    public static string[][] PauseAndDeepLink(string save, uint port)
    {
        StartJobs.UseServer(port);
        GameScenes.Start(save);
        EngineHost.Paced = false;
        Assert.True(Until(() => GameManager.Instance != null && GameManager.Instance.CurrentState != GameManager.GameState.Nor, 10));
        LoginUI login = MyWndManager.Instance.Get<LoginUI>(MyWndID.LoginUI);
        login.mIsReadExplain_Toggle.isOn = true;
        EngineHost.Click(login.mQQLoginBtn);
        FrontUI lobby = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        // the lobby shows the player's chests, which the reminders are about
        string noChest = LanguageTextManager.GetString("IDS_TREASURE_BOX_TITLE1_NONE");
        Assert.True(Until(() => lobby.IsActice && lobby.mTreasureBoxButton.mText.text != "" && lobby.mTreasureBoxButton.mText.text != noChest, 10));

        EngineHost.Pause(true);
        string[] titles = Msdk.WGPlatform.Instance.LocalNotifications.Select(n => n.title).ToArray();
        EngineHost.Pause(false);
        Assert.Empty(Msdk.WGPlatform.Instance.LocalNotifications);

        com.skynet.sdk.SkyNetActivity.Instance.OpenDeepLink(DeepLinkKeyConfig.SHOW_USER_INFO, NetWorkManager.onlyUserName.ToString());
        CheckPlayerInfoUI info = MyWndManager.Instance.Get<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI);
        Assert.True(Until(() => info.IsActice, 10));
        Until(() => false, 0.5f);
        string[] texts = info.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        NetWorkManager.Instance.m_client.close();
        return new[] { titles, texts };
    }
}

/// <summary>
/// Job 29 of JOBS.md against the game server stand-in on this machine.
/// </summary>
public class DeepLinkTests
{
    [Fact]
    public void PauseSetsNotificationsAndADeepLinkOpensThePlayer()
    {
        using (Stub.Server server = new Stub.Server(0))
        {
            server.log = line => { };
            StartTests.Start(server);
            string save = Path.Combine(Path.GetTempPath(), "snake-deeplink-" + Guid.NewGuid().ToString("N"));

            string[][] shown = (string[][])GameContext.Run(typeof(DeepLinkJobs), nameof(DeepLinkJobs.PauseAndDeepLink), save, (uint)server.Port);

            // one chest reminder: of the chest unlocking, the chest to open, or the chests to unlock
            Assert.Contains(Assert.Single(shown[0]), new[] { "Your chest is unlocked", "A chest is waiting", "Unlock your chests" });
            lock (server.world)
            {
                Assert.Contains(server.world.playersByOpenId.Values.Single().data.nickName, shown[1]);
            }
        }
    }
}
