/*
 * Ad-watch request carrying only a blockid string, written by serialize and read by deserialize.
 */
using System.IO;

namespace Snake.GameData
{
    public class WatchAd_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.WatchAd_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// Starts as string.Empty, so an unset request still writes a non-null string.
        /// WatchAdDataNet has a field of the same name and type.
        /// </summary>
        public string blockid = string.Empty;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<string>(stream, blockid);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<string>(stream, ref blockid);
        }
    };

}
