/*
 * Message carrying one unsigned 32-bit count, waitPlayerCount, so it holds 0 to 4294967295 and
 * cannot go negative. serialize and deserialize each handle just that field.
 */
using System.IO;

namespace Snake.Login
{
	public class UpdateWaitPlayerCount_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.UpdateWaitPlayerCount_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public uint waitPlayerCount;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, waitPlayerCount );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref waitPlayerCount );
		}

	}
}
