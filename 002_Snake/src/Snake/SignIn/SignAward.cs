/*
 * Message made of three uint fields, count, goodsId and typeId, each 0 to 4294967295. It is also
 * the element type of SignInfo.awards.
 */
using System.IO;

namespace Snake.SignIn
{
	/// <summary>
	/// 签到奖励
	/// </summary>
	public class SignAward : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.SignIn.SignAward" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 物品数量
        /// </summary>
		public uint count;
		/// <summary>
        /// 物品唯一ID
        /// </summary>
		public uint goodsId;
		/// <summary>
        /// 物品类型
        /// </summary>
		public uint typeId;

		/// <summary>
		/// The order is count, goodsId, typeId. All three share one type, so a different order in
		/// deserialize would swap values with no type mismatch to reveal it.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, count );
			doSerialize( stream, goodsId );
			doSerialize( stream, typeId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref count );
			doDeserialize( stream, ref goodsId );
			doDeserialize( stream, ref typeId );
		}

	}
}
