/*
 * Game server stand-in: the player's edits of the own profile (nickname, sex, age, avatar). Each
 * change is kept in the player's data and confirmed with the value the client then shows.
 */
using Snake.BasicTypes;
using Snake.GameData;

namespace GameServer
{
    public partial class World
    {
        // ErrorCode_STC.code for a nickname another player has (the client's IDS_TITLEUI_REPETITION).
        public const ushort kNameTaken = 3;

        /// <summary>
        /// Whether a player other than this one has the name.
        /// </summary>
        public bool NameTaken(Player player, string name)
        {
            foreach (Player other in playersByOpenId.Values)
            {
                if (other != player && other.data.nickName == name)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public partial class Handlers
    {
        void OnChangedNickName(Session session, ChangedNickName_CTS msg)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            if (world.NameTaken(player, msg.nickName))
            {
                session.Send(new ErrorCode_STC { code = World.kNameTaken });
                return;
            }
            m_server.log("session " + session.sessionId + ": " + player.data.nickName + " is now " + msg.nickName);
            player.data.nickName = msg.nickName;
            session.Send(new ChangedNickName_STC { nickName = player.data.nickName });
        }

        void OnChangedSex(Session session, ChangedSex_CTS msg)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            player.data.sex = msg.sex;
            session.Send(new ChangedSex_STC { sex = player.data.sex });
        }

        void OnChangedAge(Session session, ChangedAge_CTS msg)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            player.data.age = msg.age;
            session.Send(new ChangedAge_STC { age = player.data.age });
        }

        /// <summary>
        /// avatarType 0 is the picture at avatarUrl, any other value a default icon's id.
        /// </summary>
        void OnChangedAvatar(Session session, ChangedAvatar_CTS msg)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            player.data.avatarType = msg.avatarType;
            player.data.avatarUrl = msg.avatarUrl;
            player.isSet = true;
            session.Send(new ChangedAvatar_STC { avatarType = player.data.avatarType, avatarUrl = player.data.avatarUrl });
        }
    }
}
