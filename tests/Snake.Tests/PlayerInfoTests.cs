extern alias GameServerStub;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 9 of JOBS.md (the player's info and its edits) against the game server stand-in on a free
/// port of this machine.
/// </summary>
public class PlayerInfoTests
{
    [Fact]
    public void EditedProfileReachesTheServerAndTheLobby()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            GameContext.Run(typeof(PlayerInfoJobs), nameof(PlayerInfoJobs.EditProfile), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal("Snakey", player.data.nickName);
                Assert.Equal(2, player.data.sex);
                Assert.Equal(23, player.data.age);
                Assert.Equal(2u, player.data.avatarType);
            }
        }
    }

    [Fact]
    public void EmptyOrShieldedNameIsRefused()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string[] tips = (string[])GameContext.Run(typeof(PlayerInfoJobs), nameof(PlayerInfoJobs.RefusedNames), StartTests.NewSaveFolder(), (uint)server.Port);

            Assert.Equal(new[] { "The name can't be empty", "The name has a word that isn't allowed" }, tips.Skip(1));
            lock (server.world)
            {
                Assert.Equal(tips[0], server.world.playersByOpenId.Values.Single().data.nickName);
            }
        }
    }

    [Fact]
    public void PlayerWithoutANameNamesItselfInTheLobby()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            GameContext.Run(typeof(PlayerInfoJobs), nameof(PlayerInfoJobs.NameANewPlayer), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Assert.Equal("Newcomer", server.world.playersByOpenId.Values.Single().data.nickName);
            }
        }
    }
}

/// <summary>
/// Job 9 as a player does it, from one start of the program (GameContext).
/// </summary>
public static class PlayerInfoJobs
{
    /// <summary>
    /// Lobby → PlayerInfo → ModifiyPlayerInfo: name, age, sex, avatar; the lobby and PlayerInfo show
    /// the new values.
    /// </summary>
    public static void EditProfile(string save, uint port)
    {
        ModifiyPlayerInfoUI modify = OpenModify(save, port);
        Type(modify.mNameInput, "Snakey");
        Type(modify.mAgeInput, "23");
        EngineHost.Click(modify.mSexWomanBtn.gameObject);
        EngineHost.Click(modify.mIconBtn);
        EngineHost.Click(modify.mPlayerIconContent.mDefultIconBtn[1].gameObject);
        EngineHost.Click(modify.mPlayerIconContent.mCloseBtn);
        Assert.True(StartJobs.RunUntil(() => modify.mSexWomanBtn.IsToggle && modify.mAgeInput.text == "23", 15f));
        Assert.True(StartJobs.RunUntil(() => GlobalData.playerData.mDefultIconId == 2, 15f));
        EngineHost.Click(modify.mCloseBtn);

        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        Assert.True(StartJobs.RunUntil(() => lobby.IsActice, 10f));
        StartJobs.RunUntil(() => lobby.mName_text.text == "Snakey", 15f);
        Assert.Equal("Snakey", lobby.mName_text.text);
        EngineHost.Click(lobby.mPlayerInfoBtn);
        PlayerInfoUI info = StartJobs.Window<PlayerInfoUI>(MyWndID.PlayerInfo);
        Assert.True(StartJobs.RunUntil(() => info.IsActice, 10f));
        Assert.Equal("Snakey", info.mName.text);
        Assert.Equal("Age: 23", info.mAge.text);
        Assert.True(info.mWomanSex.gameObject.activeSelf);
        Assert.False(info.mManSex.gameObject.activeSelf);
        StartJobs.Quit();
    }

    /// <summary>
    /// An empty name and a name with a shielded word: gives the player's name and the tips shown;
    /// the field goes back to the player's name.
    /// </summary>
    public static string[] RefusedNames(string save, uint port)
    {
        ModifiyPlayerInfoUI modify = OpenModify(save, port);
        string name = GlobalData.playerData.mName;
        TipsUI tips = StartJobs.Window<TipsUI>(MyWndID.TipsUI);
        List<string> shown = new List<string> { name };
        foreach (string refused in new[] { "", "theadmin" })
        {
            List<string> before = StartJobs.TextsOf(tips);
            Type(modify.mNameInput, refused);
            shown.AddRange(StartJobs.TextsOf(tips).Where(t => !before.Contains(t)));
            Assert.Equal(name, modify.mNameInput.text);
        }
        StartJobs.RunUntil(() => false, 0.5f);
        Assert.Equal(name, GlobalData.playerData.mName);
        StartJobs.Quit();
        return shown.ToArray();
    }

    /// <summary>
    /// A new player signs in: it has no name, so SetPlayerName opens over the lobby; the chosen name
    /// closes it and the lobby shows it.
    /// </summary>
    public static void NameANewPlayer(string save, uint port)
    {
        StartJobs.StartProgram(save, port);
        LoginUI login = StartJobs.Window<LoginUI>(MyWndID.LoginUI);
        login.mIsReadExplain_Toggle.isOn = true;
        EngineHost.Click(login.mQQLoginBtn);

        SetPlayerNameUI setName = StartJobs.Window<SetPlayerNameUI>(MyWndID.SetPlayerName);
        Assert.True(StartJobs.RunUntil(() => setName.IsActice, 10f));
        Type(setName.mInputName, "Newcomer");
        EngineHost.Click(setName.mSureBtn);
        Assert.True(StartJobs.RunUntil(() => !setName.IsActice, 15f));
        StartJobs.RunUntil(() => StartJobs.Window<FrontUI>(MyWndID.FrontUI).mName_text.text == "Newcomer", 15f);
        Assert.Equal("Newcomer", StartJobs.Window<FrontUI>(MyWndID.FrontUI).mName_text.text);
        StartJobs.Quit();
    }

    private static ModifiyPlayerInfoUI OpenModify(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mPlayerInfoBtn);
        PlayerInfoUI info = StartJobs.Window<PlayerInfoUI>(MyWndID.PlayerInfo);
        Assert.True(StartJobs.RunUntil(() => info.IsActice, 10f));
        EngineHost.Click(info.mModifiedInfoBtn);
        ModifiyPlayerInfoUI modify = StartJobs.Window<ModifiyPlayerInfoUI>(MyWndID.ModifiyPlayerInfo);
        Assert.True(StartJobs.RunUntil(() => modify.IsActice, 10f));
        return modify;
    }

    /// <summary>
    /// Types into the field as a player does: the edit ends when the field loses focus.
    /// </summary>
    private static void Type(InputField input, string text)
    {
        input.ActivateInputField();
        input.text = text;
        input.DeactivateInputField();
    }
}
