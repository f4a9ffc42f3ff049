/*
 * Message with no fields and no serialize override; only its hashed id is defined here.
 */
namespace Snake.Login
{
	public class LoginOut_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.LoginOut_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
	}
}
