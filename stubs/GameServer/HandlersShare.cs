/*
 * Game server stand-in: shares and their rewards. The first share of a day (ShareSuccess_CTS)
 * gives coins, shown as the first-share award; the coins shares gave today and in all are what
 * ShareGetCoin_CTS answers. ShareData_STC tells the client the day of the last share, by share type
 * (key 0, eShareType.first: the first share of the day), as the day of the year.
 *
 * Also the stand-in for the operator's share link service, the web service that the share message
 * table names (http://127.0.0.1/share): a form POST with the player's id and the share type (source)
 * answers {"ret":1,"url":...} with the player's invite link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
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
    }

    public partial class Handlers
    {
        // eShareType.first: the key of the first share of the day in ShareData_STC.shareDay.
        public const byte kShareFirst = 0;
        // eItemShowType.fristShare on the client: the award popup of the first share of the day.
        public const byte kShowFirstShare = 1;
        public const uint kFirstShareCoin = 100;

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
            player.shareDay[kShareFirst] = day;
            player.shareDay[msg.type] = day;
            if (first)
            {
                List<SingleItem> items = new List<SingleItem>();
                items.Add(new SingleItem { id_ = World.kCoinItem, count = kFirstShareCoin, type_ = World.kCurrencyItemType });
                AwardItems(session, items);
                if (player.shareCoinDay != World.Today)
                {
                    player.shareTodayCoin = 0;
                    player.shareCoinDay = World.Today;
                }
                player.shareTodayCoin += kFirstShareCoin;
                player.shareTotalCoin += kFirstShareCoin;
                session.Send(new emailItemShow_STC { type = kShowFirstShare, items = items });
            }
            session.Send(new ShareData_STC { shareDay = player.shareDay });
        }
    }

    /// <summary>
    /// The share link service on http://127.0.0.1/share. It keeps no state, so one per machine
    /// serves every server: when the port is taken, the one already there answers.
    /// </summary>
    public static class ShareLinkService
    {
        public const string kPrefix = "http://127.0.0.1:80/share/";

        private static HttpListener s_listener;

        public static void Start(Action<string> log)
        {
            lock (typeof(ShareLinkService))
            {
                if (s_listener != null)
                {
                    return;
                }
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(kPrefix);
                try
                {
                    listener.Start();
                }
                catch (Exception e)
                {
                    log("share link service not started here (" + e.Message + ")");
                    return;
                }
                s_listener = listener;
                listener.BeginGetContext(OnRequest, listener);
            }
        }

        private static void OnRequest(IAsyncResult result)
        {
            HttpListener listener = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
            }
            catch (Exception)
            {
                return;
            }
            listener.BeginGetContext(OnRequest, listener);

            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            System.Collections.Specialized.NameValueCollection form = HttpUtility.ParseQueryString(body);
            string answer;
            if (string.IsNullOrEmpty(form["player_id"]) || form["player_id"] == "0")
            {
                answer = "{\"ret\":0,\"url\":\"\",\"message\":\"no player\"}";
            }
            else
            {
                string url = "http://127.0.0.1/share/" + Uri.EscapeDataString(form["player_id"]) + "?source=" + Uri.EscapeDataString(form["source"] ?? "");
                answer = "{\"ret\":1,\"url\":\"" + url + "\",\"message\":\"ok\"}";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
