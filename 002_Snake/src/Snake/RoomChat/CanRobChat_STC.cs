/*
 * Message carrying one ushort, costCoinNum, limited to 0 to 65535. A larger cost cannot be stored
 * without widening the field, which also changes the bytes written.
 */
using System.IO;

namespace Snake.RoomChat
{
	public class CanRobChat_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.RoomChat.CanRobChat_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public ushort costCoinNum;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, costCoinNum );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref costCoinNum );
		}

	}
}
