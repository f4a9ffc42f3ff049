/*
 * Message carrying one byte, signType, with values from 0 to 255.
 */
using System.IO;

namespace Snake.SignIn
{
	/// <summary>
    /// 请求数据
    /// </summary>
	public class RequsestSign_CTS : SkyNet.Message
	{
		/// <summary>
		/// The hashed literal keeps the type's spelling exactly, so its id matches only a peer that
		/// hashes the identical string.
		/// </summary>
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.SignIn.RequsestSign_CTS" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 请求某项签到数据
        /// </summary>
		public byte signType;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, signType );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref signType );
		}

	}
}
