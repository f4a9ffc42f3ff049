/*
 * Message whose only payload is a byte-to-uint dictionary, shareDay, handed whole to the base
 * class's two-type-argument serializer.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameData
{
    public class ShareData_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ShareData_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public Dictionary<byte, uint> shareDay = new Dictionary<byte, uint>();
        
        public override void serialize(BinaryWriter stream)
        {
            // The type arguments must stay <byte, uint> in both methods, matching the field's
            // declared key and value types.
            doSerialize<byte, uint>(stream, shareDay);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte, uint>(stream, ref shareDay);
        }
    };

}
