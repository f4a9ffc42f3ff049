/*
 * Message whose only payload is a list of SignInfo entries, each of which in turn holds a list of
 * SignAward items.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.SignIn
{
	public class SignInfo_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.SignIn.SignInfo_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 签到信息
        /// </summary>
		public List<SignInfo> signDatas = new List<SignInfo>();

		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, signDatas );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref signDatas );
		}

	}
}
