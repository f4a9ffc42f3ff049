extern alias GameServerStub;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Job 19 of JOBS.md (team) with two players who follow each other, each its own start of the
/// program, against the game server stand-in on a free port of this machine.
/// </summary>
public class TeamTests
{
    [Fact]
    public void FriendInvitedAcceptsIsRenamedStartsAlongAndIsExpelled()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            Func<Type, string, object[], object> a = FriendsJobs.Start(server);
            Func<Type, string, object[], object> b = FriendsJobs.Start(server);
            Stub.Player playerA, playerB;
            lock (server.world)
            {
                // A signed in first: its player id is the smaller.
                playerA = server.world.playersByUserId[server.world.playersByUserId.Keys.Min()];
                playerB = server.world.playersByUserId[server.world.playersByUserId.Keys.Max()];
            }
            b(typeof(FriendsJobs), nameof(FriendsJobs.Follow), new object[] { playerA.userId });
            a(typeof(FriendsJobs), nameof(FriendsJobs.Follow), new object[] { playerB.userId });

            a(typeof(TeamJobs), nameof(TeamJobs.OpenTeamAndInvite), new object[] { playerB.data.nickName });
            string[] seenByB = (string[])b(typeof(TeamJobs), nameof(TeamJobs.AcceptInvitation), new object[0]);
            Assert.Equal(new[] { playerA.data.nickName, "2" }, seenByB.Take(2));
            // The captain sees the game name the member came with, then the one it takes.
            Assert.True((bool)a(typeof(TeamJobs), nameof(TeamJobs.ShowsMember), new object[] { seenByB[2] }));
            b(typeof(TeamJobs), nameof(TeamJobs.Rename), new object[] { "Bee" });
            Assert.True((bool)a(typeof(TeamJobs), nameof(TeamJobs.ShowsMember), new object[] { "Bee" }));
            lock (server.world)
            {
                Assert.Same(playerA.team, playerB.team);
                Assert.Same(playerA, playerA.team.captain);
                Assert.Equal("Bee", playerB.gameName);
            }

            // The captain's start takes the member along, to the captain's side.
            a(typeof(TeamJobs), nameof(TeamJobs.Start), new object[0]);
            Assert.True((bool)b(typeof(TeamJobs), nameof(TeamJobs.TeamClosed), new object[0]));
            Assert.True(Until(() => server.world.matches.Values.Any(m => m.gameMode == Stub.Match.kTeamMode
                && m.players.Values.Any(ma => ma.player == playerA && m.players.Values.Any(mb => mb.player == playerB && mb.ready && ma.teamId == mb.teamId))), server));

            a(typeof(TeamJobs), nameof(TeamJobs.BackToTheTeam), new object[] { 2 });
            b(typeof(TeamJobs), nameof(TeamJobs.BackToTheTeam), new object[] { 2 });
            a(typeof(TeamJobs), nameof(TeamJobs.Expel), new object[0]);
            Assert.True((bool)b(typeof(TeamJobs), nameof(TeamJobs.TeamClosed), new object[0]));
            Assert.True(Until(() => playerA.team.members.Count == 1 && playerB.team == null, server));
        }
    }

    [Fact]
    public void CaptainLeavingDisbandsTheTeam()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            Func<Type, string, object[], object> a = FriendsJobs.Start(server);
            a(typeof(TeamJobs), nameof(TeamJobs.OpenTeamAndInvite), new object[] { null });
            lock (server.world)
            {
                Assert.Single(server.world.teams);
            }

            Assert.True((bool)a(typeof(TeamJobs), nameof(TeamJobs.Leave), new object[0]));
            lock (server.world)
            {
                Assert.Empty(server.world.teams);
                Assert.Null(server.world.playersByOpenId.Values.Single().team);
            }
        }
    }

    internal static bool Until(Func<bool> done, Stub.Server server)
    {
        for (int i = 0; i < 100; i++)
        {
            lock (server.world)
            {
                if (done())
                {
                    return true;
                }
            }
            Thread.Sleep(50);
        }
        return false;
    }
}

/// <summary>
/// Job 19 as the players of FriendsJobs.Start do it, each in its own start.
/// </summary>
public static class TeamJobs
{
    /// <summary>
    /// The seats of the team window, by the host's path (a step "name#n" is the n-th of that name).
    /// </summary>
    private const string Seats = "MyWndManager/m_root/TeamUI(Clone)/mRoot/mTeamInfoPlane/mTeamInfoPrefab(Clone)";

    /// <summary>
    /// The lobby's team button: the team window with the player as captain; the friend of that
    /// name (none: no one) is invited from the friends list of the window.
    /// </summary>
    public static void OpenTeamAndInvite(string friend)
    {
        TeamUI team = OpenTeam();
        Assert.True(team.mStartGameBtn.activeSelf);
        if (friend == null)
        {
            return;
        }
        TeamFriendItem row = null;
        Assert.True(StartJobs.RunUntil(() => (row = team.mTeamFriendPlane.mLoopScrollRect.content.GetComponentsInChildren<TeamFriendItem>().FirstOrDefault(r => r.mName.text == friend)) != null, 5f));
        EngineHost.Click(row.mInviteBtn);
        StartJobs.RunUntil(() => false, 0.2f);
    }

    /// <summary>
    /// The invitation shows; accepted, the team window opens. Gives the inviter's name on the
    /// invitation, the members the window shows and the player's own game name.
    /// </summary>
    public static string[] AcceptInvitation()
    {
        InviteFriend invitation = StartJobs.Window<SubscriptRemindUI>(MyWndID.SubscriptRemindUI).mInviteFriend;
        Assert.True(StartJobs.RunUntil(() => invitation.gameObject.activeSelf, 5f));
        string inviter = invitation.mNameText.text;
        EngineHost.Click(invitation.mAcceptBtn);
        TeamUI team = StartJobs.Window<TeamUI>(MyWndID.TeamUI);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(team).Contains(LanguageTextManager.GetString("IDS_TEAMUI_INVITEALL")) && Members(team).Count == 2, 5f));
        StartJobs.RunUntil(() => false, 0.3f);
        return new[] { inviter, Members(team).Count.ToString(), GlobalData.playerData.mGameName };
    }

    /// <summary>
    /// The member takes the game name given in its seat, the second, which has the name field.
    /// </summary>
    public static void Rename(string gameName)
    {
        InputField mine = EngineHost.Find(Seats + "#2/mHaveInfo/mTeamNameInput").GetComponent<InputField>();
        Assert.True(mine.gameObject.activeSelf);
        mine.ActivateInputField();
        mine.text = gameName;
        mine.DeactivateInputField();
        StartJobs.RunUntil(() => false, 0.3f);
    }

    /// <summary>
    /// Whether the captain's window shows the member (a seat with the expel button) under that
    /// game name.
    /// </summary>
    public static bool ShowsMember(string gameName)
    {
        TeamUI team = StartJobs.Window<TeamUI>(MyWndID.TeamUI);
        string shownName = string.Format(LanguageTextManager.GetString("IDS_TEAMUI_NICKNAME"), gameName);
        return StartJobs.RunUntil(() => Members(team).Any(m => m.mDeleteBtn.activeSelf && m.mTeamName.text == shownName), 5f);
    }

    /// <summary>
    /// The captain starts the team battle.
    /// </summary>
    public static void Start()
    {
        EngineHost.Click(StartJobs.Window<TeamUI>(MyWndID.TeamUI).mStartGameBtn);
        Assert.True(StartJobs.RunUntil(() => GameManager.Instance.CurrentState == GameManager.GameState.GAME_STATE_BATTLE, 10f));
    }

    /// <summary>
    /// The back key, twice, leaves the battle; the lobby's team button opens the team window with
    /// that many members.
    /// </summary>
    public static void BackToTheTeam(int members)
    {
        Assert.True(StartJobs.RunUntil(() => StartJobs.Window<InGameUI>(MyWndID.InGameUI).IsActice, 5f));
        BattleJobs.LeaveWithTheBackKey();
        TeamUI team = OpenTeam();
        Assert.True(StartJobs.RunUntil(() => Members(team).Count == members, 5f));
    }

    /// <summary>
    /// The captain expels the member in the second seat.
    /// </summary>
    public static void Expel()
    {
        TeamUI team = StartJobs.Window<TeamUI>(MyWndID.TeamUI);
        string shownName = Members(team).Single(m => m.mDeleteBtn.activeSelf).mTeamName.text;
        GameObject expel = EngineHost.Find(Seats + "#2/mHaveInfo/mDeleteBtn");
        Assert.True(expel.activeSelf);
        EngineHost.Click(expel);
        Assert.True(StartJobs.RunUntil(() => Members(team).Count == 1, 5f));
        Assert.DoesNotContain(shownName, StartJobs.Shown(team));
    }

    /// <summary>
    /// The member's team window closes (the battle starts, or it is expelled).
    /// </summary>
    public static bool TeamClosed()
    {
        TeamUI team = StartJobs.Window<TeamUI>(MyWndID.TeamUI);
        return StartJobs.RunUntil(() => !team.IsActice, 5f);
    }

    /// <summary>
    /// The team window's leave button, confirmed: the window closes.
    /// </summary>
    public static bool Leave()
    {
        TeamUI team = StartJobs.Window<TeamUI>(MyWndID.TeamUI);
        EngineHost.Click(team.mCloseBtn);
        StartJobs.RunUntil(() => false, 0.2f);
        EngineHost.Click(StartJobs.Window<ComonTipUI>(MyWndID.commonTip).mYesBtn.gameObject);
        return StartJobs.RunUntil(() => !team.IsActice, 5f);
    }

    private static TeamUI OpenTeam()
    {
        TeamUI team = StartJobs.Window<TeamUI>(MyWndID.TeamUI);
        FriendUI friends = StartJobs.Window<FriendUI>(MyWndID.FriendUI);
        if (friends.IsActice)
        {
            EngineHost.Click(friends.mCloseBtn);
        }
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mTeamBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(team).Contains(LanguageTextManager.GetString("IDS_TEAMUI_INVITEALL")), 5f));
        return team;
    }

    /// <summary>
    /// The seats of the team window that show a member.
    /// </summary>
    private static List<TeamInfoItem> Members(TeamUI team)
    {
        return team.mTeamInfoPlane.GetComponentsInChildren<TeamInfoItem>().Where(m => m.mHaveInfo.activeSelf).ToList();
    }
}
