/*
 * Item-display message carrying a list of SingleItem records followed by a byte type, written and
 * read in that order.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameData
{
    public class emailItemShow_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.emailItemShow_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public List<SingleItem> items = new List<SingleItem>();
        public byte type;
        
        public override void serialize(BinaryWriter stream)
        {
            // The list goes before type, so the reader must consume every SingleItem element
            // before it reaches the type byte.
            doSerialize<SingleItem>(stream, items);
            doSerialize<byte>(stream, type);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<SingleItem>(stream, ref items);
            doDeserialize<byte>(stream, ref type);
        }
    };

}
