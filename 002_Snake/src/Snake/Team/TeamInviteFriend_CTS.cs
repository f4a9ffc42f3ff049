/*
 * Message carrying a list of 64-bit player ids.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.Team
{
    /// <summary>
    /// 邀请好友，只用队长操作
    /// </summary>
	public class TeamInviteFriend_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInviteFriend_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 好友列表
        /// </summary>
		public List<ulong> playerIdList = new List<ulong>();

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, playerIdList );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref playerIdList );
		}

	}
}
