/*
 * Message gathering ten fields: five strings, a bool, three bytes (each 0 to 255) and a 64-bit
 * uuid. serialize and deserialize walk the fields in one identical order, which here matches the
 * alphabetical order of the field names.
 */
using System.IO;

namespace Snake.Login
{
	public class LoginIn_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.LoginIn_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		/// <summary>
		/// All string fields default to string.Empty, so a caller may leave any of them unset
		/// without handing null to doSerialize.
		/// </summary>
		public string channelId = string.Empty;
		public string gameId = string.Empty;
		public bool isThirdPartyAccount;
		public byte loginType;
		public string openId = string.Empty;
		public string sessionId = string.Empty;
		public byte subLoginType;
		public byte terminalType;
		public ulong uuid;
		public string versionNum = string.Empty;

		/// <summary>
		/// The doSerialize overload that runs depends on each field's declared C# type. Changing a
		/// type, say uuid from ulong to uint, changes what goes on the wire and must be mirrored in
		/// deserialize.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, channelId );
			doSerialize( stream, gameId );
			doSerialize( stream, isThirdPartyAccount );
			doSerialize( stream, loginType );
			doSerialize( stream, openId );
			doSerialize( stream, sessionId );
			doSerialize( stream, subLoginType );
			doSerialize( stream, terminalType );
			doSerialize( stream, uuid );
			doSerialize( stream, versionNum );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref channelId );
			doDeserialize( stream, ref gameId );
			doDeserialize( stream, ref isThirdPartyAccount );
			doDeserialize( stream, ref loginType );
			doDeserialize( stream, ref openId );
			doDeserialize( stream, ref sessionId );
			doDeserialize( stream, ref subLoginType );
			doDeserialize( stream, ref terminalType );
			doDeserialize( stream, ref uuid );
			doDeserialize( stream, ref versionNum );
		}

	}
}
