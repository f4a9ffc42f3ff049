/*
 * Defines the watch system messages on SkyNet.Message: requests to join, leave, get ready, and
 * fetch or clear the commend list, plus the entry type for that list. It also defines a start
 * notice with mode, group, map size, team and time, and two message-and-sender string pairs. Each
 * type hashes a fixed name string for its id. Types without fields have no serialize override and
 * use the inherited methods. The others write their fields in declaration order and read them back
 * in that same order.
 */
using System.Collections.Generic;
using System.IO;
using SkyNet;
using Snake.BasicTypes;

namespace Snake.WatchSystem
{
	/// <summary>
	/// Has no fields and relies on the inherited serialize and deserialize, so only its hashed id
	/// distinguishes it from the other empty requests.
	/// </summary>
	public class CleanCommend_CTS : SkyNet.Message
	{

		/// <summary>
		/// Hashed once at class initialization from this literal; messageId returns it for every
		/// instance.
		/// </summary>
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.CleanCommend_CTS");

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
	}

	/// <summary>
	/// Entry type for the watchItems list of WatchCommend_STC.
	/// </summary>
	public class CommendItem : SkyNet.Message
	{
		public byte fire = 0;
		public byte mode = 0;
		public string nickName = string.Empty;
		public uint picType = 0;
		public string picUrl = string.Empty;
		public ulong playerId = 0;
		public ushort rank = 0;
		public ushort rankNumber = 0;
		/// <summary>
		/// sex is a ushort here, against one byte in TeamMemberInfo, so the two records do not
		/// share a layout.
		/// </summary>
		public ushort sex = 0;
		public byte star = 0;
		public ushort watchNum = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.CommendItem");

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

		/// <summary>
		/// Eleven fields are written in declaration order, with strings placed between fixed-width
		/// values. A mismatch in any one read shifts every field read after it.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.fire);
			doSerialize(stream, this.mode);
			doSerialize(stream, this.nickName);
			doSerialize(stream, this.picType);
			doSerialize(stream, this.picUrl);
			doSerialize(stream, this.playerId);
			doSerialize(stream, this.rank);
			doSerialize(stream, this.rankNumber);
			doSerialize(stream, this.sex);
			doSerialize(stream, this.star);
			doSerialize(stream, this.watchNum);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.fire);
			doDeserialize(stream, ref this.mode);
			doDeserialize(stream, ref this.nickName);
			doDeserialize(stream, ref this.picType);
			doDeserialize(stream, ref this.picUrl);
			doDeserialize(stream, ref this.playerId);
			doDeserialize(stream, ref this.rank);
			doDeserialize(stream, ref this.rankNumber);
			doDeserialize(stream, ref this.sex);
			doDeserialize(stream, ref this.star);
			doDeserialize(stream, ref this.watchNum);
		}
	}

	public class JoinWatch_CTS : SkyNet.Message
	{
		/// <summary>
		/// A ulong, the same width as playerId in TeamMemberInfo and CommendItem.
		/// </summary>
		public ulong playerId = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.JoinWatch_CTS");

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
			doSerialize(stream, this.playerId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.playerId);
		}
	}

	/// <summary>
	/// Has no fields, unlike LeaveWatch_STC, which adds a one-byte type.
	/// </summary>
	public class LeaveWatch_CTS : SkyNet.Message
	{

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.LeaveWatch_CTS");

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
	}

	public class LeaveWatch_STC : SkyNet.Message
	{
		/// <summary>
		/// This single byte is the whole payload.
		/// </summary>
		public byte type = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.LeaveWatch_STC");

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
			doSerialize(stream, this.type);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.type);
		}
	}

	public class StartWatch_STC : SkyNet.Message
	{
		public uint gameMode = 0;
		public ulong groupId = 0;
		/// <summary>
		/// Vector2 here resolves through the SkyNet or Snake.BasicTypes imports, since this file
		/// has no UnityEngine using; its doSerialize overload decides how it is laid out.
		/// </summary>
		public Vector2 mapSize = new Vector2();
		public byte teamId = 0;
		public uint time = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.StartWatch_STC");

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
			// The order gameMode, groupId, mapSize, teamId, time matches both the declarations and
			// deserialize.
			doSerialize(stream, this.gameMode);
			doSerialize(stream, this.groupId);
			doSerialize(stream, this.mapSize);
			doSerialize(stream, this.teamId);
			doSerialize(stream, this.time);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.gameMode);
			doDeserialize(stream, ref this.groupId);
			doDeserialize(stream, ref this.mapSize);
			doDeserialize(stream, ref this.teamId);
			doDeserialize(stream, ref this.time);
		}
	}

	/// <summary>
	/// Has no fields and relies on inherited serialization; WatchCommend_STC is the type that
	/// carries a list of CommendItem.
	/// </summary>
	public class WatchCommend_CTS : SkyNet.Message
	{

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.WatchCommend_CTS");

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
	}

	public class WatchCommend_STC : SkyNet.Message
	{
		/// <summary>
		/// Empty when constructed; each element is a full CommendItem written through the list
		/// overload of doSerialize.
		/// </summary>
		public List<CommendItem> watchItems = new List<CommendItem>();

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.WatchCommend_STC");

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
			doSerialize(stream, this.watchItems);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.watchItems);
		}
	}

	/// <summary>
	/// Uses the same two-string layout as WatchMessage_STC, message before sender; only the hashed
	/// id separates the two types.
	/// </summary>
	public class WatchMessage_CTS : SkyNet.Message
	{
		/// <summary>
		/// Both strings start empty, so an unset field reaches doSerialize as an empty string
		/// rather than null.
		/// </summary>
		public string message = string.Empty;
		public string sender = string.Empty;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.WatchMessage_CTS");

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
			doSerialize(stream, this.message);
			doSerialize(stream, this.sender);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.message);
			doDeserialize(stream, ref this.sender);
		}
	}

	public class WatchMessage_STC : SkyNet.Message
	{
		public string message = string.Empty;
		public string sender = string.Empty;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.WatchMessage_STC");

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
			doSerialize(stream, this.message);
			doSerialize(stream, this.sender);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.message);
			doDeserialize(stream, ref this.sender);
		}
	}

	/// <summary>
	/// Another request without fields that uses the inherited serialize and deserialize.
	/// </summary>
	public class WatchReady_CTS : SkyNet.Message
	{

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.WatchSystem.WatchReady_CTS");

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
	}

}
