extern alias GameServerStub;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 13 (ranking and grades) as a player does it, from one start of the program (GameContext).
/// </summary>
public static class RankJobs
{
    /// <summary>
    /// The lobby's rank button shows the tier list with the player's own row; its help shows the
    /// player's tier, whose help shows the tier's rules; the score tab asks for today's list. Gives
    /// the texts of the tier list, of the tier page and of the rules.
    /// </summary>
    public static List<string>[] TierListTierPageAndRules(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        EngineHost.Click(lobby.mRankBtn);
        RankUI ranking = StartJobs.Window<RankUI>(MyWndID.RankUI);
        RectTransform rows = MailJobs.Field<MyVerticalLoopScrollRect>(ranking, "m_scrollRect").content;
        Assert.True(StartJobs.RunUntil(() => rows.GetComponentsInChildren<RankContent>().Length == 1, 5f));
        Assert.True(MailJobs.Field<Toggle>(ranking, "m_gradingToggle").isOn);
        Assert.False(MailJobs.Field<GameObject>(ranking, "m_rankTypeToogleRoot").activeSelf);
        List<string> list = StartJobs.TextsOf(ranking);

        EngineHost.Click(MailJobs.Field<Button>(ranking, "m_helpButton").gameObject);
        RankInfoUI tier = StartJobs.Window<RankInfoUI>(MyWndID.RankInfoUI);
        Assert.True(tier.IsActice);
        List<string> page = StartJobs.TextsOf(tier);
        EngineHost.Click(MailJobs.Field<Button>(tier, "m_helpButton").gameObject);
        RankHelpUI help = StartJobs.Window<RankHelpUI>(MyWndID.RankHelpUI);
        Assert.True(help.IsActice);
        List<string> rules = StartJobs.TextsOf(help);
        EngineHost.Click(MailJobs.Field<Button>(help, "m_closeButton").gameObject);
        EngineHost.Click(MailJobs.Field<Button>(tier, "m_sureButton").gameObject);

        EngineHost.Click(MailJobs.Field<Toggle>(ranking, "m_scoreToggle").gameObject);
        Assert.True(MailJobs.Field<Toggle>(ranking, "m_dayToggle").isOn);
        Text noRank = MailJobs.Field<Text>(ranking, "m_noRankTipsTxt");
        Assert.True(StartJobs.RunUntil(() => noRank.gameObject.activeSelf, 5f));

        // closed with its close button, the window opens again and stays open
        EngineHost.Click(MailJobs.Field<Button>(ranking, "m_closeButton").gameObject);
        Assert.True(StartJobs.RunUntil(() => !ranking.IsActice, 5f));
        EngineHost.Click(lobby.mRankBtn);
        StartJobs.RunUntil(() => false, 1f);
        Assert.True(ranking.IsActice);
        StartJobs.Quit();
        return new[] { list, page, rules };
    }
}

/// <summary>
/// Job 13 of JOBS.md against the game server stand-in on a free port of this machine.
/// </summary>
public class RankTests
{
    [Fact]
    public void TierListShowsOwnGradeWithItsTierPageAndRules()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            List<string>[] shown = (List<string>[])GameContext.Run(typeof(RankJobs), nameof(RankJobs.TierListTierPageAndRules), StartTests.NewSaveFolder(), (uint)server.Port);

            string name;
            lock (server.world)
            {
                name = server.world.playersByOpenId.Values.Single().data.nickName;
            }
            Assert.Contains(name, shown[0]);
            Assert.Contains("Bronze III", shown[0]);
            Assert.Contains("Your tier", shown[1]);
            Assert.Contains("Bronze III", shown[1]);
            Assert.Contains(shown[2], t => t.StartsWith("Win a round to gain a star.\n"));
        }
    }

    [Fact]
    public void TiersRankByGroupThenLevelOneFirstThenStarsAndRoundsCountInTheirPeriod()
    {
        Stub.World world = new Stub.World();
        Stub.Player a = AddPlayer(world, "a", 1, 1, 2);
        Stub.Player b = AddPlayer(world, "b", 2, 3, 0);
        Stub.Player c = AddPlayer(world, "c", 1, 3, 3);
        Stub.Player d = AddPlayer(world, "d", 1, 1, 1);
        Assert.Equal(new[] { b, a, d, c }, world.Ranking(Stub.World.kRankHistory, Stub.World.kRankGrading).Select(r => r.Key));

        world.RecordMatch(a, 100, 5, 1);
        world.RecordMatch(c, 300, 9, 2);
        c.matchRecords.Add(new Stub.MatchRecord { time = Stub.World.PeriodStart(Stub.World.kRankDay) - 1, score = 900 });
        var today = world.Ranking(Stub.World.kRankDay, Stub.World.kRankScore);
        Assert.Equal(new[] { c, a }, today.Select(r => r.Key));
        Assert.Equal(300u, today[0].Value.value);
        var history = world.Ranking(Stub.World.kRankHistory, Stub.World.kRankScore);
        Assert.Equal(1200u, history[0].Value.value);
        Assert.Equal(900u, history[0].Value.totalValue);
    }

    private static Stub.Player AddPlayer(Stub.World world, string openId, uint group, uint level, uint stars)
    {
        Stub.Player p = new Stub.Player { openId = openId };
        p.data.rankSection = group;
        p.data.rankNumber = level;
        p.data.rankStar = stars;
        world.playersByOpenId.Add(openId, p);
        return p;
    }
}
