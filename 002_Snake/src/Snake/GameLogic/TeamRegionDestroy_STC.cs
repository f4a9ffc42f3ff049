/*
 * Message that carries one byte, teamId. Its id is the hash of the fixed type-name string literal,
 * and serialize and deserialize each handle that single field.
 */
using System.IO;

namespace Snake.GameLogic
{
	public class TeamRegionDestroy_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.GameLogic.TeamRegionDestroy_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public byte teamId;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, teamId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref teamId );
		}

	}
}
