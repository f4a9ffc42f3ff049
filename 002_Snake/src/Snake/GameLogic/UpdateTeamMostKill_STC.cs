/*
 * Message pairing a 64-bit user id with a byte team id. Fields go out as mostKillUserId then
 * teamId and are read back in the same order, so changing the order in only one method would
 * misread both values.
 */
using System.IO;

namespace Snake.GameLogic
{
	public class UpdateTeamMostKill_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.GameLogic.UpdateTeamMostKill_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public ulong mostKillUserId;
		public byte teamId;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, mostKillUserId );
			doSerialize( stream, teamId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref mostKillUserId );
			doDeserialize( stream, ref teamId );
		}

	}
}
