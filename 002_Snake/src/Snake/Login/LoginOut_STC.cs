/*
 * Field-less message whose id is the hash of its own type-name literal, computed once in a static
 * field.
 */
namespace Snake.Login
{
	public class LoginOut_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Login.LoginOut_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
	}
}
