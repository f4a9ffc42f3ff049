/*
 * Has the same single-bool layout as AccountIsBind_STC, but it hashes a different literal. The two
 * are told apart by their ids, not by their payloads.
 */
using System.IO;

namespace Snake.Login
{
	public class BindAccount_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.BindAccount_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public bool isBind;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, isBind );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref isBind );
		}

	}
}
