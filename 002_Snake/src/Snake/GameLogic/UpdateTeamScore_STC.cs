/*
 * Message with an unsigned 32-bit score (0 to 4294967295) and a byte team id, written and read
 * score first. The id is the hash of the type-name string literal, so editing that literal changes
 * the id.
 */
using System.IO;

namespace Snake.GameLogic
{
	public class UpdateTeamScore_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.GameLogic.UpdateTeamScore_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public uint score;
		public byte teamId;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, score );
			doSerialize( stream, teamId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref score );
			doDeserialize( stream, ref teamId );
		}

	}
}
