extern alias GameServerStub;
using System.Linq;
using Snake.Activity;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 17 (activities) as a player does it, from one start of the program (GameContext).
/// </summary>
public static class ActivityJobs
{
    /// <summary>
    /// The lobby's activity button shows the pushed activity with its tasks; the sign-in task can
    /// be claimed once the player has signed in, and its reward is shown. Gives the coins the lobby
    /// shows.
    /// </summary>
    public static string ClaimATaskDone(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        ActivityUI activities = StartJobs.Window<ActivityUI>(MyWndID.ActivityUI);
        ActivityServerDataBase data = GameDataMgr.Instance.GetGameData<ActivityServerDataBase>(eGameDataType.activity);
        Assert.True(StartJobs.RunUntil(() => data.GetServerData() != null, 5f));

        EngineHost.Click(lobby.mActivityBtn);
        StartJobs.RunUntil(() => false, 0.1f);
        Assert.Equal(new[] { "Daily games" }, activities.GetComponentsInChildren<ActivityItemController>().Select(a => MailJobs.Field<Text>(a, "m_nameText").text));
        Assert.Empty(ClaimButtons(activities));
        EngineHost.Click(MailJobs.Field<Button>(activities, "m_closeBtn").gameObject);

        // the task counts sign-ins: the calendar signs today in
        ComonItemShowUI award = StartJobs.Window<ComonItemShowUI>(MyWndID.ComonItemShowUI);
        EngineHost.Click(lobby.mSignInBtn);
        Assert.True(StartJobs.RunUntil(() => data.IsAnySubActivityInAwardState() && StartJobs.Shown(award).Contains(LanguageTextManager.GetString("IDS_MAILUI_GETSUCCESS")), 5f));
        EngineHost.Click(MailJobs.Field<Button>(award, "m_sureButton").gameObject);
        EngineHost.Click(lobby.mActivityBtn);
        StartJobs.RunUntil(() => false, 0.1f);
        SubActivityItemController task = ClaimButtons(activities).Single();
        Assert.Contains("Sign in once.", StartJobs.TextsOf(activities));

        EngineHost.Click(MailJobs.Field<Button>(task, "m_AwardButton").gameObject);
        Assert.True(StartJobs.RunUntil(() => !data.IsAnySubActivityInAwardState(), 5f));
        Assert.Equal(LanguageTextManager.GetString("IDS_ACTIVITY_GETITEM_TITLE"), MailJobs.Field<Text>(award, "m_title").text);
        Assert.Empty(ClaimButtons(activities));

        // a task claimed already, and one not done, give nothing
        EventManager.Instance.TriggerEvent(EventType.SendGetActivityAward, new GetActivityReward_CTS { activityId = 1, subActivityId = 102 });
        EventManager.Instance.TriggerEvent(EventType.SendGetActivityAward, new GetActivityReward_CTS { activityId = 1, subActivityId = 101 });
        StartJobs.RunUntil(() => false, 1f);
        string coins = lobby.mCoin_text.text;
        StartJobs.Quit();
        return coins;
    }

    /// <summary>
    /// The task rows that show their claim button.
    /// </summary>
    private static SubActivityItemController[] ClaimButtons(ActivityUI activities)
    {
        return activities.GetComponentsInChildren<SubActivityItemController>()
            .Where(t => MailJobs.Field<Button>(t, "m_AwardButton").gameObject.activeSelf).ToArray();
    }
}

/// <summary>
/// Job 17 of JOBS.md against the game server stand-in on a free port of this machine.
/// </summary>
public class ActivityTests
{
    [Fact]
    public void TaskDoneIsClaimedOnceAndATaskNotDoneIsNot()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string coins = (string)GameContext.Run(typeof(ActivityJobs), nameof(ActivityJobs.ClaimATaskDone), StartTests.NewSaveFolder(), (uint)server.Port);

            // 100 for the sign-in, 100 for the task
            Assert.Equal("1200", coins);
            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(1200u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal(new uint[] { 1, 1, 1 }, player.activities.Single().subActivities.Single(t => t.subActivityType == Stub.World.kSignInTask).paramList);
            }
        }
    }
}
