/*
 * Survey request whose only content is one byte, type, sent and read as is.
 */
using System.IO;

namespace Snake.GameData
{
    public class Survey_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.Survey_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// Written and read as a single byte, so callers must fit their value into 0 to 255 before
        /// sending.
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
