extern alias GameServerStub;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 15 (treasure chests) as a player does it, from one start of the program (GameContext).
/// </summary>
public static class TreasureJobs
{
    /// <summary>
    /// The lobby's chest button shows the new player's wooden chest; it is unlocked, opened, its
    /// awards revealed one by one, and the chest level bar fills. Gives the coins the lobby shows and
    /// the bar's text.
    /// </summary>
    public static string[] UnlockAndOpenAChest(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        TreasureChestsClientData data = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        Assert.True(StartJobs.RunUntil(() => data.mTreasureChestsDatas.Count == 1, 5f));
        EngineHost.Click(lobby.mTreasureBoxButton.mTreasureBtn);
        TreasureUI chests = StartJobs.Window<TreasureUI>(MyWndID.TreasureUI);
        Assert.True(chests.IsActice);
        TreasureClientItem slot = chests.mItems[1];
        Assert.True(slot.mUnlockBtn.activeSelf);
        Assert.Equal(LanguageTextManager.GetString("IDS_TREASURE_NAME1"), slot.mTreasureName.text);

        EngineHost.Click(slot.mUnlockBtn);
        Assert.True(StartJobs.RunUntil(() => slot.mOpenBtn.activeSelf, 5f));
        EngineHost.Click(slot.mOpenBtn);
        OpenTreasurePanel panel = chests.mOpenTreasurePanel;
        Assert.True(StartJobs.RunUntil(() => panel.gameObject.activeSelf, 5f));
        // One click per award, then the grid of all awards, then the panel closes.
        Assert.True(StartJobs.RunUntil(() =>
        {
            if (panel.mCloseBtn.activeSelf)
            {
                EngineHost.Click(panel.mCloseBtn);
            }
            return !panel.gameObject.activeSelf;
        }, 10f));
        Assert.True(StartJobs.RunUntil(() => !chests.mMask.activeSelf && chests.mBoxLevelSlider_text.text == "50/100", 10f));
        Assert.False(slot.mOpenBtn.activeSelf);
        string[] shown = { lobby.mCoin_text.text, chests.mBoxLevelSlider_text.text, lobby.mTreasureBoxButton.mText.text };
        StartJobs.Quit();
        return shown;
    }
}

/// <summary>
/// Job 15 of JOBS.md against the game server stand-in on a free port of this machine.
/// </summary>
public class TreasureTests
{
    [Fact]
    public void ChestIsUnlockedOpenedAndGivesItsAwards()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string[] shown = (string[])GameContext.Run(typeof(TreasureJobs), nameof(TreasureJobs.UnlockAndOpenAChest), StartTests.NewSaveFolder(), (uint)server.Port);

            Assert.Equal("1050", shown[0]);
            Assert.Equal("50/100", shown[1]);
            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Empty(player.chests);
                Assert.Equal(1050u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal(10u, player.data.fragments[6001]);
                Assert.Equal(50u, player.data.treasureLevelExp);
            }
        }
    }

    [Fact]
    public void ChestOpensOnlyOnceItsUnlockTimeHasPassed()
    {
        GameServerStub::Snake.TreasureChests.TreasureChestsData silver = new GameServerStub::Snake.TreasureChests.TreasureChestsData { id = 0, qualityId = 2, state = Stub.World.kChestUnlocking, getTime = Stub.World.Now };
        Assert.False(Stub.World.ChestUnlocked(silver));
        silver.getTime -= 30 * 60;
        Assert.True(Stub.World.ChestUnlocked(silver));
        GameServerStub::Snake.TreasureChests.TreasureChestsData locked = new GameServerStub::Snake.TreasureChests.TreasureChestsData { id = 1, qualityId = 1, state = Stub.World.kChestLocked };
        Assert.False(Stub.World.ChestUnlocked(locked));
    }
}
