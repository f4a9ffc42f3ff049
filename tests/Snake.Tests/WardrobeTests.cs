extern alias GameServerStub;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 14 (wardrobe and shop) as a player does it, from one start of the program (GameContext).
/// </summary>
public static class WardrobeJobs
{
    /// <summary>
    /// The lobby's item button shows the heads with the preview; the player picks a colour, finds
    /// the diamond head beyond its diamonds, buys the coin head through the confirm popup (it is put
    /// on), then puts the old head on again. Gives the coins the wardrobe shows and the preview's
    /// colour.
    /// </summary>
    public static string BuyAndUseAHead(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        EngineHost.Click(lobby.mItemBtn);
        StartJobs.RunUntil(() => false, 0.5f);
        ItemBaseUI wardrobe = StartJobs.Window<ItemBaseUI>(MyWndID.ItemBaseUI);
        PreviewUI preview = StartJobs.Window<PreviewUI>(MyWndID.PreviewUI);
        Assert.True(wardrobe.IsActice);
        Assert.True(preview.IsActice);
        Assert.True(MailJobs.Field<Toggle>(wardrobe, "m_toggleHead").isOn);

        // The third cell (after the random colour and green) is blue.
        GameObject blue = EngineHost.Find("MyWndManager/m_root/PreviewUI(Clone)/m_colorLayoutRoot/ColorContent(Clone)#3/m_button");
        EngineHost.Click(blue);
        Assert.Equal(2, GlobalData.playerData.mCurrentColorID);
        Assert.True(blue.transform.parent.Find("m_light").gameObject.activeSelf);

        RectTransform grid = MailJobs.Field<RectTransform>(wardrobe, "m_layoutRT");
        CharacterItemContent dragon = grid.GetComponentsInChildren<CharacterItemContent>().Single(c => c.m_id == 1003);
        EngineHost.Click(MailJobs.Field<ItemButton>(dragon, "m_button").gameObject);
        ComonTipUI lacking = StartJobs.Window<ComonTipUI>(MyWndID.commonTip);
        Assert.True(lacking.IsActice);
        Assert.Equal("Not enough diamonds", lacking.mTitleText.text);
        EngineHost.Click(lacking.mNoBtn.gameObject);
        Assert.False(lacking.IsActice);

        CharacterItemContent knight = grid.GetComponentsInChildren<CharacterItemContent>().Single(c => c.m_id == 1002);
        EngineHost.Click(MailJobs.Field<ItemButton>(knight, "m_button").gameObject);
        ComonTipUI confirm = StartJobs.Window<ComonTipUI>(MyWndID.commonTip);
        Assert.True(confirm.IsActice);
        EngineHost.Click(confirm.mYesBtn.gameObject);
        BuySuccessItemShow bought = MailJobs.Field<BuySuccessItemShow>(wardrobe, "m_buyItemShow");
        Assert.True(StartJobs.RunUntil(() => bought.gameObject.activeSelf, 5f));
        Assert.True(GlobalData.playerData.IsCurrentCharacterItem(1002, eSeviceItemType.head));

        CharacterItemContent classic = grid.GetComponentsInChildren<CharacterItemContent>().Single(c => c.m_id == 1001);
        EngineHost.Click(MailJobs.Field<ItemButton>(classic, "m_button").gameObject);
        Assert.True(StartJobs.RunUntil(() => GlobalData.playerData.IsCurrentCharacterItem(1001, eSeviceItemType.head), 5f));
        string coins = MailJobs.Field<Text>(wardrobe, "m_coinTxt").text;
        StartJobs.Quit();
        return coins;
    }

    /// <summary>
    /// A new start: the colour read back from the save.
    /// </summary>
    public static int SavedColour(string save, uint port)
    {
        StartJobs.StartProgram(save, port);
        int colour = GlobalData.playerData.mCurrentColorID;
        StartJobs.Quit();
        return colour;
    }
}

/// <summary>
/// Job 14 of JOBS.md against the game server stand-in on a free port of this machine.
/// </summary>
public class WardrobeTests
{
    [Fact]
    public void HeadIsBoughtWithCoinsAndWorn()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string save = StartTests.NewSaveFolder();
            string coins = (string)GameContext.Run(typeof(WardrobeJobs), nameof(WardrobeJobs.BuyAndUseAHead), save, (uint)server.Port);

            Assert.Equal("700", coins);
            Assert.Equal(2, (int)GameContext.Run(typeof(WardrobeJobs), nameof(WardrobeJobs.SavedColour), save, (uint)server.Port));
            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(700u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal(0, player.data.headIds[1002]);
                Assert.Equal(1, player.data.headIds[1001]);
            }
        }
    }
}
