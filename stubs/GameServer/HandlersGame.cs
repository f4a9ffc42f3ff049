/*
 * Game server stand-in: the requests of a match (free battle and team battle). StartGame_CTS is a
 * server message; the others are group messages, routed by the match's group id (Match.cs).
 */
using System.Collections.Generic;
using Snake.GameLogic;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>
        /// The lobby's start (mode 0) or the team's (mode 1): the player joins the running match of
        /// that mode, or a new one, and is told its group, map and time left. The captain's team
        /// start takes along the members online who play in no match.
        /// </summary>
        void OnStartGame(Session session, StartGame_CTS msg)
        {
            if (session.player == null || Rejoin(session))
            {
                return;
            }
            Match match = world.MatchToJoin(msg.gameMode);
            List<Player> joining = new List<Player> { session.player };
            Team team = session.player.team;
            if (msg.gameMode == Match.kTeamMode && team != null && team.captain == session.player)
            {
                joining.AddRange(team.members.FindAll(m => m != session.player && m.session != null && world.MatchOf(m.userId, out _) == null));
            }
            foreach (Player player in joining)
            {
                match.Join(player);
                m_server.log("session " + player.session.sessionId + ": joins match " + match.groupId + " (mode " + msg.gameMode + ")");
                player.session.Send(new StartGame_STC
                {
                    gameMode = match.gameMode,
                    groupId = match.groupId,
                    mapSize = new Snake.BasicTypes.Vector2 { x = (ushort)match.sizeX, y = (ushort)match.sizeY },
                    time = match.TimeLeft,
                });
            }
        }

        void OnGameReady(Session session, GameReady_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp != null && !mp.ready)
            {
                match.Ready(mp, msg.tempNickName);
                match.JoinVoice(mp);
            }
        }

        void OnDirectionCommand(Session session, DirectionCommand_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp != null)
            {
                match.Turn(mp, msg.direction);
            }
        }

        void OnSkillCommand(Session session, SkillCommand_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp != null)
            {
                match.Skill(mp, msg.skillId, msg.begin);
            }
        }

        void OnRestartGame(Session session, RestartGame_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp != null)
            {
                match.Revive(mp);
            }
        }

        void OnExitGame(Session session, ExitGame_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp != null)
            {
                m_server.log("session " + session.sessionId + ": leaves match " + match.groupId);
                match.Leave(mp);
                if (match.over)
                {
                    world.matches.Remove(match.groupId);
                }
            }
        }

        void OnTeamCmd(Session session, TeamCmd_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp != null)
            {
                match.TeamCmd(mp, msg);
            }
        }

        /// <summary>
        /// The client's delay probe comes back as it was sent.
        /// </summary>
        void OnNetworkDelay(Session session, NetworkDelay msg)
        {
            session.Send(msg);
        }
    }
}
