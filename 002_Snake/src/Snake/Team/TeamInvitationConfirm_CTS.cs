/*
 * Message with two 64-bit ids and a one-byte confirmation type.
 */
using System.IO;

namespace Snake.Team
{
    /// <summary>
    /// 确认队伍邀请,玩家同意或拒绝加入队伍摘要
    /// </summary>
	public class TeamInvitationConfirm_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInvitationConfirm_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
        /// <summary>
        /// 玩家ID
        /// </summary>
		public ulong playerId;
        /// <summary>
        /// 队伍ID
        /// </summary>
		public ulong teamId;
        /// <summary>
        /// 确认类型,0同意，1拒绝
        /// </summary>
		public byte type;

		/// <summary>
		/// Written as playerId, teamId, type and read in the same order. Both ids are ulong, so
		/// swapping playerId and teamId in only one method would exchange them silently, with no
		/// type mismatch.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, playerId );
			doSerialize( stream, teamId );
			doSerialize( stream, type );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref playerId );
			doDeserialize( stream, ref teamId );
			doDeserialize( stream, ref type );
		}

	}
}
