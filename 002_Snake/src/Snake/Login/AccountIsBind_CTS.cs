/*
 * Message carrying one string, openId.
 */
using System.IO;

namespace Snake.Login
{
	public class AccountIsBind_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.AccountIsBind_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		/// <summary>
		/// Starts as string.Empty rather than null, so a message sent without setting it passes an
		/// empty string to doSerialize.
		/// </summary>
		public string openId = string.Empty;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, openId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref openId );
		}

	}
}
