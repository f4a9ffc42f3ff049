/*
 * Message with a bool and a byte, isOpen then signType, the same pair that SignInfo carries among
 * its fields.
 */
using System.IO;

namespace Snake.SignIn
{
	/// <summary>
    /// 签到开关
    /// </summary>
	public class UpdateIsOpen_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.SignIn.UpdateIsOpen_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 是否开放
        /// </summary>
		public bool isOpen;
		/// <summary>
        /// 签到类型
        /// </summary>
		public byte signType;

		/// <summary>
		/// isOpen goes out before signType, and deserialize reads them in that order. Keep both
		/// methods in step when adding fields.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, isOpen );
			doSerialize( stream, signType );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref isOpen );
			doDeserialize( stream, ref signType );
		}

	}
}
