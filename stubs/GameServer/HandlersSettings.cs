/*
 * Game server stand-in: the requests of the settings window and the gift code window (log out,
 * redeem a gift code), and the gift codes the server knows.
 */
using System.Collections.Generic;
using Snake.GameData;
using Snake.Login;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>
        /// The gift codes this player has redeemed.
        /// </summary>
        public HashSet<string> redeemedCodes = new HashSet<string>();
    }

    public partial class World
    {
        // RedeemCodeUse_STC.ret: the client shows the text IDS_REDEEM_RESULT<ret>.
        public const byte kRedeemOk = 0;
        public const byte kRedeemUnknownCode = 1;
        public const byte kRedeemUsedCode = 2;

        /// <summary>
        /// The gift codes and what each one gives, by currency item id; each player can redeem a
        /// code once.
        /// </summary>
        public readonly Dictionary<string, Dictionary<uint, uint>> giftCodes = new Dictionary<string, Dictionary<uint, uint>>
        {
            { "SNAKEGIFT", new Dictionary<uint, uint> { { kCoinItem, 300 }, { kDiamondItem, 20 } } },
        };

        /// <summary>
        /// Redeems the code for the player: the result code and the items it gave.
        /// </summary>
        public byte Redeem(Player player, string code, List<SingleItem> given)
        {
            Dictionary<uint, uint> gift;
            if (!giftCodes.TryGetValue(code, out gift))
            {
                return kRedeemUnknownCode;
            }
            if (!player.redeemedCodes.Add(code))
            {
                return kRedeemUsedCode;
            }
            foreach (KeyValuePair<uint, uint> item in gift)
            {
                byte currency = item.Key == kDiamondItem ? kDiamond : kCoin;
                uint owned;
                player.data.currencys.TryGetValue(currency, out owned);
                player.data.currencys[currency] = owned + item.Value;
                given.Add(new SingleItem { id_ = item.Key, count = item.Value, type_ = kCurrencyItemType });
            }
            return kRedeemOk;
        }
    }

    public partial class Handlers
    {
        /// <summary>
        /// Log out: the player leaves the connection, which stays open for the next login.
        /// </summary>
        void OnLoginOut(Session session, LoginOut_CTS msg)
        {
            if (session.player != null)
            {
                m_server.log("session " + session.sessionId + ": logout of " + session.player.openId);
            }
            world.Disconnected(session);
            session.Send(new LoginOut_STC());
        }

        /// <summary>
        /// A gift code: the items it gives (the client adds them to what it shows), then the result.
        /// </summary>
        void OnRedeemCodeUse(Session session, RedeemCodeUse_CTS msg)
        {
            if (session.player == null)
            {
                return;
            }
            List<SingleItem> given = new List<SingleItem>();
            byte ret = world.Redeem(session.player, msg.code, given);
            m_server.log("session " + session.sessionId + ": gift code \"" + msg.code + "\" -> " + ret);
            if (given.Count > 0)
            {
                session.Send(new AddItems_STC { items = given });
            }
            session.Send(new RedeemCodeUse_STC { ret = ret });
        }
    }
}
