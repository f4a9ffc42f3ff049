/*
 * Message carrying a single 64-bit groupId. Its id is computed once from the type-name literal and
 * is shared by the static uniqueClassId and every instance's messageId.
 */
using System.IO;

namespace Snake.RoomChat
{
	public class RobChat_CTS : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.RoomChat.RobChat_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public ulong groupId;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, groupId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref groupId );
		}

	}
}
