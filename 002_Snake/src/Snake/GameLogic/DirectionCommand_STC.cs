/*
 * Direction message carrying a position, a byte direction and a ulong userId, in that order on
 * both write and read.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class DirectionCommand_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.DirectionCommand_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// A Snake.BasicTypes.Vector2, so its layout on the wire depends on how doSerialize handles
        /// that type. It is created up front so serialize always has an instance to write.
        /// </summary>
        public Snake.BasicTypes.Vector2 commandPos = new Snake.BasicTypes.Vector2();
        public byte direction;
        public ulong userId;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<Snake.BasicTypes.Vector2>(stream, commandPos);
            doSerialize<byte>(stream, direction);
            doSerialize<ulong>(stream, userId);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            // commandPos is read first, so any change in how many bytes that type takes shifts
            // where direction and userId are read from.
            doDeserialize<Snake.BasicTypes.Vector2>(stream, ref commandPos);
            doDeserialize<byte>(stream, ref direction);
            doDeserialize<ulong>(stream, ref userId);
        }
    };

}
