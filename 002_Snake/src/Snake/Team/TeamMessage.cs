/*
 * Defines two team messages on SkyNet.Message: a member record and a nickname change notice. Each
 * type takes its id from a hash of a fixed name string. Each writes its fields with doSerialize in
 * a fixed order that deserialize must read back in exactly the same order.
 */
using System.IO;
using SkyNet;

namespace Snake.Team
{
	public class TeamMemberInfo : SkyNet.Message
	{
		public uint avatarType = 0;
		public string avatarUrl = string.Empty;
		public uint joinTime = 0;
		public string nickName = string.Empty;
		public ulong playerId = 0;
		public uint rankNumber = 0;
		public uint rankSection = 0;
		public uint rankStar = 0;
		/// <summary>
		/// sex is passed as a single byte here.
		/// </summary>
		public byte sex = 0;
		public string tempNickName = string.Empty;

		/// <summary>
		/// Computed once when the class initializes. The id depends only on this literal, so
		/// renaming the C# class keeps the id, while editing the string changes the hash input.
		/// </summary>
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.Team.TeamMemberInfo");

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
		/// Wire order follows these calls, here alphabetical by field name; adding, removing or
		/// reordering a field needs the same change in deserialize.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize(stream, this.avatarType);
			doSerialize(stream, this.avatarUrl);
			doSerialize(stream, this.joinTime);
			doSerialize(stream, this.nickName);
			doSerialize(stream, this.playerId);
			doSerialize(stream, this.rankNumber);
			doSerialize(stream, this.rankSection);
			doSerialize(stream, this.rankStar);
			doSerialize(stream, this.sex);
			doSerialize(stream, this.tempNickName);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.avatarType);
			doDeserialize(stream, ref this.avatarUrl);
			doDeserialize(stream, ref this.joinTime);
			doDeserialize(stream, ref this.nickName);
			doDeserialize(stream, ref this.playerId);
			doDeserialize(stream, ref this.rankNumber);
			doDeserialize(stream, ref this.rankSection);
			doDeserialize(stream, ref this.rankStar);
			doDeserialize(stream, ref this.sex);
			doDeserialize(stream, ref this.tempNickName);
		}
	}

	public class TeamMemberNameChange_STC : SkyNet.Message
	{
		public string tempNickName = string.Empty;
		public ulong playerId = 0;

		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.Team.TeamMemberNameChange_STC");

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
			// playerId goes first even though tempNickName is declared first, because the wire
			// order is the call order rather than the declaration order.
			doSerialize(stream, this.playerId);
			doSerialize(stream, this.tempNickName);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize(stream, ref this.playerId);
			doDeserialize(stream, ref this.tempNickName);
		}
	}

}
