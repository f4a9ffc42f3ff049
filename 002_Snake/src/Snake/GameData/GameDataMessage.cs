/*
 * Defines the game-data messages of the Snake program on the same SkyNet Message pattern: a static
 * id hashed from each class's literal name string, returned by both uniqueClassId and messageId,
 * plus serialize and deserialize methods that write and read the fields in one fixed, matching
 * order. Payloads cover item lists, purchases, profile edits, currency maps, fragment exchange,
 * leaving a battle, picture notices and leaderboard rows. Several request and reply classes carry
 * identical fields and differ only in their hashed id, so the id decides which class reads the
 * data. Collection fields start empty and strings start as string.Empty, so a fresh instance
 * always has a value to write. Two classes have no fields at all and override neither serialize
 * nor deserialize. PictureNotices_SHTC holds a list of PictureNoticeItem, itself a Message
 * declared in this file.
 */
using System.Collections.Generic;
using System.IO;
using SkyNet;

namespace Snake.GameData
{
	/// <summary> 添加物品 </summary>
	public class AddItems_STC : Message
	{
		/// <summary>
		/// Starts empty rather than null, so a message sent with no items still hands the helper a
		/// list.
		/// </summary>
		public List<SingleItem> items = new List<SingleItem>();

        private static uint s_uniqueClassId = stringHash("Snake.GameData.AddItems_STC");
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
			// The whole list is passed in one call; the helper is responsible for writing its
			// elements.
			doSerialize(stream, items);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref items);
		}
	}

	/// <summary> 购买物品 </summary>
	public class BuyItem_CTS : Message
	{
		/// <summary>
		/// A uint id followed by a byte type, written in that order.
		/// </summary>
		public uint id;
		public byte type;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.BuyItem_CTS");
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
			doSerialize(stream, id);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref id);
			doDeserialize(stream, ref type);
		}
	}

	/// <summary> 购买物品返回 </summary>
	public class BuyItem_STC : Message
	{
		/// <summary>
		/// The reply puts a byte code in front of the request's id and type, so the two layouts
		/// differ even though they share the last two fields.
		/// </summary>
		public byte code;
		public uint id;
		public byte type;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.BuyItem_STC");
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
			// code, id, type in that order; deserialize reads them back identically.
			doSerialize(stream, code);
			doSerialize(stream, id);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref code);
			doDeserialize(stream, ref id);
			doDeserialize(stream, ref type);
		}
	}

	/// <summary> 更换年龄 </summary>
	public class ChangedAge_CTS : Message
	{
		/// <summary>
		/// A ushort, so the age sent ranges from 0 to 65535.
		/// </summary>
		public ushort age;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedAge_CTS");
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
			doSerialize(stream, age);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref age);
		}
	}

	/// <summary> 更换年龄返回 </summary>
	public class ChangedAge_STC : Message
	{
		/// <summary>
		/// Same single ushort as the request; only the hashed id tells the reader which of the two
		/// classes to use.
		/// </summary>
		public ushort age;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedAge_STC");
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
			doSerialize(stream, age);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref age);
		}
	}

	/// <summary> 更换头像 </summary>
	public class ChangedAvatar_CTS : Message
	{
		public uint avatarType;
		/// <summary>
		/// Defaults to empty, so a change that sends only avatarType still writes a valid string.
		/// </summary>
		public string avatarUrl = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedAvatar_CTS");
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
			doSerialize(stream, avatarType);
			doSerialize(stream, avatarUrl);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			// avatarType is read before avatarUrl, matching the write order.
			doDeserialize(stream, ref avatarType);
			doDeserialize(stream, ref avatarUrl);
		}
	}

	/// <summary> 更换头像返回 </summary>
	public class ChangedAvatar_STC : Message
	{
		public uint avatarType;
		public string avatarUrl = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedAvatar_STC");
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
			doSerialize(stream, avatarType);
			doSerialize(stream, avatarUrl);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref avatarType);
			doDeserialize(stream, ref avatarUrl);
		}
	}

	/// <summary> 修改昵称 </summary>
	public class ChangedNickName_CTS : Message
	{
		/// <summary>
		/// Defaults to empty, so a fresh instance can be serialized without setting it.
		/// </summary>
		public string nickName = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedNickName_CTS");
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
			doSerialize(stream, nickName);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref nickName);
		}
	}

	/// <summary> 修改昵称返回 </summary>
	public class ChangedNickName_STC : Message
	{
		/// <summary>
		/// Identical layout to the request above; only the hashed id separates them.
		/// </summary>
		public string nickName = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedNickName_STC");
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
			doSerialize(stream, nickName);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref nickName);
		}
	}

	/// <summary> 更换性别 </summary>
	public class ChangedSex_CTS : Message
	{
		/// <summary>
		/// A single byte, so sex values range from 0 to 255.
		/// </summary>
		public byte sex;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedSex_CTS");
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
			doSerialize(stream, sex);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref sex);
		}
	}

	/// <summary> 更换性别返回 </summary>
	public class ChangedSex_STC : Message
	{
		public byte sex;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ChangedSex_STC");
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
			doSerialize(stream, sex);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref sex);
		}
	}

	/// <summary> 通用货币改变 </summary>
	public class CurrencyChanged_STC : Message
	{
		/// <summary>
		/// Byte keys allow at most 256 distinct entries, each mapping to a uint amount.
		/// </summary>
		public Dictionary<byte,uint> currencys = new Dictionary<byte,uint>();

        private static uint s_uniqueClassId = stringHash("Snake.GameData.CurrencyChanged_STC");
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
			// The dictionary is the entire body, written in one call.
			doSerialize(stream, currencys);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref currencys);
		}
	}

	/// <summary> 兑换碎片结果 </summary>
	public class ExchangeFrangmentResult_STC : Message
	{
		/// <summary>
		/// As in BuyItem_STC, a leading byte code comes before the request's itemId and type.
		/// </summary>
		public byte code;
		public uint itemId;
		public byte type;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ExchangeFrangmentResult_STC");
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
			doSerialize(stream, code);
			doSerialize(stream, itemId);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref code);
			doDeserialize(stream, ref itemId);
			doDeserialize(stream, ref type);
		}
	}

	/// <summary> 请求兑换碎片 </summary>
	public class ExchangeFrangment_CTS : Message
	{
		/// <summary>
		/// itemId comes before type, the reverse of the type-last position it shares with the
		/// reply.
		/// </summary>
		public uint itemId;
		public byte type;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.ExchangeFrangment_CTS");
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
			doSerialize(stream, itemId);
			doSerialize(stream, type);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref itemId);
			doDeserialize(stream, ref type);
		}
	}

	/// <summary> 游戏中随机改名 </summary>
	public class GameNameChange_CTS : Message
	{
		/// <summary>
		/// Defaults to empty so an unset name still serializes.
		/// </summary>
		public string tempNickName = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.GameNameChange_CTS");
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
			doSerialize(stream, tempNickName);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref tempNickName);
		}
	}

	/// <summary> 游戏中随机改名返回 </summary>
	public class GameNameChange_STC : Message
	{
		/// <summary>
		/// Same layout as the request; the id decides which class reads it.
		/// </summary>
		public string tempNickName = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.GameNameChange_STC");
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
			doSerialize(stream, tempNickName);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref tempNickName);
		}
	}

	/// <summary> 通知无效的游戏结束 </summary>
	public class GameOverInvalid_STC : Message
	{

        /// <summary>
        /// Has no fields and overrides neither serialize nor deserialize, so whatever the base
        /// Message does for those applies, and only the hashed id identifies the message.
        /// </summary>
        private static uint s_uniqueClassId = stringHash("Snake.GameData.GameOverInvalid_STC");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
	}

	/// <summary> 离开对战 确认 </summary>
	public class LeaveBattleConfirm_CTS : Message
	{

        /// <summary>
        /// Like GameOverInvalid_STC, carries no fields and overrides no serialization method.
        /// </summary>
        private static uint s_uniqueClassId = stringHash("Snake.GameData.LeaveBattleConfirm_CTS");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
	}

	/// <summary> 离开对战 </summary>
	public class LeaveBattle_STC : Message
	{
		/// <summary>
		/// duan and rank are bytes (0 to 255) while star is a uint, so the stream mixes widths;
		/// order is duan, rank, star.
		/// </summary>
		public byte duan;
		public byte rank;
		public uint star;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.LeaveBattle_STC");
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
			doSerialize(stream, duan);
			doSerialize(stream, rank);
			doSerialize(stream, star);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref duan);
			doDeserialize(stream, ref rank);
			doDeserialize(stream, ref star);
		}
	}

	/// <summary> 单个配图公告，item </summary>
	public class PictureNoticeItem : Message
	{
		/// <summary>
		/// The three strings default to empty so each of them has a value to write.
		/// </summary>
		public string gotoPage = string.Empty;
		public uint id;
		public string imgUrl = string.Empty;
		public string title = string.Empty;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.PictureNoticeItem");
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
			// Strings and the uint id are interleaved alphabetically: gotoPage, id, imgUrl, title.
			doSerialize(stream, gotoPage);
			doSerialize(stream, id);
			doSerialize(stream, imgUrl);
			doSerialize(stream, title);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref gotoPage);
			doDeserialize(stream, ref id);
			doDeserialize(stream, ref imgUrl);
			doDeserialize(stream, ref title);
		}
	}

	/// <summary> 公告列表 </summary>
	public class PictureNotices_SHTC : Message
	{
		/// <summary>
		/// Elements are instances of the PictureNoticeItem class declared above; the list defaults
		/// to empty.
		/// </summary>
		public List<PictureNoticeItem> items = new List<PictureNoticeItem>();

        private static uint s_uniqueClassId = stringHash("Snake.GameData.PictureNotices_SHTC");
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
			doSerialize(stream, items);
		}
		
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref items);
		}
	}

	/// <summary> 排行榜信息 </summary>
	public class RangListInfo : Message
	{
		/// <summary>
		/// Nine fields are written in alphabetical order, mixing strings with numbers of several
		/// widths.
		/// </summary>
		public uint avatarType;
		public string avatarUrl = string.Empty;
		public string nickName = string.Empty;
		public uint param;
		public ulong playerId;
		/// <summary>
		/// A ushort, so rank ids range from 0 to 65535.
		/// </summary>
		public ushort rankId;
		public byte sex;
		public uint totalValue;
		/// <summary>
		/// value and totalValue are separate uints written back to back, so swapping their lines on
		/// one side would exchange the two numbers with no read error.
		/// </summary>
		public uint value;

        private static uint s_uniqueClassId = stringHash("Snake.GameData.RangListInfo");
		public static uint uniqueClassId
		{
			get{ return s_uniqueClassId; }
		}

		public override uint messageId
		{
			get{ return s_uniqueClassId; }
		}
		
		/// <summary>
		/// Writes avatarType, avatarUrl, nickName, param, playerId, rankId, sex, totalValue and
		/// value in that order; the reader below must keep this same sequence.
		/// </summary>
		public override void serialize(System.IO.BinaryWriter stream)
		{
			doSerialize(stream, avatarType);
			doSerialize(stream, avatarUrl);
			doSerialize(stream, nickName);
			doSerialize(stream, param);
			doSerialize(stream, playerId);
			doSerialize(stream, rankId);
			doSerialize(stream, sex);
			doSerialize(stream, totalValue);
			doSerialize(stream, value);
		}
		
		/// <summary>
		/// Reads the nine fields in the write order; the two strings come right after avatarType,
		/// so any new string field must be placed at the same position on both sides.
		/// </summary>
		public override void deserialize(System.IO.BinaryReader stream)
		{
			doDeserialize(stream, ref avatarType);
			doDeserialize(stream, ref avatarUrl);
			doDeserialize(stream, ref nickName);
			doDeserialize(stream, ref param);
			doDeserialize(stream, ref playerId);
			doDeserialize(stream, ref rankId);
			doDeserialize(stream, ref sex);
			doDeserialize(stream, ref totalValue);
			doDeserialize(stream, ref value);
		}
	}
}
