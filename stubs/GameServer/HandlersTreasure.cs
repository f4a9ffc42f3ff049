/*
 * Game server stand-in: the treasure chests. A chest's id is its slot (0 to 3). A chest starts
 * locked; unlocking starts its clock (one chest at a time), and once the unlock time of its quality
 * has passed it can be opened: it gives the items of the player's chest level and fragments, adds
 * chest exp, and leaves its slot. The server's own tables list the same qualities and levels as the
 * client's Treasure and TreasureLevel tables.
 */
using System.Collections.Generic;
using Snake.GameData;
using Snake.TreasureChests;

namespace GameServer
{
    /// <summary>
    /// A chest quality: its unlock time in minutes and the fragments it gives.
    /// </summary>
    public class ChestQuality
    {
        public uint unlockMinutes;
        public uint fragments;
    }

    /// <summary>
    /// A chest level: the exp to the next level and the items a chest gives at this level.
    /// </summary>
    public class ChestLevel
    {
        public uint upExp;
        public uint[] items;
        public uint[] nums;
    }

    public partial class World
    {
        // TreasureChestsData.state: locked, or unlocking since getTime.
        public const byte kChestLocked = 0;
        public const byte kChestUnlocking = 1;
        // TreasureChangeCode on the client.
        public const byte kChestDeleted = 2;
        /// <summary>
        /// Chest exp an opened chest gives.
        /// </summary>
        public const uint kChestExp = 50;

        public static readonly Dictionary<byte, ChestQuality> chestQualities = new Dictionary<byte, ChestQuality>
        {
            { 1, new ChestQuality { unlockMinutes = 0, fragments = 10 } },
            { 2, new ChestQuality { unlockMinutes = 30, fragments = 5 } },
        };

        /// <summary>
        /// By level, from 1; the last one is the top level.
        /// </summary>
        public static readonly ChestLevel[] chestLevels =
        {
            new ChestLevel { upExp = 100, items = new uint[] { kCoinItem }, nums = new uint[] { 50 } },
            new ChestLevel { upExp = 200, items = new uint[] { kCoinItem, kDiamondItem }, nums = new uint[] { 100, 5 } },
        };

        /// <summary>
        /// Whether the chest's unlock time has passed since it was started.
        /// </summary>
        public static bool ChestUnlocked(TreasureChestsData chest)
        {
            return chest.state == kChestUnlocking && Now >= chest.getTime + chestQualities[chest.qualityId].unlockMinutes * 60;
        }

        /// <summary>
        /// The first fragment in the item table of an item the player doesn't own, 0 if none.
        /// </summary>
        public static uint FragmentToGive(UserData_STC data)
        {
            foreach (ShopItem item in shopItems.Values)
            {
                if (item.fragmentId != 0 && !ItemsOfKind(data, item.kind).ContainsKey(item.id))
                {
                    return item.fragmentId;
                }
            }
            return 0;
        }
    }

    public partial class Handlers
    {
        void OnUnlockTreasureChests(Session session, UnlockTreasureChests_CTS msg)
        {
            Player player = session.player;
            TreasureChestsData chest = player.chests.Find(c => c.id == msg.treasureChestsId);
            bool busy = player.chests.Exists(c => c.state == World.kChestUnlocking && !World.ChestUnlocked(c));
            if (chest == null || chest.state != World.kChestLocked || busy)
            {
                m_server.log("session " + session.sessionId + ": chest " + msg.treasureChestsId + " can't be unlocked now");
                return;
            }
            chest.state = World.kChestUnlocking;
            chest.getTime = World.Now;
            session.Send(new UnlockTreasureChestsSuccess_STC { treasureChestsId = chest.id, getTime = chest.getTime });
        }

        void OnOpenTreasureChests(Session session, OpenTreasureChests_CTS msg)
        {
            Player player = session.player;
            UserData_STC data = player.data;
            TreasureChestsData chest = player.chests.Find(c => c.id == msg.treasureChestsId);
            if (chest == null || !World.ChestUnlocked(chest))
            {
                m_server.log("session " + session.sessionId + ": chest " + msg.treasureChestsId + " can't be opened now");
                return;
            }
            player.chests.Remove(chest);

            OpenTreasureChestsSuccess_STC opened = new OpenTreasureChestsSuccess_STC { setId = (byte)chest.id, qualityId = chest.qualityId };
            List<SingleItem> items = new List<SingleItem>();
            ChestLevel level = World.chestLevels[data.treasureLevel - 1];
            for (int i = 0; i < level.items.Length; i++)
            {
                items.Add(new SingleItem { id_ = level.items[i], count = level.nums[i] });
            }
            uint fragment = World.FragmentToGive(data);
            uint fragments = World.chestQualities[chest.qualityId].fragments;
            if (fragment != 0 && fragments > 0)
            {
                uint held;
                data.fragments.TryGetValue(fragment, out held);
                data.fragments[fragment] = held + fragments;
                items.Add(new SingleItem { id_ = fragment, count = fragments });
            }
            foreach (SingleItem item in items)
            {
                opened.itemIds.Add(new TreasureItem2 { id = item.id_, num = item.count });
            }

            // The exp goes up a level each time it reaches the level's upExp, up to the top level.
            data.treasureLevelExp += World.kChestExp;
            while (data.treasureLevel < World.chestLevels.Length && data.treasureLevelExp >= World.chestLevels[data.treasureLevel - 1].upExp)
            {
                data.treasureLevelExp -= World.chestLevels[data.treasureLevel - 1].upExp;
                data.treasureLevel++;
            }
            if (data.treasureLevel == World.chestLevels.Length)
            {
                data.treasureLevelExp = 0;
            }
            m_server.log("session " + session.sessionId + ": opened chest " + chest.id + ", chest level " + data.treasureLevel + " exp " + data.treasureLevelExp);

            session.Send(new TreasureChangeLevel_STC { treasureLevel = data.treasureLevel, treasureLevelExp = data.treasureLevelExp });
            AwardItems(session, items);
            session.Send(new TreasureChestsChange_STC { code = World.kChestDeleted, data = chest });
            session.Send(opened);
        }
    }
}
