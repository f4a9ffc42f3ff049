/*
 * Message with two bool flags and a 64-bit player id.
 */
using System.IO;

namespace Snake.Login
{
	public class LoginInSuccess_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.LoginInSuccess_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public bool isReconnectGame;
		public bool isSet;
		public ulong playerId;

		public override void serialize( BinaryWriter stream )
		{
			// Both bools are written before playerId, and the receiver reads isReconnectGame,
			// isSet, then playerId. Inserting a field in one method but not the other shifts every
			// later value.
			doSerialize( stream, isReconnectGame );
			doSerialize( stream, isSet );
			doSerialize( stream, playerId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref isReconnectGame );
			doDeserialize( stream, ref isSet );
			doDeserialize( stream, ref playerId );
		}

	}
}
