/*
 * Message carrying one 64-bit playerId. Its layout matches TeamExpelMember_STC, but each type
 * hashes its own literal and so has a separate id.
 */
using System.IO;

namespace Snake.Team
{
	public class TeamExpelMember_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamExpelMember_CTS" );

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
