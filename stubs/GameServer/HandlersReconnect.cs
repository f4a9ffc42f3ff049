/*
 * Game server stand-in: a match left running. When a player's connection drops in a match, its snake
 * stays in the match; the next login says so (LoginInSuccess_STC.isReconnectGame) and the client's
 * rejoin request (a StartGame_CTS) puts the player back in that match with a new snake, or, when the
 * round ended meanwhile, gives the place it ended in (DisConnectGameOver_STC).
 */
using Snake.GameLogic;
using Snake.Login;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>
        /// The match the player was in when its connection dropped, until it comes back to it.
        /// </summary>
        public Match leftMatch;
    }

    public partial class World
    {
        /// <summary>
        /// The operator's "drop": every connection closes, as in a network outage; the players and
        /// their matches stay.
        /// </summary>
        public void DropConnections()
        {
            lock (this)
            {
                foreach (Player player in playersByOpenId.Values)
                {
                    if (player.session != null)
                    {
                        player.session.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The connection of the session closes: a match it plays in is left running for the player;
        /// a match it watches loses a watcher.
        /// </summary>
        public void DroppedFromMatches(Session session)
        {
            foreach (Match match in matches.Values)
            {
                match.watchers.Remove(session);
                foreach (MatchPlayer mp in match.players.Values)
                {
                    if (mp.session == session && !match.over)
                    {
                        mp.player.leftMatch = match;
                    }
                }
            }
        }
    }

    public partial class Handlers
    {
        /// <summary>
        /// The client's rejoin after a login that found a match left running; false when there is none
        /// and the StartGame_CTS is a plain start.
        /// </summary>
        bool Rejoin(Session session)
        {
            Player player = session.player;
            if (player == null || player.leftMatch == null)
            {
                return false;
            }
            Match match = player.leftMatch;
            player.leftMatch = null;
            MatchPlayer left = null;
            foreach (MatchPlayer mp in match.players.Values)
            {
                if (mp.player == player && mp.session != session)
                {
                    left = mp;
                }
            }
            if (match.over)
            {
                // The place by score among the snakes of the round, as its end ranked them.
                byte rank = 1;
                foreach (MatchPlayer mp in match.players.Values)
                {
                    if (left != null && mp != left && mp.ready && match.Score(mp) > match.Score(left))
                    {
                        rank++;
                    }
                }
                m_server.log("session " + session.sessionId + ": match " + match.groupId + " ended while away, place " + rank);
                session.Send(new DisConnectGameOver_STC { gameMode = (byte)match.gameMode, rankId = rank });
                return true;
            }
            match.Join(player);
            if (left != null)
            {
                match.Leave(left);
            }
            m_server.log("session " + session.sessionId + ": rejoins match " + match.groupId);
            session.Send(new StartGame_STC
            {
                gameMode = match.gameMode,
                groupId = match.groupId,
                mapSize = new Snake.BasicTypes.Vector2 { x = (ushort)match.sizeX, y = (ushort)match.sizeY },
                time = match.TimeLeft,
            });
            return true;
        }
    }
}
