/*
 * Game server stand-in: the state it keeps in memory, players by openId with what the client's
 * data modules show (profile, currency, wardrobe, mail, chests, sign-in, relations, activities).
 * Nothing is saved: a restart of the server starts from no players.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SkyNet;
using Snake.Activity;
using Snake.Email;
using Snake.Friend;
using Snake.GameData;
using Snake.SignIn;
using Snake.TreasureChests;

namespace GameServer
{
    public class Mail
    {
        public EmailData head = new EmailData();
        public EmailReadResult_STC body = new EmailReadResult_STC();
    }

    public partial class Player
    {
        public string openId;
        /// <summary>
        /// Its player id (the client's playerId), given when the player is made and kept for good.
        /// </summary>
        public ulong userId;
        public Session session;
        /// <summary>
        /// Whether the player has chosen an avatar (LoginInSuccess_STC.isSet).
        /// </summary>
        public bool isSet;
        /// <summary>
        /// Profile, currency and wardrobe, kept in the form the client receives them.
        /// </summary>
        public UserData_STC data = new UserData_STC();
        public Dictionary<byte, uint> shareDay = new Dictionary<byte, uint>();
        public Dictionary<byte, uint> surveys = new Dictionary<byte, uint>();
        public List<WatchAdDataNet> watchAds = new List<WatchAdDataNet>();
        public List<Mail> mails = new List<Mail>();
        public uint nextMailId = 1;
        public List<TreasureChestsData> chests = new List<TreasureChestsData>();
        public List<SignInfo> signIns = new List<SignInfo>();
        /// <summary>
        /// Day (days since 1970, UTC) of the last sign-in, by sign-in type.
        /// </summary>
        public Dictionary<byte, long> lastSignDay = new Dictionary<byte, long>();
        /// <summary>
        /// openIds of the players this one follows.
        /// </summary>
        public HashSet<string> follows = new HashSet<string>();
        public List<ActivityData> activities = new List<ActivityData>();
    }

    public partial class World
    {
        // ePriceType on the client.
        public const byte kDiamond = 1;
        public const byte kCoin = 2;
        // Item ids of the two currencies (PlayerData.AddItemsReceive) and eSeviceItemType.currency.
        public const uint kDiamondItem = 19001;
        public const uint kCoinItem = 19002;
        public const uint kCurrencyItemType = 5;
        // SignInType on the client.
        public const byte kDailySignIn = 0;
        public const byte kNoviceSignIn = 1;
        // The state of an activity that is running (ActividyState.Open on the client).
        public const uint kActivityOpen = 2;

        /// <summary>
        /// What a new player wears: one item of each kind, by the UserData_STC field it is listed in
        /// (headIds: head, patternIds: body, bodyIds: trail, haloIds: light).
        /// </summary>
        public static readonly uint kStartHead = 1001;
        public static readonly uint kStartPattern = 2001;
        public static readonly uint kStartBody = 3001;
        public static readonly uint kStartHalo = 4001;

        public readonly Dictionary<string, Player> playersByOpenId = new Dictionary<string, Player>();
        /// <summary>
        /// The players online, by player id.
        /// </summary>
        public readonly Dictionary<ulong, Player> playersByUserId = new Dictionary<ulong, Player>();
        private ulong m_nextPlayerId = 10001;

        /// <summary>
        /// Strings the client looks up by key (CommonStrData).
        /// </summary>
        public readonly Dictionary<string, string> commonStrings = new Dictionary<string, string>
        {
            { "JiguangURL", "https://download.example/snake" },
        };

        // The video ad slots that the game names (VideoBlockIDConfig), and how often a day each plays.
        public const string kAdFreeDiamond = "YOUR_FREE_DIAMOND_VIDEO_BLOCK_ID";
        public const string kAdShareDouble = "YOUR_SHARE_DOUBLE_AWARD_VIDEO_BLOCK_ID";
        public const uint kAdsADay = 3;

        public static uint Now
        {
            get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static long Today
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; }
        }

        /// <summary>
        /// Binds the player of openId to the session, creating the player on its first login.
        /// </summary>
        public Player Login(string openId, Session session)
        {
            Player player;
            if (!playersByOpenId.TryGetValue(openId, out player))
            {
                player = NewPlayer(openId, m_nextPlayerId++);
                playersByOpenId.Add(openId, player);
            }
            if (player.session != null)
            {
                playersByUserId.Remove(player.userId);
                player.session.player = null;
            }
            if (session.player != null && session.player != player)
            {
                Disconnected(session);
            }
            player.session = session;
            session.player = player;
            playersByUserId[player.userId] = player;
            foreach (SignInfo s in player.signIns)
            {
                long day;
                s.signFlag = player.lastSignDay.TryGetValue(s.signType, out day) && day == Today;
            }
            return player;
        }

        public void Disconnected(Session session)
        {
            LeaveLoginQueue(session);
            DroppedFromMatches(session);
            Player player = session.player;
            if (player != null && player.session == session)
            {
                playersByUserId.Remove(player.userId);
                player.session = null;
            }
            session.player = null;
            TellStates();
        }

        public List<FriendBaseData> FriendsOf(Player player)
        {
            List<FriendBaseData> list = new List<FriendBaseData>();
            foreach (Player other in playersByOpenId.Values)
            {
                bool care = player.follows.Contains(other.openId);
                bool fan = other.follows.Contains(player.openId);
                if (other == player || (!care && !fan))
                {
                    continue;
                }
                FriendBaseData f = FriendDataOf(other);
                // eFriendType: care, fans, eachOtherCare.
                f.friendType = (byte)(care && fan ? 2 : care ? 0 : 1);
                FillRelation(player, other, f);
                list.Add(f);
            }
            return list;
        }

        public FriendBaseData FriendDataOf(Player other)
        {
            FriendBaseData f = new FriendBaseData();
            f.avatarType = other.data.avatarType;
            f.avatarUrl = other.data.avatarUrl;
            f.name = other.data.nickName;
            f.openId = other.openId;
            f.playerId = other.userId;
            f.sex = other.data.sex;
            f.grade = (byte)other.data.rankSection;
            f.gradeLevel = (byte)other.data.rankNumber;
            f.gradeStart = (byte)other.data.rankStar;
            f.careNum = (uint)other.follows.Count;
            foreach (Player p in playersByOpenId.Values)
            {
                if (p.follows.Contains(other.openId))
                {
                    f.fansNum++;
                }
            }
            return f;
        }

        public Mail AddMail(Player player, string title, string content, string sign, params EmailItem[] attachment)
        {
            Mail mail = new Mail();
            mail.head.emailId = player.nextMailId++;
            mail.head.emailTime = Now;
            mail.head.emailTitle = title;
            mail.head.isAttach = (byte)(attachment.Length > 0 ? 1 : 0);
            mail.body.emailId = mail.head.emailId;
            mail.body.title = title;
            mail.body.content = content;
            mail.body.sign = sign;
            mail.body.attachment.AddRange(attachment);
            player.mails.Add(mail);
            return mail;
        }

        /// <summary>
        /// A copy of a message, made by writing and reading it back.
        /// </summary>
        public static T Copy<T>(T msg) where T : Message, new()
        {
            MemoryStream ms = new MemoryStream();
            msg.serialize(new BinaryWriter(ms));
            ms.Position = 0;
            T copy = new T();
            copy.deserialize(new BinaryReader(ms));
            return copy;
        }

        private Player NewPlayer(string openId, ulong userId)
        {
            Player player = new Player();
            player.openId = openId;
            player.userId = userId;
            player.data.avatarType = 1;
            player.data.currencys[kDiamond] = 100;
            player.data.currencys[kCoin] = 1000;
            player.data.headIds[kStartHead] = 1;
            player.data.patternIds[kStartPattern] = 1;
            player.data.bodyIds[kStartBody] = 1;
            player.data.haloIds[kStartHalo] = 1;
            player.data.rankSection = 1;
            player.data.rankNumber = 3;
            player.data.historyMaxRankSection = 1;
            player.data.treasureLevel = 1;

            AddMail(player, "Welcome", "Welcome to the game! Here is a gift to start with.", "The game team",
                new EmailItem { itemId = kCoinItem, num = 500 });
            AddMail(player, "How to play", "Steer your snake to eat and grow; keep your head away from the others' bodies.", "The game team");

            player.chests.Add(new TreasureChestsData { id = 1, qualityId = 1, state = 0 });
            player.watchAds.Add(new WatchAdDataNet { blockid = kAdFreeDiamond, timesamp = Now, watchlimit = kAdsADay });
            player.watchAds.Add(new WatchAdDataNet { blockid = kAdShareDouble, timesamp = Now, watchlimit = kAdsADay });

            player.signIns.Add(NewSignIn(kDailySignIn, "Daily sign-in", kCoinItem, 100));
            player.signIns.Add(NewSignIn(kNoviceSignIn, "Newcomer sign-in", kDiamondItem, 10));

            ActivityData games = new ActivityData { activityId = 1, activityName = "Daily games", order = 1, state = kActivityOpen };
            SubActivity play = new SubActivity { subActivityId = 101, subActivityName = "Play 3 games", desc = "Play 3 games today.", button = "Claim", order = 1, subActivityType = kGamesTask };
            // paramList: target, progress, reward taken.
            play.paramList.AddRange(new uint[] { 3, 0, 0 });
            play.awards.Add(new ActivityAward { typeId = kCurrencyItemType, goodsId = kCoinItem, count = 200 });
            games.subActivities.Add(play);
            SubActivity sign = new SubActivity { subActivityId = 102, subActivityName = "Sign in", desc = "Sign in once.", button = "Claim", order = 2, subActivityType = kSignInTask };
            sign.paramList.AddRange(new uint[] { 1, 0, 0 });
            sign.awards.Add(new ActivityAward { typeId = kCurrencyItemType, goodsId = kCoinItem, count = 100 });
            games.subActivities.Add(sign);
            player.activities.Add(games);
            return player;
        }

        /// <summary>
        /// Seven days of awards of one currency item, growing day by day.
        /// </summary>
        private static SignInfo NewSignIn(byte type, string title, uint goodsId, uint count)
        {
            SignInfo s = new SignInfo { signType = type, signTitle = title, isOpen = true };
            for (uint day = 1; day <= 7; day++)
            {
                s.awards.Add(new SignAward { typeId = kCurrencyItemType, goodsId = goodsId, count = count * day });
            }
            return s;
        }
    }
}
