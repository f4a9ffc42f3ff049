/*
 * Ad-watch data message whose payload is a list of WatchAdDataNet records, handed to the base list
 * serializer with that element type.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameData
{
    public class WatchAdData_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.WatchAdData_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// Starts as an empty list, so a reply built without adding records still has a list to
        /// serialize.
        /// </summary>
        public List<WatchAdDataNet> datas = new List<WatchAdDataNet>();
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<WatchAdDataNet>(stream, datas);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<WatchAdDataNet>(stream, ref datas);
        }
    };

}
