/*
 * Ranking-list request carrying a rank range, two byte selectors, a bool flag and a uint
 * timeStamp. serialize and deserialize walk the six fields in one fixed order that both ends must
 * share.
 */
using System.IO;

namespace Snake.GameData
{
    public class RankList_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.RankList_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// beginRank and endRank are ushort, so no rank past 65535 can be expressed. serialize
        /// writes them as given, with no check that beginRank is not above endRank.
        /// </summary>
        public ushort beginRank;
        public byte dataType;
        public ushort endRank;
        public bool ownLocalData;
        public byte rankType;
        public uint timeStamp;
        
        /// <summary>
        /// ushort, byte and bool fields are mixed, so a reader that skips or reorders one field
        /// misaligns everything after it.
        /// </summary>
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<ushort>(stream, beginRank);
            doSerialize<byte>(stream, dataType);
            doSerialize<ushort>(stream, endRank);
            doSerialize<bool>(stream, ownLocalData);
            doSerialize<byte>(stream, rankType);
            doSerialize<uint>(stream, timeStamp);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<ushort>(stream, ref beginRank);
            doDeserialize<byte>(stream, ref dataType);
            doDeserialize<ushort>(stream, ref endRank);
            doDeserialize<bool>(stream, ref ownLocalData);
            doDeserialize<byte>(stream, ref rankType);
            doDeserialize<uint>(stream, ref timeStamp);
        }
    };

}
