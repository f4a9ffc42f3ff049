/*
 * Exit notification with two ulong fields, groupId then userId, written and read in that order.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class ExitGame_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.ExitGame_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// Both fields are ulong, so exchanging their order in only one method raises no error. The
        /// receiver would simply take the group value as the user value and the user value as the
        /// group value.
        /// </summary>
        public ulong groupId;
        public ulong userId;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<ulong>(stream, groupId);
            doSerialize<ulong>(stream, userId);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<ulong>(stream, ref groupId);
            doDeserialize<ulong>(stream, ref userId);
        }
    };

}
