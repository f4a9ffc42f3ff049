/*
 * Message holding two bytes, a team id and a member count, so each ranges from 0 to 255. serialize
 * writes teamId then teamMemberCount, and deserialize must read them back in that same order.
 */
using System.IO;

namespace Snake.GameLogic
{
	public class UpdateTeamMemberCount_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.GameLogic.UpdateTeamMemberCount_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public byte teamId;
		public byte teamMemberCount;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, teamId );
			doSerialize( stream, teamMemberCount );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref teamId );
			doDeserialize( stream, ref teamMemberCount );
		}

	}
}
