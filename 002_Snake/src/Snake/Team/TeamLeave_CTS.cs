/*
 * Message with no payload fields; only its statically computed hashed id is defined.
 */
namespace Snake.Team
{
	public class TeamLeave_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamLeave_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
	}
}
