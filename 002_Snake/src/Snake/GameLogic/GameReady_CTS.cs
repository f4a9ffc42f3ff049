/*
 * Ready message carrying a ulong groupId and a string tempNickName, written and read in that
 * order.
 */
using System.IO;

namespace Snake.GameLogic
{
    public class GameReady_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.GameReady_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
    
        public ulong groupId;
        /// <summary>
        /// Same name and type as the tempNickName field in GameOverInfo. It starts as string.Empty,
        /// so an unset name is still a non-null string.
        /// </summary>
        public string tempNickName = string.Empty;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<ulong>(stream, groupId);
            doSerialize<string>(stream, tempNickName);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<ulong>(stream, ref groupId);
            doDeserialize<string>(stream, ref tempNickName);
        }
    };

}
