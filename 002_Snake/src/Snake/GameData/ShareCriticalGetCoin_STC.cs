/*
 * Share-reward message carrying a uint coin amount followed by a byte criticalType, in that order
 * on both write and read.
 */
using System.IO;

namespace Snake.GameData
{
    public class ShareCriticalGetCoin_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ShareCriticalGetCoin_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public uint coin;
        public byte criticalType;
        
        public override void serialize(BinaryWriter stream)
        {
            // coin goes first. Putting criticalType first in only one of the two methods would
            // make the reader take that byte as the start of coin.
            doSerialize<uint>(stream, coin);
            doSerialize<byte>(stream, criticalType);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref coin);
            doDeserialize<byte>(stream, ref criticalType);
        }
    };

}
