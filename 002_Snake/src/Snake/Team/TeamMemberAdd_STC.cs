/*
 * Message wrapping one TeamMemberInfo object, the same element type used in
 * TeamInfo_STC.memberList.
 */
using System.IO;

namespace Snake.Team
{
	/// <summary>
	/// 增加一名队员信息,新加入队员自动收到这个消息
	/// </summary>
	public class TeamMemberAdd_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamMemberAdd_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 新队员信息
        /// </summary>
		public TeamMemberInfo info = new TeamMemberInfo();

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, info );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref info );
		}

	}
}
