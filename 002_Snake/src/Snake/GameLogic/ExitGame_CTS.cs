/*
 * Exit request carrying one ulong groupId. The matching ExitGame_STC sends groupId followed by
 * userId.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class ExitGame_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.ExitGame_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// ulong, the same width used for groupId in DirectionCommand_CTS and GameReady_CTS.
        /// </summary>
        public ulong groupId;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<ulong>(stream, groupId);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<ulong>(stream, ref groupId);
        }
    };

}
