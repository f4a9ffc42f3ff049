/*
 * Field-less message defined only by its id, the hash of its type-name literal.
 */
namespace Snake.Team
{
	public class TeamInviteFriend_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInviteFriend_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
	}
}
