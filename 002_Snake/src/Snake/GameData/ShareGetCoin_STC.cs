/*
 * Share-coin reply holding two uint values, todayCoin then totalCoin, written and read in that
 * order.
 */
using System.IO;

namespace Snake.GameData
{
    public class ShareGetCoin_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ShareGetCoin_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// Both fields are uint, so swapping their order in only one method would not fail. It
        /// would silently exchange the two amounts.
        /// </summary>
        public uint todayCoin;
        public uint totalCoin;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<uint>(stream, todayCoin);
            doSerialize<uint>(stream, totalCoin);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref todayCoin);
            doDeserialize<uint>(stream, ref totalCoin);
        }
    };

}
