/*
 * Redeem-code reply whose only payload is a single byte result, ret.
 */
using System.IO;

namespace Snake.GameData
{
    public class RedeemCodeUse_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.RedeemCodeUse_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// A single byte, so at most 256 distinct results fit. The class gives no meaning to any
        /// value.
        /// </summary>
        public byte ret;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<byte>(stream, ret);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte>(stream, ref ret);
        }
    };

}
