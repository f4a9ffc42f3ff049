/*
 * Message with a ulong, robUseName, and a string, robUseNickName.
 */
using System.IO;

namespace Snake.RoomChat
{
	public class RobChat_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.RoomChat.RobChat_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		/// <summary>
		/// robUseName is declared as a ulong, while robUseNickName is the string field. The string
		/// starts as string.Empty and is written second.
		/// </summary>
		public ulong robUseName;
		public string robUseNickName = string.Empty;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, robUseName );
			doSerialize( stream, robUseNickName );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref robUseName );
			doDeserialize( stream, ref robUseNickName );
		}

	}
}
