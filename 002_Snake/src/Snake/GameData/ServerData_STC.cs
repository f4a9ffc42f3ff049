/*
 * Server-data message whose whole payload is one uint timestamp, written by serialize and read by
 * deserialize.
 */
using System.IO;

namespace Snake.GameData
{
    public class ServerData_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ServerData_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// As a uint it holds 0 to 4294967295. This class fixes no unit or epoch for it.
        /// </summary>
        public uint timestamp;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<uint>(stream, timestamp);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref timestamp);
        }
    };

}
