/*
 * Game server stand-in: the answers about other players (FriendSeveice on the client): rivals,
 * finding a player by id, a player's info, history and photo owner, following and subscriptions,
 * likes, joining a player's game, and the platform (MSDK) friend marks.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Snake.Friend;

namespace GameServer
{
    /// <summary>
    /// MSDKFriendListChanged_CTS as the server reads it: the game's class only writes its string keys
    /// (its reading makes each key with Activator, which strings refuse).
    /// </summary>
    public class MSDKFriendListChangedRead : MSDKFriendListChanged_CTS
    {
        public override void deserialize(BinaryReader stream)
        {
            for (uint n = stream.ReadUInt32(); n > 0; n--)
            {
                openIds[Encoding.UTF8.GetString(stream.ReadBytes((int)stream.ReadUInt32()))] = stream.ReadByte();
            }
        }
    }

    public partial class Player
    {
        /// <summary>
        /// Subscription flags (eFriendSubscriptionFlags: online 1, game 2) on the players this one
        /// follows, by their openId.
        /// </summary>
        public Dictionary<string, byte> subscriptions = new Dictionary<string, byte>();
        /// <summary>
        /// The state (eFriendOnlineType) the players who have this one in their lists were last told.
        /// </summary>
        public uint toldState = World.kOffline;
        /// <summary>
        /// Platform friends (msdkFriendType: wx 1, qq 2) by openId.
        /// </summary>
        public Dictionary<string, byte> msdkFriends = new Dictionary<string, byte>();
        /// <summary>
        /// How many times each player (by openId) has beaten this one: its rivals.
        /// </summary>
        public Dictionary<string, uint> beatenBy = new Dictionary<string, uint>();
        /// <summary>
        /// The results of the games it has played.
        /// </summary>
        public List<PlayerHistoryStandingsData> history = new List<PlayerHistoryStandingsData>();
        /// <summary>
        /// openIds of the players who have liked this one.
        /// </summary>
        public HashSet<string> likedBy = new HashSet<string>();
    }

    public partial class World
    {
        // eFriendOnlineType on the client.
        public const uint kOffline = 1;
        public const uint kLeisure = 2;
        public const uint kFreeBattle = 3;
        public const uint kTeamBattle = 4;
        public const uint kInTeam = 6;
        // PlayerInfoData.type (EnumFlagRelationType on the client).
        public const uint kRelationFriend = 1;
        public const uint kRelationTeam = 2;
        // eFriendType on the client, as FriendBaseData.friendType.
        public const byte kCare = 0;
        public const byte kFans = 1;
        public const byte kEachOtherCare = 2;
        public const byte kRival = 4;
        // A game with this many kills or more counts as a five-kill, and as legendary (holy shit).
        public const uint kFiveKills = 5;
        public const uint kHolyShitKills = 8;

        /// <summary>
        /// The killer has beaten the victim once more: a rival of the victim (for the match to call).
        /// </summary>
        public void RecordBeat(Player killer, Player victim)
        {
            uint beats;
            victim.beatenBy.TryGetValue(killer.openId, out beats);
            victim.beatenBy[killer.openId] = beats + 1;
        }

        /// <summary>
        /// A game the player has finished, for its records and the ranking lists (for the match to
        /// call).
        /// </summary>
        public void RecordGame(Player player, PlayerHistoryStandingsData game, uint score)
        {
            player.history.Add(game);
            RecordMatch(player, score, game.finalAreaNum, game.killNum);
        }

        public uint OnlineTypeOf(Player player)
        {
            if (player.session == null)
            {
                return kOffline;
            }
            MatchPlayer mp;
            Match match = MatchOf(player.userId, out mp);
            if (match != null)
            {
                return match.gameMode == Match.kTeamMode ? kTeamBattle : kFreeBattle;
            }
            return player.team != null ? kInTeam : kLeisure;
        }

        /// <summary>
        /// Tells of each player whose state has changed: the players online who have it in their
        /// lists (FriendFlagChanged_STC), and its followers who asked for a notice when it comes
        /// online or starts a game (SubscriptionRemindData_STC).
        /// </summary>
        public void TellStates()
        {
            foreach (Player other in playersByOpenId.Values)
            {
                uint state = OnlineTypeOf(other);
                if (state == other.toldState)
                {
                    continue;
                }
                // eSubscriptionRemindState: online 1, game 2, team game 3; each asked for by a
                // subscription flag (online 1, game 2).
                byte remind = (byte)(other.toldState == kOffline ? 1 : state == kFreeBattle ? 2 : state == kTeamBattle ? 3 : 0);
                byte asked = (byte)(remind == 1 ? 1 : 2);
                other.toldState = state;
                foreach (Player viewer in playersByUserId.Values)
                {
                    byte flags;
                    if (viewer.follows.Contains(other.openId) || other.follows.Contains(viewer.openId))
                    {
                        viewer.session.Send(new FriendFlagChanged_STC { playerId = other.userId, type = state });
                    }
                    if (remind != 0 && viewer.subscriptions.TryGetValue(other.openId, out flags) && (flags & asked) != 0)
                    {
                        viewer.session.Send(new SubscriptionRemindData_STC { playerId = other.userId, type = remind });
                    }
                }
            }
        }

        /// <summary>
        /// What viewer's friend list holds about other: state, platform mark, subscription, beats.
        /// </summary>
        public void FillRelation(Player viewer, Player other, FriendBaseData f)
        {
            byte mark;
            f.type = OnlineTypeOf(other);
            f.msdkFriendType = viewer.msdkFriends.TryGetValue(other.openId, out mark) ? mark : (byte)0;
            f.subscriptionFlags = viewer.subscriptions.TryGetValue(other.openId, out mark) ? mark : (byte)0;
            uint beats;
            f.beatNum = viewer.beatenBy.TryGetValue(other.openId, out beats) ? beats : 0;
            if (other.history.Count > 0)
            {
                PlayerHistoryStandingsData last = other.history[other.history.Count - 1];
                // eCareGameRecord: the last game's feat; historyStandingsTime is how long ago.
                f.historyStandings = (byte)(last.killNum >= kHolyShitKills ? 2 : last.killNum >= kFiveKills ? 3 : last.ranking == 1 ? 1 : 0);
                f.historyStandingsTime = Now > last.time ? Now - last.time : 0;
            }
            else
            {
                // No games: a feat the client names none of (eCareGameRecord), so the row tells none.
                f.historyStandings = byte.MaxValue;
            }
        }

        /// <summary>
        /// The entry of other in viewer's friend list, with the relation between them.
        /// </summary>
        public FriendBaseData FriendEntry(Player viewer, Player other)
        {
            bool care = viewer.follows.Contains(other.openId);
            bool fan = other.follows.Contains(viewer.openId);
            FriendBaseData f = FriendDataOf(other);
            f.friendType = care && fan ? kEachOtherCare : care ? kCare : kFans;
            FillRelation(viewer, other, f);
            return f;
        }

        /// <summary>
        /// The player of that id, online or not; null when there is none.
        /// </summary>
        public Player PlayerById(ulong playerId)
        {
            foreach (Player player in playersByOpenId.Values)
            {
                if (player.userId == playerId)
                {
                    return player;
                }
            }
            return null;
        }

        public PlayerInfoData InfoOf(Player viewer, Player other)
        {
            PlayerInfoData info = new PlayerInfoData();
            FriendBaseData f = FriendDataOf(other);
            info.playerId = other.userId;
            info.name = other.data.nickName;
            info.sex = other.data.sex;
            info.age = other.data.age;
            info.avatarType = other.data.avatarType;
            info.avatarUrl = other.data.avatarUrl;
            info.grade = f.grade;
            info.gradeLevel = f.gradeLevel;
            info.gradeStart = f.gradeStart;
            info.careNum = f.careNum;
            info.fansNum = f.fansNum;
            info.zanNum = (uint)other.likedBy.Count;
            info.playGameNum = (uint)other.history.Count;
            foreach (PlayerHistoryStandingsData game in other.history)
            {
                info.killNum += game.killNum;
                info.areaNum += game.areaNum;
                info.singleMaxKillNum = System.Math.Max(info.singleMaxKillNum, game.killNum);
                info.killFiveNum += game.killNum >= kFiveKills ? 1u : 0u;
                info.holyShitNum += game.killNum >= kHolyShitKills ? 1u : 0u;
            }
            if (viewer.team != null && viewer.team == other.team)
            {
                info.type = kRelationTeam;
            }
            else if ((viewer.follows.Contains(other.openId) && other.follows.Contains(viewer.openId)) || viewer.msdkFriends.ContainsKey(other.openId))
            {
                info.type = kRelationFriend;
            }
            return info;
        }
    }

    public partial class Handlers
    {
        // ModifyFriendState_CTS.type (EnumModifyFriendStateType on the client).
        private const uint kOnlineNotice = 1;
        private const uint kGameNotice = 2;
        private const uint kNoOnlineNotice = 3;
        private const uint kNoGameNotice = 4;
        private const uint kFollow = 5;
        private const uint kUnfollow = 6;
        // PlayerPraise_STC.errorcode (ErrorPlayerPraise on the client).
        private const byte kPraiseOk = 0;
        private const byte kPraisedBefore = 1;
        // ErrorCode_STC.code: the player to join plays in no game.
        private const ushort kNotInGame = 12;

        /// <summary>
        /// The rivals tab: the players who have beaten this one, with how often.
        /// </summary>
        void OnCheckOpponentListData(Session session, CheckOpponentListData_CTS msg)
        {
            Player player = session.player;
            CheckOpponentListData_STC reply = new CheckOpponentListData_STC();
            foreach (string openId in player.beatenBy.Keys)
            {
                Player rival;
                if (world.playersByOpenId.TryGetValue(openId, out rival))
                {
                    FriendBaseData f = world.FriendDataOf(rival);
                    world.FillRelation(player, rival, f);
                    f.friendType = World.kRival;
                    reply.friendDatas.Add(f);
                }
            }
            session.Send(reply);
        }

        void OnFindPlayerId(Session session, FindPlayerId_CTS msg)
        {
            session.Send(new FindPlayerId_STC { exist = world.PlayerById(msg.playerId) != null, playerId = msg.playerId });
        }

        void OnCheckPlayerInfo(Session session, CheckPlayerInfo_CTS msg)
        {
            Player other = world.PlayerById(msg.playerId);
            if (other == null)
            {
                m_server.log("session " + session.sessionId + ": no player " + msg.playerId + " to show");
                return;
            }
            session.Send(new CheckPlayerInfo_STC { playerInfo = world.InfoOf(session.player, other) });
        }

        void OnCheckPlayerHistoryStandings(Session session, CheckPlayerHistoryStandings_CTS msg)
        {
            Player other = world.PlayerById(msg.playerId);
            if (other == null)
            {
                m_server.log("session " + session.sessionId + ": no player " + msg.playerId + " for a history");
                return;
            }
            CheckPlayerHistoryStandings_STC reply = new CheckPlayerHistoryStandings_STC { playerId = msg.playerId };
            foreach (PlayerHistoryStandingsData game in other.history)
            {
                // The client shows how long ago each game was.
                PlayerHistoryStandingsData sent = World.Copy(game);
                sent.time = World.Now > game.time ? World.Now - game.time : 0;
                reply.playerHistoryStandings.Add(sent);
            }
            session.Send(reply);
        }

        /// <summary>
        /// The owner of a photo album: the platform's photo store keeps albums by openId.
        /// </summary>
        void OnGetPlayerIdToOpenId(Session session, GetPlayerIdToOpenId_CTS msg)
        {
            Player other = world.PlayerById(msg.playerId);
            if (other != null)
            {
                session.Send(new ReceivePlayerIdToOpenId_STC { openId = other.openId });
            }
        }

        void OnModifyFriendState(Session session, ModifyFriendState_CTS msg)
        {
            Player player = session.player;
            Player other = world.PlayerById(msg.playerId);
            if (other == null || other == player)
            {
                m_server.log("session " + session.sessionId + ": no player " + msg.playerId + " to follow");
                return;
            }
            if (msg.type == kFollow || msg.type == kUnfollow)
            {
                bool follow = msg.type == kFollow;
                if (player.follows.Contains(other.openId) == follow)
                {
                    return;
                }
                bool fan = other.follows.Contains(player.openId);
                if (follow)
                {
                    player.follows.Add(other.openId);
                }
                else
                {
                    player.follows.Remove(other.openId);
                    player.subscriptions.Remove(other.openId);
                }
                // Each was in the other's list before if either followed the other.
                TellRelation(player, other, fan || !follow);
                TellRelation(other, player, fan || !follow);
                return;
            }
            if (!player.follows.Contains(other.openId))
            {
                return;
            }
            byte flags;
            player.subscriptions.TryGetValue(other.openId, out flags);
            if (msg.type == kOnlineNotice || msg.type == kNoOnlineNotice)
            {
                flags = (byte)(msg.type == kOnlineNotice ? flags | 1 : flags & ~1);
            }
            else if (msg.type == kGameNotice || msg.type == kNoGameNotice)
            {
                flags = (byte)(msg.type == kGameNotice ? flags | 2 : flags & ~2);
            }
            player.subscriptions[other.openId] = flags;
            session.Send(new ModifyFriendState_STC { flags = flags, playerId = other.userId });
        }

        /// <summary>
        /// Tells viewer (when online) how other now stands in its list: a new entry, a changed
        /// type, or gone. hadOther: other was in viewer's list before the change.
        /// </summary>
        private void TellRelation(Player viewer, Player other, bool hadOther)
        {
            if (viewer.session == null)
            {
                return;
            }
            bool care = viewer.follows.Contains(other.openId);
            bool fan = other.follows.Contains(viewer.openId);
            if (!care && !fan)
            {
                viewer.session.Send(new DeleteFriend_STC { playerId = other.userId });
            }
            else if (!hadOther)
            {
                viewer.session.Send(new FriendListDataChange_STC { changeType = 1, friendData = world.FriendEntry(viewer, other) });
            }
            else
            {
                viewer.session.Send(new ModifyFriendType_STC { playerId = other.userId, type = world.FriendEntry(viewer, other).friendType });
            }
        }

        /// <summary>
        /// Joining the game a player plays in (its info, a friend row's link, a reminder): its
        /// match, as the lobby's start joins one; error 12 (not in a game) when it plays in none.
        /// </summary>
        void OnJoinGame(Session session, JoinGame_CTS msg)
        {
            MatchPlayer other;
            Match match = world.MatchOf(msg.bePlayerId, out other);
            if (match == null || session.player == null)
            {
                session.Send(new Snake.BasicTypes.ErrorCode_STC { code = kNotInGame });
                return;
            }
            match.Join(session.player, other.player, msg.helpHim);
            m_server.log("session " + session.sessionId + ": joins match " + match.groupId + " of " + msg.bePlayerId);
            session.Send(new Snake.GameLogic.StartGame_STC
            {
                gameMode = match.gameMode,
                groupId = match.groupId,
                mapSize = new Snake.BasicTypes.Vector2 { x = (ushort)match.sizeX, y = (ushort)match.sizeY },
                time = match.TimeLeft,
            });
        }

        void OnPlayerPraise(Session session, PlayerPraise_CTS msg)
        {
            Player other = world.PlayerById(msg.playerId);
            if (other == null)
            {
                return;
            }
            byte error = other.likedBy.Add(session.player.openId) ? kPraiseOk : kPraisedBefore;
            session.Send(new PlayerPraise_STC { errorcode = error, playerId = msg.playerId, praiseCount = (uint)other.likedBy.Count });
        }

        /// <summary>
        /// The platform friends the client found (openId → msdkFriendType, 0 when no longer one):
        /// kept, and the marks of the players in its list sent back by player id.
        /// </summary>
        void OnMSDKFriendListChanged(Session session, MSDKFriendListChangedRead msg)
        {
            Player player = session.player;
            MSDKFriendListChanged_STC reply = new MSDKFriendListChanged_STC();
            foreach (KeyValuePair<string, byte> mark in msg.openIds)
            {
                if (mark.Value == 0)
                {
                    player.msdkFriends.Remove(mark.Key);
                }
                else
                {
                    player.msdkFriends[mark.Key] = mark.Value;
                }
                Player other;
                if (world.playersByOpenId.TryGetValue(mark.Key, out other))
                {
                    reply.openIds[other.userId] = mark.Value;
                }
            }
            session.Send(reply);
        }
    }
}
