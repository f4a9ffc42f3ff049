/*
 * Direction command carrying a byte direction and a ulong groupId, read back in the same order.
 * DirectionCommand_STC adds a position and carries userId instead of groupId.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class DirectionCommand_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.DirectionCommand_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// A byte, so only 256 direction values are representable. The class gives the values no
        /// meaning.
        /// </summary>
        public byte direction;
        public ulong groupId;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<byte>(stream, direction);
            doSerialize<ulong>(stream, groupId);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte>(stream, ref direction);
            doDeserialize<ulong>(stream, ref groupId);
        }
    };

}
