/*
 * Game server stand-in: shares and their rewards. The first share of a day (ShareSuccess_CTS)
 * gives coins, shown as the first-share award; a later share of a type not shared that day gives
 * fewer, shown as a share award; the coins shares gave today and in all are what
 * ShareGetCoin_CTS answers. A video ad watched to the end (WatchAd_CTS) gives diamonds (the ad
 * slot of the share page) or the last share award again (the slot that doubles it), as often a day
 * as the slot's record allows. ShareData_STC tells the client the day of the last share, by share type
 * (key 0, eShareType.first: the first share of the day), as the day of the year.
 *
 * Also the share link services of the web service (WebService): the long-link service that the
 * share message table names (qd/get_link.php; a form POST with the player's id and the share type,
 * source, answers {"ret":1,"url":...} with the player's invite link) and the short-link service
 * that ShareUI asks before a share.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Snake.GameData;

namespace GameServer
{
    public partial class Player
    {
        public uint shareTodayCoin;
        public uint shareTotalCoin;
        /// <summary>
        /// World.Today of the coins counted in shareTodayCoin.
        /// </summary>
        public long shareCoinDay;
        /// <summary>
        /// The award of the last share, until the ad that doubles it gives it again.
        /// </summary>
        public List<SingleItem> lastShareAward;
    }

    public partial class Handlers
    {
        // eShareType.first: the key of the first share of the day in ShareData_STC.shareDay.
        public const byte kShareFirst = 0;
        // eItemShowType.fristShare on the client: the award popup of the first share of the day.
        public const byte kShowFirstShare = 1;
        public const uint kFirstShareCoin = 100;
        // eItemShowType on the client: a share award, the award of the diamond ad, a doubled share award.
        public const byte kShowShare = 2;
        public const byte kShowAdDiamond = 3;
        public const byte kShowAdDouble = 4;
        public const uint kShareCoin = 20;
        public const uint kAdDiamond = 10;

        void OnShareGetCoin(Session session, ShareGetCoin_CTS msg)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            if (player.shareCoinDay != World.Today)
            {
                player.shareTodayCoin = 0;
            }
            session.Send(new ShareGetCoin_STC { todayCoin = player.shareTodayCoin, totalCoin = player.shareTotalCoin });
        }

        void OnShareSuccess(Session session, ShareSuccess_CTS msg)
        {
            Player player = session.player;
            if (player == null)
            {
                return;
            }
            uint day = (uint)DateTime.Now.DayOfYear;
            uint last;
            bool first = !player.shareDay.TryGetValue(kShareFirst, out last) || last != day;
            bool firstOfType = !player.shareDay.TryGetValue(msg.type, out last) || last != day;
            player.shareDay[kShareFirst] = day;
            player.shareDay[msg.type] = day;
            if (first || firstOfType)
            {
                uint coins = first ? kFirstShareCoin : kShareCoin;
                List<SingleItem> items = new List<SingleItem>();
                items.Add(new SingleItem { id_ = World.kCoinItem, count = coins, type_ = World.kCurrencyItemType });
                AwardItems(session, items);
                if (player.shareCoinDay != World.Today)
                {
                    player.shareTodayCoin = 0;
                    player.shareCoinDay = World.Today;
                }
                player.shareTodayCoin += coins;
                player.shareTotalCoin += coins;
                player.lastShareAward = items;
                session.Send(new emailItemShow_STC { type = first ? kShowFirstShare : kShowShare, items = items });
            }
            session.Send(new ShareData_STC { shareDay = player.shareDay });
        }

        void OnWatchAd(Session session, WatchAd_CTS msg)
        {
            Player player = session.player;
            WatchAdDataNet record = player == null ? null : player.watchAds.Find(a => a.blockid == msg.blockid);
            if (record == null)
            {
                return;
            }
            if (record.timesamp / 86400 != World.Today)
            {
                record.count = 0;
            }
            record.timesamp = World.Now;
            List<SingleItem> items = null;
            byte show = kShowAdDiamond;
            if (msg.blockid == World.kAdFreeDiamond)
            {
                items = new List<SingleItem> { new SingleItem { id_ = World.kDiamondItem, count = kAdDiamond, type_ = World.kCurrencyItemType } };
            }
            else if (msg.blockid == World.kAdShareDouble && player.lastShareAward != null)
            {
                items = player.lastShareAward;
                player.lastShareAward = null;
                show = kShowAdDouble;
            }
            if (items == null || record.count >= record.watchlimit)
            {
                return;
            }
            record.count++;
            AwardItems(session, items);
            session.Send(new emailItemShow_STC { type = show, items = items });
        }
    }

    public partial class WebService
    {
        /// <summary>
        /// The long-link service (qd/get_link.php): the player's id and the share type (source) of the
        /// form give the player's invite link.
        /// </summary>
        private string LongLink(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["player_id"]) || form["player_id"] == "0")
            {
                return "{\"ret\":0,\"url\":\"\",\"message\":\"no player\"}";
            }
            string url = m_address + "share/" + Uri.EscapeDataString(form["player_id"]) + "?source=" + Uri.EscapeDataString(form["source"] ?? "");
            return "{\"ret\":1,\"url\":\"" + url + "\",\"message\":\"ok\"}";
        }

        /// <summary>
        /// The short-link service: a POST with action "shorturl" keeps the form's url and answers a
        /// short link to it (code 0); the short link leads to it.
        /// </summary>
        private string ShortLink(NameValueCollection form)
        {
            if (form["action"] != "shorturl" || string.IsNullOrEmpty(form["url"]))
            {
                return "{\"code\":1,\"url\":\"\"}";
            }
            lock (m_shortLinks)
            {
                m_shortLinks.Add(form["url"]);
                return "{\"code\":0,\"url\":\"" + m_address + "s/" + m_shortLinks.Count + "\"}";
            }
        }
    }
}
