/*
 * Message describing a team invitation: a player's id, nickname, avatar url and avatar type, three
 * rank values, a team id and a leftTime value.
 */
using System.IO;

namespace Snake.Team
{
    /// <summary>
    /// 当邀请玩家时，被邀请的玩家会收到这个消息
    /// </summary>
	public class TeamInvitation_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInvitation_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
        /// <summary>
        /// ID
        /// </summary>
		public ulong playerId;
		/// <summary>
		/// nickName and avatarUrl start as string.Empty, so an unset one is serialized as empty
		/// rather than null.
		/// </summary>
		public string nickName = string.Empty;
		public string avatarUrl = string.Empty;
		public uint avatarType;
		public uint rankNumber;
		public uint rankSection;
		public uint rankStar;
		public ulong teamId;
        /// <summary>
        /// 队伍邀请标签消失时间
        /// </summary>
		public uint leftTime;

		/// <summary>
		/// The wire order is alphabetical by field name, from avatarType first to teamId last, not
		/// the declaration order above. A new field must be slotted into both methods at the same
		/// point.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, avatarType );
			doSerialize( stream, avatarUrl );
			doSerialize( stream, leftTime );
			doSerialize( stream, nickName );
			doSerialize( stream, playerId );
			doSerialize( stream, rankNumber );
			doSerialize( stream, rankSection );
			doSerialize( stream, rankStar );
			doSerialize( stream, teamId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref avatarType );
			doDeserialize( stream, ref avatarUrl );
			doDeserialize( stream, ref leftTime );
			doDeserialize( stream, ref nickName );
			doDeserialize( stream, ref playerId );
			doDeserialize( stream, ref rankNumber );
			doDeserialize( stream, ref rankSection );
			doDeserialize( stream, ref rankStar );
			doDeserialize( stream, ref teamId );
		}

	}
}
