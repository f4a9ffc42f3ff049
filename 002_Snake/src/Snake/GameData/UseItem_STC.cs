/*
 * Item-use reply carrying a byte code plus id and type fields of the same names and types as
 * UseItem_CTS, all written and read in one order.
 */
using System.IO;

namespace Snake.GameData
{
    public class UseItem_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.UseItem_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public byte code;
        public uint id;
        public byte type;
        
        public override void serialize(BinaryWriter stream)
        {
            // code is written first, so the reply is laid out code, id, type while the request is
            // id, type. Reading one with the other's layout misreads every field.
            doSerialize<byte>(stream, code);
            doSerialize<uint>(stream, id);
            doSerialize<byte>(stream, type);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte>(stream, ref code);
            doDeserialize<uint>(stream, ref id);
            doDeserialize<byte>(stream, ref type);
        }
    };

}
