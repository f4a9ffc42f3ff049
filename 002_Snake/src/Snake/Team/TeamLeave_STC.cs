/*
 * Message with one ulong playerId, read and written alone. It carries a payload while
 * TeamLeave_CTS has none, and each hashes its own type-name literal.
 */
using System.IO;

namespace Snake.Team
{
	public class TeamLeave_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamLeave_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public ulong playerId;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, playerId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref playerId );
		}

	}
}
