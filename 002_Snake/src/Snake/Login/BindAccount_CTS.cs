/*
 * Message carrying four strings, a bool and a byte. Every string field starts as string.Empty, so
 * an unset field goes to doSerialize as an empty string rather than null.
 */
using System.IO;

namespace Snake.Login
{
	public class BindAccount_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.BindAccount_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public string gameId = string.Empty;
		public bool inheritData;
		public string openId = string.Empty;
		public string sessionId = string.Empty;
		public byte terminalType;
		public string versionNum = string.Empty;

		/// <summary>
		/// Fields are written in alphabetical order of their names, which here matches the
		/// declaration order. deserialize reads the same sequence, so a new field must be added at
		/// the same position in both methods.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, gameId );
			doSerialize( stream, inheritData );
			doSerialize( stream, openId );
			doSerialize( stream, sessionId );
			doSerialize( stream, terminalType );
			doSerialize( stream, versionNum );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref gameId );
			doDeserialize( stream, ref inheritData );
			doDeserialize( stream, ref openId );
			doDeserialize( stream, ref sessionId );
			doDeserialize( stream, ref terminalType );
			doDeserialize( stream, ref versionNum );
		}

	}
}
