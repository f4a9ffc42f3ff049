/*
 * Game server stand-in: teams (TeamService on the client). Opening the team window puts the player
 * in a team of its own, as captain, unless it is in one; the captain invites friends, an invited
 * player accepts, members leave, the captain expels members or disbands the team. A member's name
 * in the team is its game name (GameNameChange_CTS).
 */
using System.Collections.Generic;
using Snake.GameData;
using Snake.Team;

namespace GameServer
{
    public class Team
    {
        public ulong teamId;
        public Player captain;
        public readonly List<Player> members = new List<Player>();
        /// <summary>
        /// When each member joined (TeamMemberInfo.joinTime orders them).
        /// </summary>
        public readonly Dictionary<Player, uint> joinTimes = new Dictionary<Player, uint>();
        /// <summary>
        /// The players invited, by openId, with the time their invitation ends.
        /// </summary>
        public readonly Dictionary<string, uint> invited = new Dictionary<string, uint>();
    }

    public partial class Player
    {
        public Team team;
        /// <summary>
        /// The name it plays under (the client's mGameName), shown in its team.
        /// </summary>
        public string gameName = string.Empty;
    }

    public partial class World
    {
        public const byte kMaxTeamMembers = 4;
        // Seconds an invitation stays open (TeamInvitation_STC.leftTime).
        public const uint kInvitationSeconds = 30;
        // TeamInvitationConfirm type: accepted.
        public const byte kInvitationAccepted = 1;

        public readonly Dictionary<ulong, Team> teams = new Dictionary<ulong, Team>();
        private ulong m_nextTeamId = 1;

        public Team NewTeam(Player captain)
        {
            Team team = new Team { teamId = m_nextTeamId++, captain = captain };
            teams.Add(team.teamId, team);
            JoinTeam(team, captain);
            return team;
        }

        public void JoinTeam(Team team, Player player)
        {
            team.members.Add(player);
            team.joinTimes[player] = Now;
            team.invited.Remove(player.openId);
            player.team = team;
        }

        /// <summary>
        /// Takes the player out of its team; the team ends with its last member.
        /// </summary>
        public void LeaveTeam(Player player)
        {
            Team team = player.team;
            team.members.Remove(player);
            team.joinTimes.Remove(player);
            player.team = null;
            if (team.members.Count == 0)
            {
                teams.Remove(team.teamId);
            }
            else if (team.captain == player)
            {
                team.captain = team.members[0];
            }
        }

        public TeamMemberInfo MemberInfo(Team team, Player player)
        {
            return new TeamMemberInfo
            {
                avatarType = player.data.avatarType,
                avatarUrl = player.data.avatarUrl,
                joinTime = team.joinTimes[player],
                nickName = player.data.nickName,
                playerId = player.userId,
                rankNumber = player.data.rankNumber,
                rankSection = player.data.rankSection,
                rankStar = player.data.rankStar,
                sex = player.data.sex,
                tempNickName = player.gameName,
            };
        }

        public TeamInfo_STC InfoOf(Team team)
        {
            TeamInfo_STC info = new TeamInfo_STC { teamId = team.teamId, captainPlayerId = team.captain.userId, maxMemberNum = kMaxTeamMembers };
            foreach (Player member in team.members)
            {
                info.memberList.Add(MemberInfo(team, member));
            }
            return info;
        }

        /// <summary>
        /// Sends the message to each member of the team that is online (but the one excepted).
        /// </summary>
        public void SendToTeam<T>(Team team, T msg, Player except = null) where T : SkyNet.Message
        {
            foreach (Player member in team.members)
            {
                if (member.session != null && member != except)
                {
                    member.session.Send(msg);
                }
            }
        }
    }

    public partial class Handlers
    {
        /// <summary>
        /// The team window opens with the player's game name: the player's team, a new one with it
        /// as captain if it has none; the other members are told a new name.
        /// </summary>
        void OnTeamInfo(Session session, TeamInfo_CTS msg)
        {
            Player player = session.player;
            if (player.team != null && player.gameName != msg.tempNickName)
            {
                world.SendToTeam(player.team, new TeamMemberNameChange_STC { playerId = player.userId, tempNickName = msg.tempNickName }, player);
            }
            player.gameName = msg.tempNickName;
            Team team = player.team ?? world.NewTeam(player);
            session.Send(world.InfoOf(team));
        }

        void OnTeamInviteFriend(Session session, TeamInviteFriend_CTS msg)
        {
            Player player = session.player;
            Team team = player.team;
            if (team == null)
            {
                return;
            }
            foreach (ulong id in msg.playerIdList)
            {
                Player friend = world.PlayerById(id);
                if (friend == null || friend.session == null || friend.team == team || !player.follows.Contains(friend.openId))
                {
                    continue;
                }
                team.invited[friend.openId] = World.Now + World.kInvitationSeconds;
                friend.session.Send(new TeamInvitation_STC
                {
                    playerId = player.userId,
                    nickName = player.data.nickName,
                    avatarUrl = player.data.avatarUrl,
                    avatarType = player.data.avatarType,
                    rankNumber = player.data.rankNumber,
                    rankSection = player.data.rankSection,
                    rankStar = player.data.rankStar,
                    teamId = team.teamId,
                    leftTime = World.kInvitationSeconds,
                });
            }
            session.Send(new TeamInviteFriend_STC());
        }

        /// <summary>
        /// An invited player accepts: it leaves its own team and joins, while the invitation is
        /// open and the team has room; the members are told of the new one.
        /// </summary>
        void OnTeamInvitationConfirm(Session session, TeamInvitationConfirm_CTS msg)
        {
            Player player = session.player;
            Team team;
            uint until;
            if (msg.type != World.kInvitationAccepted || !world.teams.TryGetValue(msg.teamId, out team)
                || !team.invited.TryGetValue(player.openId, out until) || until < World.Now
                || team.members.Count >= World.kMaxTeamMembers)
            {
                m_server.log("session " + session.sessionId + ": no open invitation to team " + msg.teamId);
                return;
            }
            if (player.team != null)
            {
                LeaveTeam(player);
            }
            world.JoinTeam(team, player);
            TeamMemberAdd_STC added = new TeamMemberAdd_STC { info = world.MemberInfo(team, player) };
            foreach (Player member in team.members)
            {
                if (member != player && member.session != null)
                {
                    member.session.Send(added);
                }
            }
            session.Send(new TeamInvitationConfirm_STC { type = msg.type, playerId = msg.playerId, targetPlayerId = player.userId });
        }

        void OnTeamLeave(Session session, TeamLeave_CTS msg)
        {
            if (session.player.team != null)
            {
                LeaveTeam(session.player);
            }
        }

        /// <summary>
        /// The members, the leaver too, are told; a captain that leaves hands the team on.
        /// </summary>
        private void LeaveTeam(Player player)
        {
            Team team = player.team;
            TeamLeave_STC left = new TeamLeave_STC { playerId = player.userId };
            world.SendToTeam(team, left);
            world.LeaveTeam(player);
        }

        void OnTeamDestroy(Session session, TeamDestroy_CTS msg)
        {
            Team team = session.player.team;
            if (team == null || team.captain != session.player)
            {
                return;
            }
            world.SendToTeam(team, new TeamDestroy_STC());
            foreach (Player member in new List<Player>(team.members))
            {
                world.LeaveTeam(member);
            }
        }

        void OnTeamExpelMember(Session session, TeamExpelMember_CTS msg)
        {
            Team team = session.player.team;
            Player member = world.PlayerById(msg.playerId);
            if (team == null || team.captain != session.player || member == null || member.team != team || member == session.player)
            {
                return;
            }
            world.SendToTeam(team, new TeamExpelMember_STC { playerId = member.userId });
            world.LeaveTeam(member);
        }

        /// <summary>
        /// The player's game name; its team shows the new one.
        /// </summary>
        void OnGameNameChange(Session session, GameNameChange_CTS msg)
        {
            Player player = session.player;
            player.gameName = msg.tempNickName;
            session.Send(new GameNameChange_STC { tempNickName = player.gameName });
            if (player.team != null)
            {
                world.SendToTeam(player.team, new TeamMemberNameChange_STC { playerId = player.userId, tempNickName = player.gameName });
            }
        }
    }
}
