/*
 * Per-block ad-watch record: a string blockid, then uint count, timesamp and watchlimit, written
 * and read in that order. WatchAdData_STC sends a list of these records.
 */
using System.IO;

namespace Snake.GameData
{
    public class WatchAdDataNet : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.WatchAdDataNet");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// The record's only string, with the same name as WatchAd_CTS's single field. It starts
        /// empty, so serialize never receives null from a new instance.
        /// </summary>
        public string blockid = string.Empty;
        public uint count;
        public uint timesamp;
        public uint watchlimit;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<string>(stream, blockid);
            doSerialize<uint>(stream, count);
            doSerialize<uint>(stream, timesamp);
            doSerialize<uint>(stream, watchlimit);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            // The string is read first, so the three uints that follow are only found at the right
            // place once the whole string has been consumed.
            doDeserialize<string>(stream, ref blockid);
            doDeserialize<uint>(stream, ref count);
            doDeserialize<uint>(stream, ref timesamp);
            doDeserialize<uint>(stream, ref watchlimit);
        }
    };

}
