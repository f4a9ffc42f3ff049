extern alias GameServerStub;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartTests;

/// <summary>
/// Jobs 5 and 6 of JOBS.md (settings, redeeming a gift code) against the game server stand-in on a
/// free port of this machine.
/// </summary>
public class SettingsTests
{
    [Fact]
    public void SettingsAreSavedAndLogOutReturnsToTheLogin()
    {
        using (Stub.Server server = StartServer())
        {
            string save = NewSaveFolder();
            GameContext.Run(typeof(SettingsJobs), nameof(SettingsJobs.ChangeSettingsAndLogOut), save, (uint)server.Port);
            lock (server.world)
            {
                Assert.Null(server.world.playersByOpenId.Values.Single().session);
            }

            object[] saved = (object[])GameContext.Run(typeof(SettingsJobs), nameof(SettingsJobs.SavedSettings), save, (uint)server.Port);
            Assert.Equal(new object[] { false, true, "analogStick", "right" }, saved);
        }
    }

    [Fact]
    public void EveryLanguageTranslatesTheWindowAndTheNextStartOpens()
    {
        using (Stub.Server server = StartServer())
        {
            string save = NewSaveFolder();
            string[] titles = (string[])GameContext.Run(typeof(SettingsJobs), nameof(SettingsJobs.PickEveryLanguage), save, (uint)server.Port);
            Assert.Equal(new[] { "Settings", "設定", "Settings", "設定", "설정", "Settings", "Pengaturan", "الإعدادات" }, titles);
            Assert.True((bool)GameContext.Run(typeof(StartJobs), nameof(StartJobs.ReachesTheLobbyByItself), save, (uint)server.Port));
        }
    }

    [Fact]
    public void GiftCodeIsRedeemedOnceAndAnEmptyCodeIsRefused()
    {
        using (Stub.Server server = StartServer())
        {
            string[] shown = (string[])GameContext.Run(typeof(SettingsJobs), nameof(SettingsJobs.RedeemGiftCodes), NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(1000u + 300u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal(new[] { "This gift code is not valid", "Gift code redeemed", "1300", "This gift code has been used" }, shown);
            }
        }
    }
}

/// <summary>
/// Jobs 5 and 6 as a player does them, each from one start of the program (GameContext).
/// </summary>
public static class SettingsJobs
{
    /// <summary>
    /// Job 5: music off, analog stick with the right hand, traditional Chinese (the open window
    /// re-translates), close; then log out, which ends at the login screen.
    /// </summary>
    public static void ChangeSettingsAndLogOut(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        SettingUI settings = OpenSettings();

        EngineHost.Click(settings.mBgToggle.gameObject);
        EngineHost.Click(settings.analogStickToggle.gameObject);
        EngineHost.Click(settings.rightToggle.gameObject);
        Assert.False(settings.slideToggle.isOn);
        Assert.False(settings.leftToggle.isOn);
        settings.dropDown.value = (int)eLanguageType.ChineseTraditional;
        Assert.Equal("設定", settings.mTitle_text.text);
        EngineHost.Click(settings.mCloseBtn);
        StartJobs.RunUntil(() => false, 0.2f);

        settings = OpenSettings();
        EngineHost.Click(settings.mCencleLoginInBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Window<LoginUI>(MyWndID.LoginUI).IsActice, 5f));
        Assert.False(StartJobs.Window<FrontUI>(MyWndID.FrontUI).IsActice);
        StartJobs.Quit();
    }

    /// <summary>
    /// Job 5: each language of the settings list in turn, the open window re-translated by each;
    /// gives the window's title in each. The last one picked stays saved.
    /// </summary>
    public static string[] PickEveryLanguage(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        SettingUI settings = OpenSettings();
        List<string> titles = new List<string>();
        for (int language = 0; language < settings.dropDown.options.Count; language++)
        {
            settings.dropDown.value = language;
            titles.Add(settings.mTitle_text.text);
        }
        StartJobs.Quit();
        return titles.ToArray();
    }

    /// <summary>
    /// A new start after job 5: the login screen waits (no automatic login after a log out); gives
    /// the settings read back from the save (not the language: a start on a Chinese system sets it
    /// back to simplified Chinese).
    /// </summary>
    public static object[] SavedSettings(string save, uint port)
    {
        StartJobs.StartProgram(save, port);
        StartJobs.RunUntil(() => false, 1f);
        Assert.False(StartJobs.Window<FrontUI>(MyWndID.FrontUI).IsActice);
        PlayerData data = GlobalData.playerData;
        object[] saved = { data.mIsOpenBgSound, data.mIsOpenGameSound, data.playerHandleType.ToString(), data.playerHandleHabit.ToString() };
        StartJobs.Quit();
        return saved;
    }

    /// <summary>
    /// Job 6: an empty code in the lobby's gift code window, a good one in the Redeem tab of the
    /// settings (switched on by the activity switch service), the good one again in the gift code
    /// window. Gives the tips shown and the coins the lobby shows after the good code.
    /// </summary>
    public static string[] RedeemGiftCodes(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        EngineHost.Click(lobby.mGiftExchangeBtn);
        JGGiftExchangeUI window = StartJobs.Window<JGGiftExchangeUI>(MyWndID.JGGiftExchangeUI);
        Assert.True(StartJobs.RunUntil(() => window.IsActice, 1f));
        InputField input = window.GetComponentInChildren<InputField>();
        GameObject exchange = window.transform.Find("m_exchangeButton").gameObject;
        string empty = Redeem(input, exchange, "");
        EngineHost.Click(window.transform.Find("m_closeButton").gameObject);

        SettingUI settings = OpenSettings();
        Assert.True(settings.mRedeemToggle.gameObject.activeSelf);
        EngineHost.Click(settings.mRedeemToggle.gameObject);
        string good = Redeem(settings.m_RedeemInput, settings.mRedeemButton.gameObject, " SNAKEGIFT ");
        string coins = lobby.mCoin_text.text;
        EngineHost.Click(settings.mCloseBtn);

        EngineHost.Click(lobby.mGiftExchangeBtn);
        Assert.True(StartJobs.RunUntil(() => window.IsActice, 1f));
        string again = Redeem(input, exchange, "SNAKEGIFT");
        StartJobs.Quit();
        return new[] { empty, good, coins, again };
    }

    private static SettingUI OpenSettings()
    {
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mSettingBtn);
        SettingUI settings = StartJobs.Window<SettingUI>(MyWndID.settingUI);
        Assert.True(StartJobs.RunUntil(() => settings.IsActice, 1f));
        return settings;
    }

    /// <summary>
    /// Types the code, presses the button and gives the tip that comes back (each answer here
    /// shows a tip other than the one before).
    /// </summary>
    private static string Redeem(InputField input, GameObject exchange, string code)
    {
        TipsUI tips = StartJobs.Window<TipsUI>(MyWndID.TipsUI);
        List<string> before = StartJobs.TextsOf(tips);
        input.text = code;
        EngineHost.Click(exchange);
        string tip = null;
        StartJobs.RunUntil(() => (tip = StartJobs.TextsOf(tips).FirstOrDefault(t => !before.Contains(t))) != null, 5f);
        return tip;
    }
}
