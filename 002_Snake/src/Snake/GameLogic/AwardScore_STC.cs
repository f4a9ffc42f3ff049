/*
 * Score-award message in the GameLogic namespace holding a uint score and a byte type, written and
 * read in that order.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class AwardScore_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
		/// The literal names Snake.GameLogic, not Snake.GameData. The id comes from this exact
		/// text, so it must follow the namespace the class actually sits in.
		/// </summary>
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.AwardScore_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public uint score;
        public byte type;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<uint>(stream, score);
            doSerialize<byte>(stream, type);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref score);
            doDeserialize<byte>(stream, ref type);
        }
    };

}
