/*
 * Message carrying one string, tempNickName.
 */
using System.IO;

namespace Snake.Team
{
	/// <summary>
	/// 修改队长昵称,只队长调用
	/// </summary>
	public class TeamInfo_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInfo_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 临时昵称，如果为空，使用最初昵称
        /// </summary>
		public string tempNickName = string.Empty;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, tempNickName );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref tempNickName );
		}

	}
}
