/*
 * Invisibility message holding a bool flag and a ulong userId, with the bool first on both write
 * and read.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class Invisible_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.Invisible_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
    
        /// <summary>
        /// The bool comes before userId, so a receiver must consume it first. Moving it in only one
        /// method misaligns userId.
        /// </summary>
        public bool invisible;
        public ulong userId;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<bool>(stream, invisible);
            doSerialize<ulong>(stream, userId);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<bool>(stream, ref invisible);
            doDeserialize<ulong>(stream, ref userId);
        }
    };

}
