/*
 * Game server stand-in: the wardrobe and its shop. The server's own item table lists what can be
 * bought (with coins or diamonds) or made from fragments, the same items as the client's tables.
 * Buying or exchanging takes the price and puts the item on; using puts on an item the player owns.
 */
using System.Collections.Generic;
using Snake.GameData;

namespace GameServer
{
    /// <summary>
    /// One item of the server's table. kind is eSeviceItemType; fragmentId is set for an item made
    /// from fragmentAmount fragments (and its price), which can't be bought.
    /// </summary>
    public class ShopItem
    {
        public uint id;
        public byte kind;
        public byte priceType;
        public uint price;
        public uint fragmentId;
        public uint fragmentAmount;
    }

    public partial class World
    {
        // eSeviceItemType on the client.
        public const byte kItemHead = 1;
        public const byte kItemBody = 2;
        public const byte kItemFoot = 3;
        public const byte kItemLight = 4;
        public const byte kItemFragment = 6;
        // BuyItem_STC / UseItem_STC / ExchangeFrangmentResult_STC code.
        public const byte kItemOk = 0;
        public const byte kItemNoMoney = 1;
        public const byte kItemRefused = 2;

        public static readonly Dictionary<uint, ShopItem> shopItems = new Dictionary<uint, ShopItem>();

        static World()
        {
            AddShopItem(new ShopItem { id = kStartHead, kind = kItemHead });
            AddShopItem(new ShopItem { id = 1002, kind = kItemHead, priceType = kCoin, price = 300 });
            AddShopItem(new ShopItem { id = 1003, kind = kItemHead, priceType = kDiamond, price = 300 });
            AddShopItem(new ShopItem { id = kStartPattern, kind = kItemBody });
            AddShopItem(new ShopItem { id = 2002, kind = kItemBody, priceType = kCoin, price = 200 });
            AddShopItem(new ShopItem { id = kStartBody, kind = kItemFoot });
            AddShopItem(new ShopItem { id = 3002, kind = kItemFoot, priceType = kCoin, price = 2000 });
            AddShopItem(new ShopItem { id = kStartHalo, kind = kItemLight });
            AddShopItem(new ShopItem { id = 4002, kind = kItemLight, priceType = kCoin, price = 100, fragmentId = 6001, fragmentAmount = 10 });
            AddShopItem(new ShopItem { id = 6001, kind = kItemFragment });
        }

        private static void AddShopItem(ShopItem item)
        {
            shopItems.Add(item.id, item);
        }

        /// <summary>
        /// The UserData_STC list of the items of a kind: item id → 1 worn, 0 owned.
        /// </summary>
        public static Dictionary<uint, byte> ItemsOfKind(UserData_STC data, byte kind)
        {
            switch (kind)
            {
                case kItemHead: return data.headIds;
                case kItemBody: return data.patternIds;
                case kItemFoot: return data.bodyIds;
                case kItemLight: return data.haloIds;
            }
            return null;
        }

        /// <summary>
        /// Puts on the item, which the player then owns, and takes off the one worn before.
        /// </summary>
        public static void Wear(UserData_STC data, byte kind, uint id)
        {
            Dictionary<uint, byte> items = ItemsOfKind(data, kind);
            foreach (uint owned in new List<uint>(items.Keys))
            {
                items[owned] = 0;
            }
            items[id] = 1;
        }

        public static uint Currency(UserData_STC data, byte priceType)
        {
            uint amount;
            data.currencys.TryGetValue(priceType, out amount);
            return amount;
        }
    }

    public partial class Handlers
    {
        void OnBuyItem(Session session, BuyItem_CTS msg)
        {
            UserData_STC data = session.player.data;
            ShopItem item;
            BuyItem_STC reply = new BuyItem_STC { id = msg.id, type = msg.type, code = World.kItemRefused };
            if (World.shopItems.TryGetValue(msg.id, out item) && item.kind == msg.type && item.fragmentId == 0
                && (item.priceType == World.kCoin || item.priceType == World.kDiamond)
                && World.ItemsOfKind(data, item.kind) != null && !World.ItemsOfKind(data, item.kind).ContainsKey(item.id))
            {
                if (World.Currency(data, item.priceType) < item.price)
                {
                    reply.code = World.kItemNoMoney;
                }
                else
                {
                    data.currencys[item.priceType] = World.Currency(data, item.priceType) - item.price;
                    World.Wear(data, item.kind, item.id);
                    SendCurrencies(session);
                    reply.code = World.kItemOk;
                    m_server.log("session " + session.sessionId + ": bought item " + item.id + " for " + item.price);
                }
            }
            session.Send(reply);
        }

        void OnUseItem(Session session, UseItem_CTS msg)
        {
            UserData_STC data = session.player.data;
            Dictionary<uint, byte> items = World.ItemsOfKind(data, msg.type);
            UseItem_STC reply = new UseItem_STC { id = msg.id, type = msg.type, code = World.kItemRefused };
            if (items != null && items.ContainsKey(msg.id))
            {
                World.Wear(data, msg.type, msg.id);
                reply.code = World.kItemOk;
            }
            session.Send(reply);
        }

        /// <summary>
        /// Makes the item from its fragments: takes the fragments and the price, and puts it on.
        /// </summary>
        void OnExchangeFrangment(Session session, ExchangeFrangment_CTS msg)
        {
            UserData_STC data = session.player.data;
            ShopItem item;
            ExchangeFrangmentResult_STC reply = new ExchangeFrangmentResult_STC { itemId = msg.itemId, type = msg.type, code = World.kItemRefused };
            if (World.shopItems.TryGetValue(msg.itemId, out item) && item.kind == msg.type && item.fragmentId != 0
                && World.ItemsOfKind(data, item.kind) != null && !World.ItemsOfKind(data, item.kind).ContainsKey(item.id))
            {
                uint fragments;
                data.fragments.TryGetValue(item.fragmentId, out fragments);
                if (fragments < item.fragmentAmount || World.Currency(data, item.priceType) < item.price)
                {
                    reply.code = World.kItemNoMoney;
                }
                else
                {
                    data.fragments[item.fragmentId] = fragments - item.fragmentAmount;
                    data.currencys[item.priceType] = World.Currency(data, item.priceType) - item.price;
                    World.Wear(data, item.kind, item.id);
                    SendCurrencies(session);
                    reply.code = World.kItemOk;
                }
            }
            session.Send(reply);
        }

        private static void SendCurrencies(Session session)
        {
            CurrencyChanged_STC changed = new CurrencyChanged_STC();
            foreach (KeyValuePair<byte, uint> c in session.player.data.currencys)
            {
                changed.currencys[c.Key] = c.Value;
            }
            session.Send(changed);
        }
    }
}
