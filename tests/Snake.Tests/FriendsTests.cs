extern alias GameServerStub;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartTests;

/// <summary>
/// Jobs 10 and 11 of JOBS.md (friends, looking at a player) with two players, each its own start of
/// the program, against the game server stand-in on a free port of this machine.
/// </summary>
public class FriendsTests
{
    [Fact]
    public void FollowingAPlayerFoundByIdListsThemAndMakesAFan()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            Func<Type, string, object[], object> a = FriendsJobs.Start(server);
            Stub.Player playerA = server.world.playersByOpenId.Values.Single();
            Func<Type, string, object[], object> b = FriendsJobs.Start(server);

            string[] careTab = (string[])b(typeof(FriendsJobs), nameof(FriendsJobs.FindFollowAndAskForNotices), new object[] { playerA.userId });

            Stub.Player playerB;
            lock (server.world)
            {
                playerB = server.world.playersByOpenId.Values.Single(p => p != playerA);
                Assert.Equal(new[] { playerA.openId }, playerB.follows);
            }
            // A has played no game: its row tells no record; both signed in with WeChat on this machine:
            // A is also B's WeChat friend.
            Assert.Equal(new[] { "1", playerA.data.nickName, "1/1", "Idle", "", "1", playerA.data.nickName }, careTab);
            string[] fansTab = (string[])a(typeof(FriendsJobs), nameof(FriendsJobs.FansTab), new object[0]);
            Assert.Equal(new[] { "1", playerB.data.nickName, "True" }, fansTab);

            // A starts a battle on a small map: B, who asked for it, is reminded, and A's row offers to join.
            lock (server.world)
            {
                server.world.mapSize = 12;
            }
            a(typeof(FriendsJobs), nameof(FriendsJobs.StartBattle), new object[0]);
            string[] reminded = (string[])b(typeof(FriendsJobs), nameof(FriendsJobs.Reminded), new object[0]);
            Assert.Equal(new[] { playerA.data.nickName, "Free battle <a href=" + playerA.userId + ">[Join]</a>" }, reminded);

            // A's snake has run into the wall and waits on the revive panel: B joins from the row, and
            // B's rank list names each player.
            Assert.True(TeamTests.Until(() => server.world.matches.Values.Single().players.Values.Any(mp => mp.player == playerA && !mp.alive), server));
            string[] ranked = (string[])b(typeof(FriendsJobs), nameof(FriendsJobs.JoinFromTheRow), new object[0]);
            lock (server.world)
            {
                Assert.Equal(server.world.matches.Values.Single().players.Values.Select(mp => mp.nickName).OrderBy(n => n), ranked.OrderBy(n => n));
            }
            b(typeof(FriendsJobs), nameof(FriendsJobs.BackToTheFollowTab), new object[0]);
            lock (server.world)
            {
                server.world.mapSize = 60;
            }

            // A starts a team battle: B, reminded, comes to help and plays on A's side.
            a(typeof(TeamJobs), nameof(TeamJobs.BackToTheTeam), new object[] { 1 });
            a(typeof(TeamJobs), nameof(TeamJobs.Start), new object[0]);
            b(typeof(FriendsJobs), nameof(FriendsJobs.HelpInTheTeamBattle), new object[0]);
            Assert.True(TeamTests.Until(() => server.world.matches.Values.Any(m => m.gameMode == Stub.Match.kTeamMode
                && m.players.Values.Any(ma => ma.player == playerA && m.players.Values.Any(mb => mb.player == playerB && mb.ready && ma.teamId == mb.teamId))), server));
            b(typeof(FriendsJobs), nameof(FriendsJobs.BackToTheFollowTab), new object[0]);

            // A goes offline: its row says so, and its info still loads, under the same id.
            a(typeof(StartJobs), nameof(StartJobs.Quit), new object[0]);
            string[] offline = (string[])b(typeof(FriendsJobs), nameof(FriendsJobs.OfflineRowAndInfo), new object[0]);
            Assert.Equal(new[] { "Offline", playerA.data.nickName }, offline.Take(2));
            Assert.StartsWith(playerA.userId + "<a", offline[2]);
        }
    }

    [Fact]
    public void PlayerInfoShowsTheirRecordsAndALikeCountsOnce()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            Func<Type, string, object[], object> a = FriendsJobs.Start(server);
            Stub.Player playerA = server.world.playersByOpenId.Values.Single();
            Assert.Equal("1/1", a(typeof(FriendsJobs), nameof(FriendsJobs.UploadPhoto), new object[] { playerA.userId }));
            lock (server.world)
            {
                // A game A has played: 7 kills, second place.
                playerA.history.Add(new GameServerStub::Snake.Friend.PlayerHistoryStandingsData { killNum = 7, ranking = 2, areaNum = 300, finalAreaNum = 120, time = Stub.World.Now - 60 });
            }

            string[] shown = (string[])GameContext.Run(typeof(FriendsJobs), nameof(FriendsJobs.LookLikeFollowUnfollow), NewSaveFolder(), (uint)server.Port, playerA.userId);

            Assert.Equal(new[] { playerA.data.nickName, "7", "1", "1", "True", "True", "7", "1/1", "1/1", "True", "True" }, shown);
            lock (server.world)
            {
                Assert.Single(playerA.likedBy);
                Assert.All(server.world.playersByOpenId.Values, p => Assert.Empty(p.follows));
            }
        }
    }

    [Fact]
    public void RecordsOpenAgainOnTheirFirstPage()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            FriendsJobs.Start(server);
            Stub.Player playerA = server.world.playersByOpenId.Values.Single();
            lock (server.world)
            {
                // six games, two pages of records, the latest first: the oldest game had 1 kill, the latest 6
                for (int i = 0; i < 6; i++)
                {
                    playerA.history.Add(new GameServerStub::Snake.Friend.PlayerHistoryStandingsData { killNum = (uint)(i + 1), ranking = 1, areaNum = 100, finalAreaNum = 50, time = Stub.World.Now - 600 + (uint)i * 60 });
                }
            }

            string[] shown = (string[])GameContext.Run(typeof(FriendsJobs), nameof(FriendsJobs.RecordsTurnedAndOpenedAgain), NewSaveFolder(), (uint)server.Port, playerA.userId);

            Assert.Equal(new[] { "2/2", "1", "1/2", "6" }, shown);
        }
    }
}

/// <summary>
/// Jobs 10 and 11 as players do them. A player that stays signed in (Start) is driven in turn with
/// the others through the function Stay gives: it runs a static method of a class of this assembly
/// in that player's start.
/// </summary>
public static class FriendsJobs
{
    /// <summary>
    /// A player signs in, in a start of its own, and stays signed in.
    /// </summary>
    internal static Func<Type, string, object[], object> Start(Stub.Server server)
    {
        return (Func<Type, string, object[], object>)GameContext.Run(typeof(FriendsJobs), nameof(Stay), StartTests.NewSaveFolder(), (uint)server.Port);
    }

    public static Func<Type, string, object[], object> Stay(string save, uint port)
    {
        StartJobs.LogIn(save, port, true);
        return (type, method, args) =>
        {
            try
            {
                return typeof(FriendsJobs).Assembly.GetType(type.FullName).GetMethod(method).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        };
    }

    /// <summary>
    /// Job 10: the friends window, find player by id, follow in their info and ask for a notice
    /// when they start a game; the follow tab then lists them. Gives the follow count, the first
    /// row's name, the page and the row's state and record, then the WeChat friends tab's count
    /// and first row's name.
    /// </summary>
    public static string[] FindFollowAndAskForNotices(ulong playerId)
    {
        // with the id typed and then cleared from the field, the search asks for an id and finds
        // nobody
        EngineHost.Click(TypeIdToFind(playerId.ToString(), string.Empty).mCheckPlayerBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)).Contains("请输入玩家ID"), 5f));
        Assert.False(StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI).IsActice);
        PlayerInfoPlane info = FindPlayer(playerId);
        EngineHost.Click(info.mCareBtn);
        Assert.True(StartJobs.RunUntil(() => info.mCancleBtn.activeSelf && info.mSubscriptionBtn.activeSelf, 5f));
        EngineHost.Click(info.mSubscriptionBtn);
        StartJobs.RunUntil(() => false, 0.1f);
        info.mSubscriptionUI.mGameToggle.isOn = true;
        EngineHost.Click(info.mSubscriptionUI.mSureBtn);
        StartJobs.RunUntil(() => false, 0.2f);
        EngineHost.Click(StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI).mCloseBtn);
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        StartJobs.RunUntil(() => data.GetFriendTotleNum(eFriendType.care) > 0, 15f);
        FriendUI friends = StartJobs.Window<FriendUI>(MyWndID.FriendUI);
        friends.mToggleList[(int)FriendUI.eFriendToggle.care].isOn = true;
        StartJobs.RunUntil(() => false, 0.2f);
        string[] shown = TabShown(friends, FriendUI.eFriendToggle.care);
        ItemContent row = friends.mPlaneContenArr[(int)FriendUI.eFriendToggle.care].mItemArr[0];
        string[] care = { shown[0], shown[1], friends.mPageText.text, row.mText1.text, row.mText2.text };
        friends.mToggleList[(int)FriendUI.eFriendToggle.msdkFriend].isOn = true;
        StartJobs.RunUntil(() => false, 0.2f);
        string[] platform = TabShown(friends, FriendUI.eFriendToggle.msdkFriend);
        friends.mToggleList[(int)FriendUI.eFriendToggle.care].isOn = true;
        StartJobs.RunUntil(() => false, 0.2f);
        return care.Concat(platform.Take(2)).ToArray();
    }

    /// <summary>
    /// Job 21's start: a player who has played before starts a free battle and is in it.
    /// </summary>
    public static void StartBattle()
    {
        GlobalData.playerData.isNewPlayer = false;
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mStartGameBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Window<InGameUI>(MyWndID.InGameUI).IsActice, 15f));
        StartJobs.RunUntil(() => false, 1f);
    }

    /// <summary>
    /// Jobs 10 and 19: the notice of a followed player's game slides in over the friends window,
    /// whose follow tab then offers to join. Gives the notice's name and the row's state.
    /// </summary>
    public static string[] Reminded()
    {
        SubscriptGame notice = StartJobs.Window<SubscriptRemindUI>(MyWndID.SubscriptRemindUI).mGame;
        Assert.True(StartJobs.RunUntil(() => notice.gameObject.activeSelf, 10f));
        ItemContent row = StartJobs.Window<FriendUI>(MyWndID.FriendUI).mPlaneContenArr[(int)FriendUI.eFriendToggle.care].mItemArr[0];
        StartJobs.RunUntil(() => row.mText1.text.Contains("[Join]"), 5f);
        return new[] { notice.mNameText.text, row.mText1.text };
    }

    /// <summary>
    /// Jobs 10 and 21: the follow tab row's join link joins the followed player's battle. Gives the
    /// names of its rank list once it ranks two players or more.
    /// </summary>
    public static string[] JoinFromTheRow()
    {
        ItemContent row = StartJobs.Window<FriendUI>(MyWndID.FriendUI).mPlaneContenArr[(int)FriendUI.eFriendToggle.care].mItemArr[0];
        EngineHost.Click(row.mText1.gameObject);
        InGameUI inGame = StartJobs.Window<InGameUI>(MyWndID.InGameUI);
        Assert.True(StartJobs.RunUntil(() => inGame.IsActice && Ranked(inGame).Length >= 2, 10f));
        return Ranked(inGame);
    }

    private static string[] Ranked(InGameUI inGame)
    {
        return inGame.GetComponentsInChildren<InGameRankContent>().Select(rc => MailJobs.Field<Text>(rc, "mName").text).ToArray();
    }

    /// <summary>
    /// Job 19: the notice of a followed player's team game slides in; its help button joins the
    /// game.
    /// </summary>
    public static void HelpInTheTeamBattle()
    {
        SubscriptTeamGame notice = StartJobs.Window<SubscriptRemindUI>(MyWndID.SubscriptRemindUI).mSubscriptTeamGame;
        Assert.True(StartJobs.RunUntil(() => notice.gameObject.activeSelf, 10f));
        EngineHost.Click(notice.mHelpJoinTeamGameBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Window<InGameUI>(MyWndID.InGameUI).IsActice, 10f));
    }

    /// <summary>
    /// The back key, twice, leaves the battle; the friends window opens on its follow tab.
    /// </summary>
    public static void BackToTheFollowTab()
    {
        StartJobs.RunUntil(() => false, 1f);
        BattleJobs.LeaveWithTheBackKey();
        OpenFriends().mToggleList[(int)FriendUI.eFriendToggle.care].isOn = true;
        StartJobs.RunUntil(() => false, 0.2f);
    }

    /// <summary>
    /// Jobs 10 and 11: the follow tab's row of a player gone offline, and its info from the row.
    /// Gives the row's state and the info's name and id.
    /// </summary>
    public static string[] OfflineRowAndInfo()
    {
        ItemContent row = StartJobs.Window<FriendUI>(MyWndID.FriendUI).mPlaneContenArr[(int)FriendUI.eFriendToggle.care].mItemArr[0];
        string offline = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_OFFLINE");
        StartJobs.RunUntil(() => row.mText1.text == offline, 10f);
        string state = row.mText1.text;
        EngineHost.Click(row.mCheckPlayerInfoBtn.gameObject);
        PlayerInfoPlane info = StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI).mPlayerInfoPlane;
        StartJobs.RunUntil(() => info.mRoot.activeInHierarchy && info.mPlayerNameText.text != string.Empty, 5f);
        return new[] { state, info.mPlayerNameText.text, info.mPlayerID.text };
    }

    /// <summary>
    /// Job 10, the other side: the fans tab of the player followed. Gives the fans count, the
    /// first row's name and whether it is marked a new fan.
    /// </summary>
    public static string[] FansTab()
    {
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        StartJobs.RunUntil(() => data.GetFriendTotleNum(eFriendType.fans) > 0, 15f);
        FriendUI friends = OpenFriends();
        friends.mToggleList[(int)FriendUI.eFriendToggle.fans].isOn = true;
        StartJobs.RunUntil(() => false, 0.2f);
        string[] shown = TabShown(friends, FriendUI.eFriendToggle.fans);
        FansItemContent row = (FansItemContent)friends.mPlaneContenArr[(int)FriendUI.eFriendToggle.fans].mItemArr[0];
        return new[] { shown[0], shown[1], row.mFansTipObj.activeSelf.ToString() };
    }

    /// <summary>
    /// Job 11: a player's info from a search by id, liked twice, its records tab, its photos tab,
    /// followed and unfollowed. Gives the name, the kills, the likes after the first and the second
    /// like, whether the second was refused, whether watching them (in the lobby) was refused, the
    /// kills of the first record, the records page, the photo counter, and whether following and
    /// unfollowing changed the buttons.
    /// </summary>
    public static string[] LookLikeFollowUnfollow(string save, uint port, ulong playerId)
    {
        StartJobs.LogIn(save, port);
        PlayerInfoPlane info = FindPlayer(playerId);
        List<string> shown = new List<string> { info.mPlayerNameText.text, info.mTotleKillNumText.text };

        EngineHost.Click(info.mZanBtn);
        StartJobs.RunUntil(() => info.mZanText.text != "0", 5f);
        shown.Add(info.mZanText.text);
        TipsUI tips = StartJobs.Window<TipsUI>(MyWndID.TipsUI);
        EngineHost.Click(info.mZanBtn);
        string refused = LanguageTextManager.GetString("IDS_FRIEND_INFO_LIKED");
        bool wasRefused = StartJobs.RunUntil(() => StartJobs.TextsOf(tips).Contains(refused), 5f);
        shown.Add(info.mZanText.text);
        shown.Add(wasRefused.ToString());
        // they are in the lobby: there is nothing to watch
        EngineHost.Click(info.mObserveBtn);
        string cannot = LanguageTextManager.GetString("IDS_SPECTATORS_WARNING_CANNOTJOIN");
        shown.Add(StartJobs.RunUntil(() => StartJobs.TextsOf(tips).Contains(cannot), 5f).ToString());

        CheckPlayerInfoUI window = StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI);
        window.mCheckInfoToggles[(int)eCheckInfoToggle.historyStandings].isOn = true;
        HistoryStandingsPlane records = window.mHistoryStandingsPlane;
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(window).Contains(LanguageTextManager.GetString("IDS_FRIEND_HISTORY_TAB_MODE")), 5f));
        Assert.DoesNotContain(info.mPlayerNameText.text, StartJobs.Shown(window));
        shown.Add(records.mItems[0].mKillNumText.text);
        shown.Add(records.mPageText.text);
        window.mCheckInfoToggles[(int)eCheckInfoToggle.photo].isOn = true;
        StartJobs.RunUntil(() => window.mPhotoPlane.mPhotoNumText.text == "1/1", 5f);
        shown.Add(window.mPhotoPlane.mPhotoNumText.text);

        window.mCheckInfoToggles[(int)eCheckInfoToggle.playerInfo].isOn = true;
        EngineHost.Click(info.mCareBtn);
        shown.Add(StartJobs.RunUntil(() => info.mCancleBtn.activeSelf && !info.mCareBtn.activeSelf, 5f).ToString());
        EngineHost.Click(info.mCancleBtn);
        StartJobs.RunUntil(() => false, 0.2f);
        EngineHost.Click(StartJobs.Window<ComonTipUI>(MyWndID.commonTip).mYesBtn.gameObject);
        shown.Add(StartJobs.RunUntil(() => info.mCareBtn.activeSelf && !info.mCancleBtn.activeSelf, 5f).ToString());
        StartJobs.Quit();
        return shown.ToArray();
    }

    /// <summary>
    /// Job 11, the records of a player found by id: the next page, then the photos tab and the
    /// records tab again. Gives the page and first row's kills before and after.
    /// </summary>
    public static string[] RecordsTurnedAndOpenedAgain(string save, uint port, ulong playerId)
    {
        StartJobs.LogIn(save, port);
        FindPlayer(playerId);
        CheckPlayerInfoUI window = StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI);
        HistoryStandingsPlane records = window.mHistoryStandingsPlane;
        window.mCheckInfoToggles[(int)eCheckInfoToggle.historyStandings].isOn = true;
        Assert.True(StartJobs.RunUntil(() => records.mPageText.text == "1/2", 5f));
        EngineHost.Click(records.mNextPageBtn);
        List<string> shown = new List<string> { records.mPageText.text, records.mItems[0].mKillNumText.text };
        window.mCheckInfoToggles[(int)eCheckInfoToggle.photo].isOn = true;
        window.mCheckInfoToggles[(int)eCheckInfoToggle.historyStandings].isOn = true;
        StartJobs.RunUntil(() => false, 0.2f);
        shown.Add(records.mPageText.text);
        shown.Add(records.mItems[0].mKillNumText.text);
        StartJobs.Quit();
        return shown.ToArray();
    }

    /// <summary>
    /// Job 11, one's own photos: the player saves its QR code to the device's album (ShareAwardUI)
    /// and uploads it in its own info found by id. Gives the photo counter.
    /// </summary>
    public static string UploadPhoto(ulong playerId)
    {
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mShareAwardBtn);
        ShareAwardUI share = StartJobs.Window<ShareAwardUI>(MyWndID.ShareAwardUI);
        Assert.True(StartJobs.RunUntil(() => share.mUrlLable.text.StartsWith("http"), 5f));
        EngineHost.Click(share.mSaveLocalCodeImageBtn);
        EngineHost.Click(share.mCloseBtn);
        FindPlayer(playerId);
        CheckPlayerInfoUI window = StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI);
        window.mCheckInfoToggles[(int)eCheckInfoToggle.photo].isOn = true;
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(window).Contains(LanguageTextManager.GetString("IDS_FRIEND_PHOTO_SELFNOPHOTO")), 5f));
        EngineHost.Click(window.mPhotoPlane.mChlidRoot.Find("photoItme0").GetComponent<PhotoItem>().mAddBtn.gameObject);
        StartJobs.RunUntil(() => window.mPhotoPlane.mPhotoNumText.text == "1/1", 5f);
        EngineHost.Click(window.mCloseBtn);
        return window.mPhotoPlane.mPhotoNumText.text;
    }

    /// <summary>
    /// Follows the player found by id, from its info; the friends window stays open.
    /// </summary>
    public static void Follow(ulong playerId)
    {
        PlayerInfoPlane info = FindPlayer(playerId);
        EngineHost.Click(info.mCareBtn);
        Assert.True(StartJobs.RunUntil(() => info.mCancleBtn.activeSelf, 5f));
        EngineHost.Click(StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI).mCloseBtn);
    }

    internal static FriendUI OpenFriends()
    {
        FriendUI friends = StartJobs.Window<FriendUI>(MyWndID.FriendUI);
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mFriendBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.Shown(friends).Contains(LanguageTextManager.GetString("IDS_FRIEND_BUTTON_FOLLOW")), 5f));
        return friends;
    }

    /// <summary>
    /// The friends window's search by player id, with each text typed in turn into its field: the
    /// search plane.
    /// </summary>
    internal static FindPlayerPlane TypeIdToFind(params string[] texts)
    {
        FriendUI friends = OpenFriends();
        EngineHost.Click(friends.mFindFriendsBtn);
        StartJobs.RunUntil(() => false, 0.1f);
        InputField input = friends.mFindPlayerPlane.mFindPlayerInput;
        foreach (string text in texts)
        {
            input.ActivateInputField();
            input.text = text;
            input.DeactivateInputField();
        }
        return friends.mFindPlayerPlane;
    }

    /// <summary>
    /// The friends window's search by player id: the player's info.
    /// </summary>
    internal static PlayerInfoPlane FindPlayer(ulong playerId)
    {
        EngineHost.Click(TypeIdToFind(playerId.ToString()).mCheckPlayerBtn);
        PlayerInfoPlane info = StartJobs.Window<CheckPlayerInfoUI>(MyWndID.CheckPlayerInfoUI).mPlayerInfoPlane;
        Assert.True(StartJobs.RunUntil(() => info.mRoot.activeInHierarchy && info.mPlayerID.text.StartsWith(playerId.ToString()), 5f));
        // The info can come in the frame that opened it: the plane's buttons listen from its Start on.
        StartJobs.RunUntil(() => false, 0.1f);
        return info;
    }

    /// <summary>
    /// A tab's count and the name on its first row.
    /// </summary>
    private static string[] TabShown(FriendUI friends, FriendUI.eFriendToggle tab)
    {
        PlaneContenBase plane = friends.mPlaneContenArr[(int)tab];
        Assert.True(plane.gameObject.activeSelf);
        return new[] { friends.mTextListTotleNum[(int)tab].text, plane.mItemArr[0].gameObject.activeSelf ? plane.mItemArr[0].mNameText.text : "" };
    }
}
