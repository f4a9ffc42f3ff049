/*
 * Item record made of three uints, count, id_ and type_, written and read in that order.
 * emailItemShow_STC sends a list of these as its elements.
 */
using System.IO;

namespace Snake.GameData
{
    public class SingleItem : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.SingleItem");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public uint count;
        public uint id_;
        public uint type_;
        
        public override void serialize(BinaryWriter stream)
        {
            // count is written first, so each element's layout is count, id_, type_, with the id
            // in the middle, not first.
            doSerialize<uint>(stream, count);
            doSerialize<uint>(stream, id_);
            doSerialize<uint>(stream, type_);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref count);
            doDeserialize<uint>(stream, ref id_);
            doDeserialize<uint>(stream, ref type_);
        }
    };

}
