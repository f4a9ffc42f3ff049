/*
 * Defines the treasure chest messages on SkyNet.Message. Request types carry a chest id to unlock
 * or open, and the other types carry chest states, unlock times and reward items. Composite
 * messages embed other message types: a single TreasureChestsData, or lists of TreasureChestsData
 * and TreasureItem2, all passed to doSerialize overloads. Every type takes its id from a hash of
 * its fixed name string. Each deserialize reads fields in exactly the order its serialize writes
 * them.
 */
using System.Collections.Generic;
using System.IO;
using SkyNet;

namespace Snake.TreasureChests
{
	public class GameOverTreasureChests_STC : SkyNet.Message
	{
		public byte code = 0;
		public uint treasureChestsId = 0;

		/// <summary>
		/// Fixed by this literal when the class initializes; messageId returns the same value, so
		/// every instance reports its class id.
		/// </summary>
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.GameOverTreasureChests_STC");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			// The byte code is written before the uint chest id, and deserialize reads them back
			// in that same order.
			doSerialize(stream, this.code);
			doSerialize(stream, this.treasureChestsId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.code);
			doDeserialize(stream, ref this.treasureChestsId);
		}
	}

	public class OpenTreasureChestsSuccess_STC : SkyNet.Message
	{
		/// <summary>
		/// Starts as an empty list, so serialize has a list to pass even when no items were added;
		/// deserialize receives it by ref and may replace it.
		/// </summary>
		public List<TreasureItem2> itemIds = new List<TreasureItem2>();
		public byte qualityId = 0;
		public byte setId = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.OpenTreasureChestsSuccess_STC");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			// The list is written first, so a reader must consume all of it before reaching
			// qualityId and setId.
			doSerialize(stream, this.itemIds);
			doSerialize(stream, this.qualityId);
			doSerialize(stream, this.setId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.itemIds);
			doDeserialize(stream, ref this.qualityId);
			doDeserialize(stream, ref this.setId);
		}
	}

	public class OpenTreasureChests_CTS : SkyNet.Message
	{
		/// <summary>
		/// Has the same single-uint layout as UnlockTreasureChests_CTS; only the hashed id tells
		/// the two apart.
		/// </summary>
		public uint treasureChestsId = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.OpenTreasureChests_CTS");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.treasureChestsId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.treasureChestsId);
		}
	}

	public class TreasureChestsChange_STC : SkyNet.Message
	{
		public byte code = 0;
		/// <summary>
		/// Constructed up front, so the nested message always has an instance to serialize and to
		/// deserialize into by ref.
		/// </summary>
		public TreasureChestsData data = new TreasureChestsData();

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.TreasureChestsChange_STC");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.code);
			// The nested TreasureChestsData is passed whole to doSerialize after the code byte, so
			// its layout comes from that overload.
			doSerialize(stream, this.data);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.code);
			doDeserialize(stream, ref this.data);
		}
	}

	/// <summary>
	/// A message with its own id that is also embedded in TreasureChestsChange_STC and listed in
	/// TreasureChests_STC, so a change to its fields alters all three layouts.
	/// </summary>
	public class TreasureChestsData : SkyNet.Message
	{
		public uint getTime = 0;
		public uint id = 0;
		public byte qualityId = 0;
		public byte state = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.TreasureChestsData");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			// The order getTime, id, qualityId, state must match deserialize; the two uints come
			// before the two bytes.
			doSerialize(stream, this.getTime);
			doSerialize(stream, this.id);
			doSerialize(stream, this.qualityId);
			doSerialize(stream, this.state);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.getTime);
			doDeserialize(stream, ref this.id);
			doDeserialize(stream, ref this.qualityId);
			doDeserialize(stream, ref this.state);
		}
	}

	public class TreasureChests_STC : SkyNet.Message
	{
		/// <summary>
		/// A list of chest states that is empty when constructed; each element is written through
		/// the list overload of doSerialize.
		/// </summary>
		public List<TreasureChestsData> data = new List<TreasureChestsData>();

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.TreasureChests_STC");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.data);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.data);
		}
	}

	/// <summary>
	/// Element type of OpenTreasureChestsSuccess_STC.itemIds, pairing an item id with a count.
	/// </summary>
	public class TreasureItem2 : SkyNet.Message
	{
		public uint id = 0;
		public uint num = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.TreasureItem2");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.id);
			doSerialize(stream, this.num);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.id);
			doDeserialize(stream, ref this.num);
		}
	}

	public class UnlockTreasureChestsSuccess_STC : SkyNet.Message
	{
		/// <summary>
		/// On the wire getTime comes before treasureChestsId, and deserialize reads them back in
		/// that order.
		/// </summary>
		public uint getTime = 0;
		public uint treasureChestsId = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.UnlockTreasureChestsSuccess_STC");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.getTime);
			doSerialize(stream, this.treasureChestsId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.getTime);
			doDeserialize(stream, ref this.treasureChestsId);
		}
	}

	public class UnlockTreasureChests_CTS : SkyNet.Message
	{
		/// <summary>
		/// Has the same single-uint layout as OpenTreasureChests_CTS; only the hashed id separates
		/// them.
		/// </summary>
		public uint treasureChestsId = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.TreasureChests.UnlockTreasureChests_CTS");

		public static uint uniqueClassId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override uint messageId
		{
			get
			{
				return s_uniqueClassId;
			}
		}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.treasureChestsId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.treasureChestsId);
		}
	}

}
