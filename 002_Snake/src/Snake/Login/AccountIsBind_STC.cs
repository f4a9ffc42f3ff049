/*
 * Message with a single bool, isBind. Its id comes from hashing the type-name literal, and the
 * static uniqueClassId and the instance messageId return the same stored value.
 */
using System.IO;

namespace Snake.Login
{
	public class AccountIsBind_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.AccountIsBind_STC" );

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
