/*
 * Item-use request that sends a uint id followed by a byte type and reads them back in that order.
 */
using System.IO;

namespace Snake.GameData
{
    public class UseItem_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.UseItem_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// UseItem_STC has the same id and type fields but puts a code byte in front of them, so
        /// the two layouts are not interchangeable.
        /// </summary>
        public uint id;
        public byte type;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<uint>(stream, id);
            doSerialize<byte>(stream, type);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref id);
            doDeserialize<byte>(stream, ref type);
        }
    };

}
