/*
 * Message with a float, a string, a uint and a byte. roomId starts as string.Empty so it is never
 * null when sent fresh.
 */
using System.IO;

namespace Snake.RoomChat
{
	public class LoginChatRoomData_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.RoomChat.LoginChatRoomData_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }

		public float preTalkTime;
		public string roomId = string.Empty;
		public uint roomTalkTime;
		public byte voiceRoleMode;

		/// <summary>
		/// Written in alphabetical order (preTalkTime, roomId, roomTalkTime, voiceRoleMode) and
		/// read back the same way. The two time fields have different types, float and uint, so
		/// their positions are not interchangeable.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, preTalkTime );
			doSerialize( stream, roomId );
			doSerialize( stream, roomTalkTime );
			doSerialize( stream, voiceRoleMode );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref preTalkTime );
			doDeserialize( stream, ref roomId );
			doDeserialize( stream, ref roomTalkTime );
			doDeserialize( stream, ref voiceRoleMode );
		}

	}
}
