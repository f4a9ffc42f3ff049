/*
 * Game server stand-in: the answers to the client's requests. Each method that takes
 * (Session, a message class) handles that request; the server finds them by their parameters.
 */
using System.Collections.Generic;
using Snake.Activity;
using Snake.CommonSTR;
using Snake.Email;
using Snake.Friend;
using Snake.GameData;
using Snake.Login;
using Snake.SignIn;
using Snake.TreasureChests;

namespace GameServer
{
    public partial class Handlers
    {
        private readonly Server m_server;

        public Handlers(Server server)
        {
            m_server = server;
        }

        private World world
        {
            get { return m_server.world; }
        }

        /// <summary>
        /// The login: the reply with the player's id, then what fills the lobby and
        /// the client's data modules.
        /// </summary>
        void OnLoginIn(Session session, LoginIn_CTS msg)
        {
            if (world.HoldLogin(session, () => OnLoginIn(session, msg)))
            {
                return;
            }
            Player player = world.Login(msg.openId, session);
            m_server.log("session " + session.sessionId + ": login of " + msg.openId + " as " + player.data.nickName);
            session.Send(new LoginInSuccess_STC { isReconnectGame = player.leftMatch != null, isSet = player.isSet, playerId = player.userId });
            PushPlayerData(session, player);
        }

        private void PushPlayerData(Session session, Player player)
        {
            session.Send(player.data);
            session.Send(new ServerData_STC { timestamp = World.Now });
            session.Send(new ShareData_STC { shareDay = player.shareDay });
            session.Send(new WatchAdData_STC { datas = player.watchAds });
            session.Send(new SurveyData_STC { timesamp = player.surveys });

            EmailSum_STC mails = new EmailSum_STC { emailUserId = player.userId };
            foreach (Mail mail in player.mails)
            {
                mails.emailData.Add(mail.head);
            }
            session.Send(mails);

            session.Send(new SignInfo_STC { signDatas = player.signIns });
            session.Send(new TreasureChests_STC { data = player.chests });
            session.Send(new AskFriendListData_STC { friendDatas = world.FriendsOf(player) });
            session.Send(new AddSomeActivity_STC { activities = player.activities });

            CommonSTR_STC strings = new CommonSTR_STC();
            foreach (KeyValuePair<string, string> s in world.commonStrings)
            {
                strings.STRS.Add(new CommonSTR { key = s.Key, value = s.Value });
            }
            session.Send(strings);
        }
    }
}
