/*
 * Message with a single ulong playerId, serialized and deserialized alone. The static
 * uniqueClassId and the instance messageId both return the hash computed when the type is
 * initialized.
 */
using System.IO;

namespace Snake.Team
{
	public class TeamExpelMember_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamExpelMember_STC" );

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
