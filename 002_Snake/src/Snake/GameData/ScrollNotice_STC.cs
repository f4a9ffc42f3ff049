/*
 * Scrolling-notice message: serialize writes the content string and then two bytes, and
 * deserialize reads them back in the same order.
 */
using System.IO;

namespace Snake.GameData
{
    public class ScrollNotice_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ScrollNotice_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public string content = string.Empty;
        public byte noticeType;
        /// <summary>
        /// A byte, so the largest value it can carry is 255. For example, (byte)300 arrives as 44,
        /// because unchecked casts keep only the low eight bits.
        /// </summary>
        public byte staySecond;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<string>(stream, content);
            doSerialize<byte>(stream, noticeType);
            doSerialize<byte>(stream, staySecond);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<string>(stream, ref content);
            doDeserialize<byte>(stream, ref noticeType);
            doDeserialize<byte>(stream, ref staySecond);
        }
    };

}
