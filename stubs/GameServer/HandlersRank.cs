/*
 * Game server stand-in: the ranking lists. A list is made at each request from the players the
 * world knows: the tier list from their grades (UserData_STC), the area, kill and score lists from
 * the rounds they played in the period (World.RecordMatch).
 */
using System;
using System.Collections.Generic;
using Snake.GameData;

namespace GameServer
{
    /// <summary>
    /// The result of one round of a player, as the ranking lists count it.
    /// </summary>
    public class MatchRecord
    {
        public uint time;
        public uint score;
        public uint area;
        public uint kills;
    }

    public partial class Player
    {
        public List<MatchRecord> matchRecords = new List<MatchRecord>();
        /// <summary>
        /// Free battles won in a row.
        /// </summary>
        public uint winStreak;
    }

    public partial class World
    {
        // eRankType on the client.
        public const byte kRankDay = 1;
        public const byte kRankWeek = 2;
        public const byte kRankMonth = 3;
        public const byte kRankHistory = 4;
        // eRankScoreType on the client.
        public const byte kRankScore = 1;
        public const byte kRankArea = 2;
        public const byte kRankKill = 3;
        public const byte kRankGrading = 4;
        // Stars a level holds, and the top group, as the client's RankDetail table has them.
        public const uint kLevelStars = 3;
        public const uint kTopGroup = 2;

        /// <summary>
        /// One star more. A group's levels (rankNumber) go from 3 up to 1; the star after a full
        /// level opens the next level, after level 1 the next group's level 3; the top is full at
        /// the top group's level 1.
        /// </summary>
        public static void AddStar(UserData_STC data)
        {
            if (data.rankStar >= kLevelStars)
            {
                if (data.rankNumber == 1 && data.rankSection >= kTopGroup)
                {
                    return;
                }
                data.rankSection += data.rankNumber == 1 ? 1u : 0u;
                data.rankNumber = data.rankNumber == 1 ? 3u : data.rankNumber - 1;
                data.rankStar = 0;
                data.historyMaxRankSection = Math.Max(data.historyMaxRankSection, data.rankSection);
            }
            data.rankStar++;
        }

        /// <summary>
        /// Keeps the result of a round for the area, kill and score lists.
        /// </summary>
        public void RecordMatch(Player player, uint score, uint area, uint kills)
        {
            player.matchRecords.Add(new MatchRecord { time = Now, score = score, area = area, kills = kills });
        }

        /// <summary>
        /// The first second of the period (UTC) that holds now; 0 for all time.
        /// </summary>
        public static uint PeriodStart(byte rankType)
        {
            DateTime today = DateTime.UtcNow.Date;
            DateTime start;
            switch (rankType)
            {
                case kRankDay:
                    start = today;
                    break;
                case kRankWeek:
                    start = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                    break;
                case kRankMonth:
                    start = new DateTime(today.Year, today.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                    break;
                default:
                    return 0;
            }
            return (uint)new DateTimeOffset(start, TimeSpan.Zero).ToUnixTimeSeconds();
        }

        /// <summary>
        /// The ranking of every player with a value of this kind in the period, best first. A tier
        /// row holds group, level and stars in value, totalValue and param; the other rows hold
        /// the period's total in value and the best round in totalValue.
        /// </summary>
        public List<KeyValuePair<Player, RangListInfo>> Ranking(byte rankType, byte dataType)
        {
            List<KeyValuePair<Player, RangListInfo>> rows = new List<KeyValuePair<Player, RangListInfo>>();
            uint start = PeriodStart(rankType);
            foreach (Player p in playersByOpenId.Values)
            {
                RangListInfo info = new RangListInfo
                {
                    avatarType = p.data.avatarType,
                    avatarUrl = p.data.avatarUrl,
                    nickName = p.data.nickName,
                    playerId = p.userId,
                    sex = p.data.sex,
                };
                if (dataType == kRankGrading)
                {
                    info.value = p.data.rankSection;
                    info.totalValue = p.data.rankNumber;
                    info.param = p.data.rankStar;
                }
                else
                {
                    bool played = false;
                    foreach (MatchRecord r in p.matchRecords)
                    {
                        if (r.time < start)
                        {
                            continue;
                        }
                        uint v = dataType == kRankArea ? r.area : dataType == kRankKill ? r.kills : r.score;
                        info.value += v;
                        info.totalValue = Math.Max(info.totalValue, v);
                        played = true;
                    }
                    if (!played)
                    {
                        continue;
                    }
                }
                rows.Add(new KeyValuePair<Player, RangListInfo>(p, info));
            }
            // Tiers: the higher group first, in a group level 1 is the top, then the more stars.
            rows.Sort((a, b) =>
            {
                RangListInfo x = a.Value;
                RangListInfo y = b.Value;
                int c = y.value.CompareTo(x.value);
                if (c == 0 && dataType == kRankGrading)
                {
                    c = x.totalValue.CompareTo(y.totalValue);
                    if (c == 0)
                    {
                        c = y.param.CompareTo(x.param);
                    }
                }
                else if (c == 0)
                {
                    c = y.totalValue.CompareTo(x.totalValue);
                }
                return c;
            });
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Value.rankId = (ushort)i;
            }
            return rows;
        }
    }

    public partial class Handlers
    {
        /// <summary>
        /// The rows from beginRank up to endRank of the ranking, and the player's own row, whose
        /// rankId is its place (1 the first; 0 when it has no place in this ranking).
        /// </summary>
        void OnRankList(Session session, RankList_CTS msg)
        {
            Player player = session.player;
            List<KeyValuePair<Player, RangListInfo>> rows = world.Ranking(msg.rankType, msg.dataType);
            RankList_STC reply = new RankList_STC { rankType = msg.rankType, dataType = msg.dataType, timeStamp = World.Now };
            for (int i = msg.beginRank; i < msg.endRank && i < rows.Count; i++)
            {
                reply.rankLists.Add(rows[i].Value);
            }
            KeyValuePair<Player, RangListInfo> own = rows.Find(r => r.Key == player);
            if (own.Key != null)
            {
                reply.myRank = World.Copy(own.Value);
                reply.myRank.rankId = (ushort)(own.Value.rankId + 1);
            }
            else
            {
                reply.myRank = new RangListInfo { nickName = player.data.nickName, playerId = player.userId, avatarType = player.data.avatarType, avatarUrl = player.data.avatarUrl, sex = player.data.sex };
            }
            session.Send(reply);
        }
    }
}
