/*
 * Field-less message with no serialize override; only its hashed id, taken from the fixed
 * type-name literal, is defined here.
 */
namespace Snake.Team
{
    // <summary>
    // 请求解散队伍
    // </summary>
	public class TeamDestroy_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamDestroy_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
	}
}
