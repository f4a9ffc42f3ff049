/*
 * Defines the friend-related messages that the Snake program sends and receives, each a subclass
 * of the SkyNet Message base. Every class hashes a fixed literal string with stringHash into a
 * static id, and both the static uniqueClassId and the instance messageId return that id, so
 * incoming data can be matched to a class with or without an instance. serialize passes each field
 * in turn to the base doSerialize, and deserialize reads them back with doDeserialize in the same
 * sequence. A reader only recovers correct values when it visits the same fields, in the same
 * order and with the same types, as the writer did. In every class here that order is the
 * alphabetical order of the field names.
 */
using System.Collections.Generic;
using System.IO;
using SkyNet;

namespace Snake.Friend
{
	/// <summary> 获取指定id的玩家对应的open id </summary>
	public class GetPlayerIdToOpenId_CTS : Message
	{
		/// <summary>
		/// The only field this class writes, so the body it produces is this single 64-bit id.
		/// </summary>
		public ulong playerId;

        /// <summary>
        /// The id is hashed from this literal rather than from the runtime type, so renaming the
        /// class leaves the id alone while editing the string changes it, and both ends must hash
        /// the identical string to recognise the message.
        /// </summary>
        private static uint s_uniqueClassId = stringHash("Snake.Friend.GetPlayerIdToOpenId_CTS");
		public static uint uniqueClassId
		{
			// Static access lets a dispatcher compare an incoming id against this class without
			// constructing an instance.
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			// Returns the same static value, so every instance reports the class id; two classes
			// stay distinct only while their strings hash to different values.
			get{ return s_uniqueClassId; }
		}
		
		/// <summary>
		/// The field itself is handed to the helper, so changing its declared type changes what is
		/// written and therefore the layout the reader must expect.
		/// </summary>
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, playerId);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			// Passed by ref so the helper can store the decoded value directly into the field.
			doDeserialize(stream, ref playerId);
		}
	}


	/// <summary> 玩家加入好友安排的游戏 </summary>
	public class JoinGame_CTS : Message
	{
		public ulong bePlayerId;
		public ulong groupId;
		public bool helpHim;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.JoinGame_CTS");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			// Written in the order bePlayerId, groupId, helpHim; swapping the two ulong lines here
			// but not in deserialize would still read without error, yet each id would land in the
			// other's field.
			doSerialize(stream, bePlayerId);
			doSerialize(stream, groupId);
			// The bool goes last, after both ulong ids.
			doSerialize(stream, helpHim);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			// Mirrors the write order exactly; any change on one side must be made on the other.
			doDeserialize(stream, ref bePlayerId);
			doDeserialize(stream, ref groupId);
			doDeserialize(stream, ref helpHim);
		}
	}

	/// <summary> 更新玩家好友列表 </summary>
	public class MSDKFriendListChanged_CTS : Message
	{
		/// <summary>
		/// Starts empty rather than null, so serialize works on a freshly built message even when
		/// no entries were added.
		/// </summary>
		public Dictionary<string,byte> openIds = new Dictionary<string,byte>();

        private static uint s_uniqueClassId = stringHash("Snake.Friend.MSDKFriendListChanged_CTS");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			// The whole dictionary is passed in one call, with no field written before or after
			// it.
			doSerialize(stream, openIds);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			// Taken by ref, so the helper may fill this dictionary or replace it with a new one.
			doDeserialize(stream, ref openIds);
		}
	}

	/// <summary> 服务器更新玩家关系过来的好友列表 </summary>
	public class MSDKFriendListChanged_STC : Message
	{
		/// <summary>
		/// Same field name as in the request class above but keyed by ulong instead of string, so
		/// the two messages are not interchangeable and each side must read with its own class.
		/// </summary>
		public Dictionary<ulong,byte> openIds = new Dictionary<ulong,byte>();

        private static uint s_uniqueClassId = stringHash("Snake.Friend.MSDKFriendListChanged_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, openIds);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref openIds);
		}
	}

	/// <summary> 修改好友状态 </summary>
	public class ModifyFriendState_CTS : Message
	{
		public ulong playerId;
		/// <summary>
		/// Here type is a uint, while ModifyFriendType_STC below carries a byte; a value above 255
		/// fits in this message but not in that one.
		/// </summary>
		public uint type;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.ModifyFriendState_CTS");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			// playerId first, then type; deserialize reads them in the same order.
			doSerialize(stream, playerId);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref playerId);
			doDeserialize(stream, ref type);
		}
	}

	/// <summary> 修改好友状态返回 </summary>
	public class ModifyFriendState_STC : Message
	{
		/// <summary>
		/// The byte flags is written ahead of the 64-bit playerId, reversing the playerId-first
		/// order of the request above.
		/// </summary>
		public byte flags;
		public ulong playerId;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.ModifyFriendState_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, flags);
			doSerialize(stream, playerId);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref flags);
			doDeserialize(stream, ref playerId);
		}
	}

	/// <summary> 修改好友类型 </summary>
	public class ModifyFriendType_STC : Message
	{
		public ulong playerId;
		/// <summary>
		/// A byte, so only values 0 to 255 can be carried.
		/// </summary>
		public byte type;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.ModifyFriendType_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, playerId);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref playerId);
			doDeserialize(stream, ref type);
		}
	}

	/// <summary> 玩家单局游戏历史战绩数据 </summary>
	public class PlayerHistoryStandingsData : Message
	{
		public uint areaNum;
		public uint finalAreaNum;
		/// <summary>
		/// Only position and type matter to these calls, so renaming a field leaves the stream
		/// unchanged while reordering the calls does not.
		/// </summary>
		public byte gameModleSate;
		public uint killNum;
		/// <summary>
		/// Stored in a byte, so a ranking above 255 cannot be represented.
		/// </summary>
		public byte ranking;
		public uint time;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.PlayerHistoryStandingsData");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		/// <summary>
		/// Six fields go out in alphabetical order, mixing uint and byte widths; the reader must
		/// follow the same sequence.
		/// </summary>
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, areaNum);
			doSerialize(stream, finalAreaNum);
			doSerialize(stream, gameModleSate);
			doSerialize(stream, killNum);
			doSerialize(stream, ranking);
			doSerialize(stream, time);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref areaNum);
			doDeserialize(stream, ref finalAreaNum);
			doDeserialize(stream, ref gameModleSate);
			doDeserialize(stream, ref killNum);
			doDeserialize(stream, ref ranking);
			doDeserialize(stream, ref time);
		}
	}

	/// <summary> 玩家个人信息 </summary>
	public class PlayerInfoData : Message
	{
		/// <summary>
		/// A ushort, so ages range from 0 to 65535.
		/// </summary>
		public ushort age;
		public uint areaNum;
		public uint avatarType;
		/// <summary>
		/// Strings default to empty rather than null, so serializing a fresh instance does not pass
		/// a null string to the helper.
		/// </summary>
		public string avatarUrl = string.Empty;
		public uint careNum;
		public uint fansNum;
		public byte grade;
		public byte gradeLevel;
		public byte gradeStart;
		public uint holyShitNum;
		public uint killFiveNum;
		public uint killNum;
		public string name = string.Empty;
		public uint playGameNum;
		public ulong playerId;
		public byte sex;
		public uint singleMaxKillNum;
		public uint type;
		public uint zanNum;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.PlayerInfoData");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		/// <summary>
		/// Nineteen fields are written in alphabetical order, so a new field inserted by name lands
		/// mid-stream and shifts the position of every later field; writer and reader must change
		/// together.
		/// </summary>
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, age);
			doSerialize(stream, areaNum);
			doSerialize(stream, avatarType);
			doSerialize(stream, avatarUrl);
			doSerialize(stream, careNum);
			doSerialize(stream, fansNum);
			doSerialize(stream, grade);
			doSerialize(stream, gradeLevel);
			doSerialize(stream, gradeStart);
			doSerialize(stream, holyShitNum);
			doSerialize(stream, killFiveNum);
			doSerialize(stream, killNum);
			doSerialize(stream, name);
			doSerialize(stream, playGameNum);
			doSerialize(stream, playerId);
			doSerialize(stream, sex);
			doSerialize(stream, singleMaxKillNum);
			doSerialize(stream, type);
			doSerialize(stream, zanNum);
		}
		
		/// <summary>
		/// Reads the nineteen fields back in the write order; avatarUrl and name are passed by ref
		/// so the helper can replace their empty defaults.
		/// </summary>
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref age);
			doDeserialize(stream, ref areaNum);
			doDeserialize(stream, ref avatarType);
			doDeserialize(stream, ref avatarUrl);
			doDeserialize(stream, ref careNum);
			doDeserialize(stream, ref fansNum);
			doDeserialize(stream, ref grade);
			doDeserialize(stream, ref gradeLevel);
			doDeserialize(stream, ref gradeStart);
			doDeserialize(stream, ref holyShitNum);
			doDeserialize(stream, ref killFiveNum);
			doDeserialize(stream, ref killNum);
			doDeserialize(stream, ref name);
			doDeserialize(stream, ref playGameNum);
			doDeserialize(stream, ref playerId);
			doDeserialize(stream, ref sex);
			doDeserialize(stream, ref singleMaxKillNum);
			doDeserialize(stream, ref type);
			doDeserialize(stream, ref zanNum);
		}
	}

	/// <summary> 发起对好友点赞 </summary>
	public class PlayerPraise_CTS : Message
	{
		public ulong playerId;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.PlayerPraise_CTS");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, playerId);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref playerId);
		}
	}

	/// <summary> 发起对好友点赞返回 </summary>
	public class PlayerPraise_STC : Message
	{
		/// <summary>
		/// errorcode is written first, ahead of the id and the count.
		/// </summary>
		public byte errorcode;
		public ulong playerId;
		/// <summary>
		/// A uint, so the count ranges from 0 to 4294967295.
		/// </summary>
		public uint praiseCount;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.PlayerPraise_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			// Order is errorcode, playerId, praiseCount, and deserialize follows it exactly.
			doSerialize(stream, errorcode);
			doSerialize(stream, playerId);
			doSerialize(stream, praiseCount);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref errorcode);
			doDeserialize(stream, ref playerId);
			doDeserialize(stream, ref praiseCount);
		}
	}

	/// <summary> 返回playid对应的open id </summary>
	public class ReceivePlayerIdToOpenId_STC : Message
	{
		/// <summary>
		/// Defaults to empty so a fresh instance can be serialized without ever setting it.
		/// </summary>
		public string openId = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.ReceivePlayerIdToOpenId_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, openId);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref openId);
		}
	}

	/// <summary> 推送订阅消息数据(玩家点赞或者角色人气增加) </summary>
	public class SubscriptionRemindData_STC : Message
	{
		public ulong playerId;
		/// <summary>
		/// A byte, so only 0 to 255 can be sent.
		/// </summary>
		public byte type;

        private static uint s_uniqueClassId = stringHash("Snake.Friend.SubscriptionRemindData_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		public override void serialize(System.IO.BinaryWriter stream)
		{
			// playerId precedes type, matching the read order below.
			doSerialize(stream, playerId);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref playerId);
			doDeserialize(stream, ref type);
		}
	}
}
