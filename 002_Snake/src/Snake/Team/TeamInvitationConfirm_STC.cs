/*
 * Message with two 64-bit player ids and a type byte. It shares the ulong, ulong, byte layout of
 * TeamInvitationConfirm_CTS.
 */
using System.IO;

namespace Snake.Team
{
	public class TeamInvitationConfirm_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInvitationConfirm_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 确认者
        /// </summary>
		public ulong playerId;
		/// <summary>
        /// 被确认者
        /// </summary>
		public ulong targetPlayerId;
		/// <summary>
        /// 确认类型 0同意，1拒绝
        /// </summary>
		public byte type;

		/// <summary>
		/// The second ulong here is targetPlayerId, not a team id, so code copying values from the
		/// request must map fields by name, not by position.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, playerId );
			doSerialize( stream, targetPlayerId );
			doSerialize( stream, type );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref playerId );
			doDeserialize( stream, ref targetPlayerId );
			doDeserialize( stream, ref type );
		}

	}
}
