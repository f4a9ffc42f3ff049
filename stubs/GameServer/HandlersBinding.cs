/*
 * Game server stand-in: binding the signed-in account to another login (QQ, WeChat, a phone
 * account). An account is bound when a player exists under its openId. Binding moves the session's
 * player to that openId; when the account has a player of its own, inheritData keeps that player
 * instead. Either way the session is then logged in as the account, as after LoginIn_CTS.
 */
using Snake.BasicTypes;
using Snake.Login;

namespace GameServer
{
    public partial class Handlers
    {
        // ErrorCode_STC code of a binding to the account already signed in (IDS_BIDINGUSER_REPETITION on the client).
        public const ushort kErrorBindRepetition = 4;

        void OnAccountIsBind(Session session, AccountIsBind_CTS msg)
        {
            session.Send(new AccountIsBind_STC { isBind = world.playersByOpenId.ContainsKey(msg.openId) });
        }

        void OnBindAccount(Session session, BindAccount_CTS msg)
        {
            Player player = session.player;
            if (player == null || string.IsNullOrEmpty(msg.openId))
            {
                session.Send(new BindAccount_STC { isBind = false });
                return;
            }
            if (player.openId == msg.openId)
            {
                session.Send(new ErrorCode_STC { code = kErrorBindRepetition });
                return;
            }
            if (!msg.inheritData || !world.playersByOpenId.ContainsKey(msg.openId))
            {
                world.playersByOpenId.Remove(player.openId);
                world.playersByOpenId[msg.openId] = player;
                player.openId = msg.openId;
            }
            m_server.log("session " + session.sessionId + ": bound to " + msg.openId + (msg.inheritData ? ", keeping its data" : ""));
            session.Send(new BindAccount_STC { isBind = true });
            OnLoginIn(session, new LoginIn_CTS { openId = msg.openId, sessionId = msg.sessionId, gameId = msg.gameId });
        }
    }
}
