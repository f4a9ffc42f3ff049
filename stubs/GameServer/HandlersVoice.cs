/*
 * Game server stand-in: the voice room of a match. A player who is ready in a match is told the
 * room to join in the voice service (its name follows the match's group) and what the mic costs;
 * one player at a time holds the mic: a rob (RobChat_CTS) pays its diamonds, everyone in the match
 * is told who talks, and when the talk time is over everyone may rob it again.
 */
using System.Threading;
using Snake.RoomChat;

namespace GameServer
{
    public partial class Match
    {
        // Milliseconds a mic holder talks (LoginChatRoomData_STC.preTalkTime), and the time the
        // voice service may take to join or leave the room.
        public const uint kTalkMs = 15000;
        public const uint kRoomJoinMs = 10000;
        // GCloudVoiceRole.ANCHOR: a member who may open the mic.
        public const byte kAnchor = 1;
        // Diamonds a rob of the mic costs.
        public const ushort kRobCost = 10;

        /// <summary>
        /// The userId of the player who holds the mic, 0 while nobody does; and its name.
        /// </summary>
        public ulong talker;
        public string talkerName = string.Empty;
        private Timer m_talkTimer;

        public string VoiceRoom
        {
            get { return "snake-match-" + groupId; }
        }

        /// <summary>
        /// A player is ready: the room to join, then who holds the mic or that it may be robbed.
        /// </summary>
        public void JoinVoice(MatchPlayer mp)
        {
            mp.session.Send(new LoginChatRoomData_STC { roomId = VoiceRoom, voiceRoleMode = kAnchor, roomTalkTime = kRoomJoinMs, preTalkTime = kTalkMs }, groupId);
            if (talker != 0)
            {
                mp.session.Send(new RobChat_STC { robUseName = talker, robUseNickName = talkerName }, groupId);
            }
            else
            {
                mp.session.Send(new CanRobChat_STC { costCoinNum = kRobCost }, groupId);
            }
        }

        /// <summary>
        /// The player takes the mic for the talk time; everyone is told, and told again when it is free.
        /// </summary>
        public void TakeMic(MatchPlayer mp, World world)
        {
            talker = mp.userId;
            talkerName = mp.nickName;
            Broadcast(new RobChat_STC { robUseName = talker, robUseNickName = talkerName });
            if (m_talkTimer != null)
            {
                m_talkTimer.Dispose();
            }
            m_talkTimer = new Timer(state =>
            {
                lock (world)
                {
                    if (talker == mp.userId && !over)
                    {
                        talker = 0;
                        talkerName = string.Empty;
                        Broadcast(new CanRobChat_STC { costCoinNum = kRobCost });
                    }
                }
            }, null, (int)kTalkMs, Timeout.Infinite);
        }
    }

    public partial class Handlers
    {
        /// <summary>
        /// A rob of the mic: taken when nobody holds it and the player can pay for it.
        /// </summary>
        void OnRobChat(Session session, RobChat_CTS msg)
        {
            Match match;
            MatchPlayer mp = world.InMatch(session, out match);
            if (mp == null || match.talker != 0 || World.Currency(mp.player.data, World.kDiamond) < Match.kRobCost)
            {
                return;
            }
            mp.player.data.currencys[World.kDiamond] = World.Currency(mp.player.data, World.kDiamond) - Match.kRobCost;
            SendCurrencies(session);
            m_server.log("session " + session.sessionId + ": takes the mic of match " + match.groupId);
            match.TakeMic(mp, world);
        }
    }
}
