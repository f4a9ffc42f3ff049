/*
 * Message with three fields that also appear in SignInfo (signDay, signFlag and signType), without
 * the awards list or the title.
 */
using System.IO;

namespace Snake.SignIn
{
	public class UpdateSignInfo_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.SignIn.UpdateSignInfo_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 签到天数
        /// </summary>
		public byte signDay;
		/// <summary>
        /// 签到标识
        /// </summary>
		public bool signFlag;
		/// <summary>
        /// 签到类型
        /// </summary>
		public byte signType;

		/// <summary>
		/// signDay is a byte, so it counts up to 255. The written order is signDay, signFlag,
		/// signType, and deserialize mirrors it exactly.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, signDay );
			doSerialize( stream, signFlag );
			doSerialize( stream, signType );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref signDay );
			doDeserialize( stream, ref signFlag );
			doDeserialize( stream, ref signType );
		}

	}
}
