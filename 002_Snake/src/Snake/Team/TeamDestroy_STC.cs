/*
 * Message carrying one byte, reason.
 */
using System.IO;

namespace Snake.Team
{
	public class TeamDestroy_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamDestroy_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
        /// <summary>
        /// 1队伍正在游戏中 2.您的队员无法及时到达
        /// </summary>
		public byte reason = 0;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, reason );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref reason );
		}

	}
}
