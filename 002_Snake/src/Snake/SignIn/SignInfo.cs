/*
 * Message describing one sign-in entry: a list of SignAward messages plus two flags, a day
 * counter, a title and a type byte. It is itself the element type of SignInfo_STC.signDatas, so it
 * nests inside that message's list.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.SignIn
{
	/// <summary>
    /// 签到信息
    /// </summary>
	public class SignInfo : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.SignIn.SignInfo" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 奖励列表
        /// </summary>
		public List<SignAward> awards = new List<SignAward>();
		/// <summary>
        /// 是否对玩家开放
        /// </summary>
		public bool isOpen;
		/// <summary>
        /// 玩家已签到天数
        /// </summary>
		public byte signDay;
		/// <summary>
        /// 是否签到
        /// </summary>
		public bool signFlag;
		/// <summary>
        /// 签到标题
        /// </summary>
		public string signTitle = string.Empty;
		/// <summary>
        /// 签到类型
        /// </summary>
		public byte signType;

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, awards );
			doSerialize( stream, isOpen );
			doSerialize( stream, signDay );
			doSerialize( stream, signFlag );
			doSerialize( stream, signTitle );
			doSerialize( stream, signType );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref awards );
			doDeserialize( stream, ref isOpen );
			doDeserialize( stream, ref signDay );
			doDeserialize( stream, ref signFlag );
			doDeserialize( stream, ref signTitle );
			doDeserialize( stream, ref signType );
		}

	}
}
