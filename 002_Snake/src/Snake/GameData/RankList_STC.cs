/*
 * Ranking-list reply: a dataType byte, one entry of its own, a list of entries, a rankType byte
 * and a timeStamp, written and read in that order. myRank and rankLists start as fresh instances,
 * so a newly built reply can be serialized without null checks.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameData
{
    public class RankList_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.RankList_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public byte dataType;
        /// <summary>
        /// Written before rankLists, so this single entry always comes ahead of the list on the
        /// wire.
        /// </summary>
        public RangListInfo myRank = new RangListInfo();
        public List<RangListInfo> rankLists = new List<RangListInfo>();
        public byte rankType;
        public uint timeStamp;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<byte>(stream, dataType);
            doSerialize<RangListInfo>(stream, myRank);
            doSerialize<RangListInfo>(stream, rankLists);
            doSerialize<byte>(stream, rankType);
            doSerialize<uint>(stream, timeStamp);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte>(stream, ref dataType);
            doDeserialize<RangListInfo>(stream, ref myRank);
            // Passed by ref, so the call may assign a new list to rankLists. A reference to the
            // old list taken earlier should not be trusted to hold the received entries.
            doDeserialize<RangListInfo>(stream, ref rankLists);
            doDeserialize<byte>(stream, ref rankType);
            doDeserialize<uint>(stream, ref timeStamp);
        }
    };

}
