/*
 * Share-success report whose whole payload is one byte, type.
 */
using System.IO;

namespace Snake.GameData
{
    public class ShareSuccess_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ShareSuccess_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// One byte, so only values 0 to 255 fit. The class gives no meaning to any value and does
        /// no range check.
        /// </summary>
        public byte type;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<byte>(stream, type);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte>(stream, ref type);
        }
    };

}
