/*
 * Game server stand-in: watching a match. The list offers the players of the running matches; a
 * watcher joins the match of the player it picked, gets what is on the map once it is ready and
 * from then on everything the match tells its players; bullet chat goes to everyone in the match;
 * a watcher leaves when it asks to.
 */
using System.Collections.Generic;
using Snake.GameData;
using Snake.GameLogic;
using Snake.WatchSystem;

namespace GameServer
{
    public partial class Match
    {
        /// <summary>
        /// The sessions watching the match, with the userId of the player each one watches.
        /// </summary>
        public readonly Dictionary<Session, ulong> watchers = new Dictionary<Session, ulong>();

        /// <summary>
        /// WatchReady_CTS: the watcher shows the match; it gets the teams and regions and every snake.
        /// </summary>
        public void WatchReady(Session watcher)
        {
            if (gameMode == kTeamMode)
            {
                watcher.Send(TeamInfos(), groupId);
                for (int t = 0; t < kTeamCount; t++)
                {
                    TeamRegionCreate_STC region = new TeamRegionCreate_STC { teamId = (byte)t };
                    region.region = Runs(CellsOf((ulong)t + 1));
                    watcher.Send(region, groupId);
                }
            }
            SendSnakes(watcher);
            SendScores();
        }

        /// <summary>
        /// What the match tells its players goes to its watchers too.
        /// </summary>
        private void SendToWatchers<T>(T msg) where T : SkyNet.Message
        {
            foreach (Session watcher in watchers.Keys)
            {
                watcher.Send(msg, groupId);
            }
        }
    }

    public partial class World
    {
        /// <summary>
        /// The running match the player of that id plays in, and its place in it; null when it plays in none.
        /// </summary>
        public Match MatchOf(ulong playerId, out MatchPlayer player)
        {
            foreach (Match match in matches.Values)
            {
                foreach (MatchPlayer mp in match.players.Values)
                {
                    if (!match.over && mp.ready && mp.player.userId == playerId)
                    {
                        player = mp;
                        return match;
                    }
                }
            }
            player = null;
            return null;
        }
    }

    public partial class Handlers
    {
        // ErrorCode_STC.code: what was offered to watch is out of date (eErrorCode.error40), the
        // player plays in no match.
        private const ushort kNothingToWatch = 40;

        /// <summary>
        /// The list of players to watch: everyone who plays in a running match, but the asker.
        /// </summary>
        void OnWatchCommend(Session session, WatchCommend_CTS msg)
        {
            WatchCommend_STC list = new WatchCommend_STC();
            foreach (Match match in world.matches.Values)
            {
                foreach (MatchPlayer mp in match.players.Values)
                {
                    if (match.over || !mp.ready || mp.player == session.player)
                    {
                        continue;
                    }
                    UserData_STC data = mp.player.data;
                    ushort watchNum = 0;
                    foreach (ulong watched in match.watchers.Values)
                    {
                        if (watched == mp.userId)
                        {
                            watchNum++;
                        }
                    }
                    list.watchItems.Add(new CommendItem
                    {
                        playerId = mp.player.userId,
                        nickName = data.nickName,
                        sex = data.sex,
                        picType = data.avatarType,
                        picUrl = data.avatarUrl,
                        rank = (ushort)data.rankSection,
                        rankNumber = (ushort)data.rankNumber,
                        star = (byte)data.rankStar,
                        mode = (byte)match.gameMode,
                        watchNum = watchNum,
                        // on a streak: it has killed in this round
                        fire = (byte)(mp.kills > 0 ? 1 : 0),
                    });
                }
            }
            session.Send(list);
        }

        void OnJoinWatch(Session session, JoinWatch_CTS msg)
        {
            MatchPlayer watched;
            Match match = world.MatchOf(msg.playerId, out watched);
            if (match == null)
            {
                m_server.log("session " + session.sessionId + ": player " + msg.playerId + " plays in no match to watch");
                session.Send(new Snake.BasicTypes.ErrorCode_STC { code = kNothingToWatch });
                return;
            }
            match.watchers[session] = watched.userId;
            m_server.log("session " + session.sessionId + ": watches match " + match.groupId + " (player " + msg.playerId + ")");
            session.Send(new StartWatch_STC
            {
                gameMode = match.gameMode,
                groupId = match.groupId,
                mapSize = new Snake.BasicTypes.Vector2 { x = (ushort)match.sizeX, y = (ushort)match.sizeY },
                teamId = watched.teamId,
                time = match.TimeLeft,
            });
        }

        void OnWatchReady(Session session, WatchReady_CTS msg)
        {
            Match match;
            if (world.matches.TryGetValue(session.route, out match) && match.watchers.ContainsKey(session))
            {
                match.WatchReady(session);
            }
        }

        /// <summary>
        /// Bullet chat of a watcher: everyone in the match sees it, with the watcher's name.
        /// </summary>
        void OnWatchMessage(Session session, WatchMessage_CTS msg)
        {
            Match match;
            if (session.player == null || !world.matches.TryGetValue(session.route, out match) || !match.watchers.ContainsKey(session))
            {
                return;
            }
            WatchMessage_STC chat = new WatchMessage_STC { message = msg.message, sender = session.player.data.nickName };
            foreach (MatchPlayer mp in match.players.Values)
            {
                if (mp.ready)
                {
                    mp.session.Send(chat, match.groupId);
                }
            }
            foreach (Session watcher in match.watchers.Keys)
            {
                watcher.Send(chat, match.groupId);
            }
        }

        void OnLeaveWatch(Session session, LeaveWatch_CTS msg)
        {
            Match match;
            if (world.matches.TryGetValue(session.route, out match) && match.watchers.Remove(session))
            {
                m_server.log("session " + session.sessionId + ": stops watching match " + match.groupId);
            }
            // LeaveWatchType.Normal on the client
            session.Send(new LeaveWatch_STC { type = 0 }, session.route);
        }
    }
}
