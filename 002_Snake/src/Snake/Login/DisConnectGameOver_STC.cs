/*
 * Message with two byte fields, gameMode and rankId, each 0 to 255. Both methods handle gameMode
 * first, so the two bytes line up only while both keep that order.
 */
using System.IO;

namespace Snake.Login
{
	public class DisConnectGameOver_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.DisConnectGameOver_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public byte gameMode;
		public byte rankId;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, gameMode );
			doSerialize( stream, rankId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref gameMode );
			doDeserialize( stream, ref rankId );
		}

	}
}
