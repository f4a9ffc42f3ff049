using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1-4 as a player does them, each from one start of the program (GameContext): the host's
/// scenes, frames at 30 a second, clicks on the game's own windows.
/// </summary>
public static class StartJobs
{
    /// <summary>
    /// Job 1: the program starts, builds every window of MyWndConfig and shows LoginUI.
    /// </summary>
    public static void Start(string save, uint port)
    {
        StartProgram(save, port);
        List<MyWndID> built = new List<MyWndID>();
        foreach (Transform child in MyWndManager.Instance.m_root)
        {
            built.Add(child.GetComponent<MyWndBase>().wndID);
        }
        foreach (MyWndID id in MyWndConfig.Instance.myWndConfig.Keys)
        {
            Assert.Contains(id, built);
        }
        Assert.True(Window<LoginUI>(MyWndID.LoginUI).IsActice);
        Quit();
    }

    /// <summary>
    /// Job 2: with the agreement toggle off the QQ button only shows the agreement and a tip; with it
    /// on it signs in and the lobby shows. Gives the name, coins and diamonds the lobby shows.
    /// </summary>
    public static string[] LogInWithQQ(string save, uint port)
    {
        StartProgram(save, port);
        LoginUI login = Window<LoginUI>(MyWndID.LoginUI);
        FrontUI lobby = Window<FrontUI>(MyWndID.FrontUI);

        login.mIsReadExplain_Toggle.isOn = false;
        EngineHost.Click(login.mQQLoginBtn);
        RunUntil(() => false, 1f);
        Assert.False(lobby.IsActice);
        Assert.True(Window<UserAgreementUI>(MyWndID.UserAgreementUI).IsActice);
        Assert.Contains(LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_TIPS"), TextsOf(Window<TipsUI>(MyWndID.TipsUI)));

        login.mIsReadExplain_Toggle.isOn = true;
        EngineHost.Click(login.mQQLoginBtn);
        Assert.True(RunUntil(() => lobby.IsActice, 10f));
        WaitForLoginPushes();
        string[] shown = { lobby.mName_text.text, lobby.mCoin_text.text, lobby.mDiamond_text.text };
        Quit();
        return shown;
    }

    /// <summary>
    /// Job 3: a start with a saved sign-in reaches the lobby with no input.
    /// </summary>
    public static bool ReachesTheLobbyByItself(string save, uint port)
    {
        StartProgram(save, port);
        bool reached = RunUntil(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_TOWN
            && Window<FrontUI>(MyWndID.FrontUI).IsActice, 10f);
        Quit();
        return reached;
    }

    /// <summary>
    /// Job 4: after signing in, each lobby button opens its window.
    /// </summary>
    public static void Lobby(string save, uint port)
    {
        LogIn(save, port);
        FrontUI lobby = Window<FrontUI>(MyWndID.FrontUI);
        Dictionary<GameObject, MyWndID> targets = new Dictionary<GameObject, MyWndID>
        {
            { lobby.mTeamBtn, MyWndID.TeamUI }, { lobby.mPlayerInfoBtn, MyWndID.PlayerInfo },
            { lobby.mSettingBtn, MyWndID.settingUI }, { lobby.mRankBtn, MyWndID.RankUI },
            { lobby.mItemBtn, MyWndID.ItemBaseUI }, { lobby.mEmailBtn, MyWndID.EmailUI },
            { lobby.mFriendBtn, MyWndID.FriendUI }, { lobby.mActivityBtn, MyWndID.ActivityUI },
            { lobby.mWatchBtn, MyWndID.WatchUI }, { lobby.mSignInBtn, MyWndID.SignInUI },
            { lobby.mGiftExchangeBtn, MyWndID.JGGiftExchangeUI }, { lobby.mShareAwardBtn, MyWndID.ShareAwardUI },
            { lobby.mBindingPhoneBtn, MyWndID.BindingPhoneUI }, { lobby.mTreasureBoxButton.mTreasureBtn, MyWndID.TreasureUI },
        };
        foreach (KeyValuePair<GameObject, MyWndID> target in targets)
        {
            EngineHost.Click(target.Key);
            RunUntil(() => false, 0.5f);
            Assert.True(Window<MyWndBase>(target.Value).IsActice, target.Value + " did not open");
        }
        Quit();
    }

    internal static void LogIn(string save, uint port, bool weChat = false)
    {
        StartProgram(save, port);
        LoginUI login = Window<LoginUI>(MyWndID.LoginUI);
        login.mIsReadExplain_Toggle.isOn = true;
        EngineHost.Click(weChat ? login.mWXLoginBtn : login.mQQLoginBtn);
        Assert.True(RunUntil(() => Window<FrontUI>(MyWndID.FrontUI).IsActice, 10f));
        WaitForLoginPushes();
    }

    /// <summary>
    /// Runs frames until the last message the server pushes after the login (its common strings)
    /// has arrived, so the data of all the pushes before it is in place too, and the activity
    /// switch service has answered.
    /// </summary>
    internal static void WaitForLoginPushes()
    {
        CommonStrData strings = GameDataMgr.Instance.GetGameData<CommonStrData>(eGameDataType.commonStr);
        Assert.True(RunUntil(() => strings.GetCommonStr(CommonStrKey.JiguangURL) != null && SwitchesAnswered(), 20f));
        NameANewPlayer(RunUntil);
    }

    /// <summary>
    /// A new player takes the name SetPlayerName offers (its name on the platform).
    /// </summary>
    static void NameANewPlayer(Func<Func<bool>, float, bool> run)
    {
        SetPlayerNameUI setName = Window<SetPlayerNameUI>(MyWndID.SetPlayerName);
        if (setName.IsActice)
        {
            EngineHost.Click(setName.mSureBtn);
            Assert.True(run(() => !setName.IsActice, 10f));
        }
    }

    static bool SwitchesAnswered()
    {
        MiroToActivityData switches = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        return switches.isActivityAvaible(MiroToActivityType.xfhy_voice_chat.ToString());
    }

    /// <summary>
    /// Starts the program as the host does and runs frames until the login screen is up.
    /// </summary>
    internal static void StartProgram(string save, uint port)
    {
        UseServer(port);
        GameScenes.Start(save);
        Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.CurrentState != GameManager.GameState.Nor, 10f));
    }

    /// <summary>
    /// Points the program at the server stand-in on that port, at its web service and at the folder
    /// its machine shares (StartTests.Start).
    /// </summary>
    internal static void UseServer(uint port)
    {
        GameScenes.LocalPort = port;
        GameScenes.WebPort = (int)AppDomain.CurrentDomain.GetData("web port of " + port);
        EngineHost.SharedDataPath = (string)AppDomain.CurrentDomain.GetData("shared folder of " + port);
    }

    /// <summary>
    /// The program ends: its connection to the server closes.
    /// </summary>
    public static void Quit()
    {
        NetWorkManager.Instance.m_client.close();
    }

    internal static T Window<T>(MyWndID id) where T : MyWndBase
    {
        return MyWndManager.Instance.Get<T>(id);
    }

    /// <summary>
    /// What the player reads of the window: the lines the host's show prints for it (none when
    /// nothing of it is seen).
    /// </summary>
    internal static string Shown(MyWndBase window)
    {
        StringWriter output = new StringWriter();
        Commands.Show(output);
        string shown = string.Empty;
        bool mine = false;
        foreach (string line in output.ToString().Split('\n'))
        {
            if (line.StartsWith("["))
            {
                mine = line.StartsWith("[" + window.wndID + "] ");
            }
            else if (mine)
            {
                shown += line + "\n";
            }
        }
        return shown;
    }

    internal static List<string> TextsOf(MyWndBase window)
    {
        List<string> texts = new List<string>();
        foreach (Text text in window.GetComponentsInChildren<Text>(true))
        {
            texts.Add(text.text);
        }
        return texts;
    }

    /// <summary>
    /// Runs frames at 30 a second until the condition holds or the time is up.
    /// </summary>
    internal static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 1f / 30f)
        {
            EngineHost.RunFor(1f / 30f);
        }
        return done();
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most that many seconds of real time (the
    /// server's replies come in meanwhile).
    /// </summary>
    internal static bool Until(Func<bool> done, float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            EngineHost.Tick(1f / 30f);
            Thread.Sleep(2);
        }
        return done();
    }

    /// <summary>
    /// Starts the program and signs in with QQ, running frames in real time (for jobs whose server
    /// runs on its own clock).
    /// </summary>
    internal static void LogInRealTime(string save, uint port)
    {
        UseServer(port);
        GameScenes.Start(save);
        EngineHost.Paced = false;
        Assert.True(Until(() => GameManager.Instance != null && GameManager.Instance.CurrentState != GameManager.GameState.Nor, 10));
        LoginUI login = Window<LoginUI>(MyWndID.LoginUI);
        login.mIsReadExplain_Toggle.isOn = true;
        EngineHost.Click(login.mQQLoginBtn);
        Assert.True(Until(() => Window<FrontUI>(MyWndID.FrontUI).IsActice, 10));
        // the last push of the login (its common strings) is in: the player data before it is too;
        // and the switch service has answered
        CommonStrData strings = GameDataMgr.Instance.GetGameData<CommonStrData>(eGameDataType.commonStr);
        Assert.True(Until(() => strings.GetCommonStr(CommonStrKey.JiguangURL) != null && SwitchesAnswered(), 20));
        NameANewPlayer((done, seconds) => Until(done, seconds));
    }
}
