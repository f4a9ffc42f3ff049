/*
 * Treasure-level change message carrying a ushort level followed by a uint experience value.
 * UserData_STC ends with a pair of the same names, types and order.
 */
using System.IO;

namespace Snake.GameData
{
    public class TreasureChangeLevel_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.TreasureChangeLevel_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// A ushort, so levels above 65535 cannot be sent. treasureLevelExp has the wider uint
        /// range.
        /// </summary>
        public ushort treasureLevel;
        public uint treasureLevelExp;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<ushort>(stream, treasureLevel);
            doSerialize<uint>(stream, treasureLevelExp);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<ushort>(stream, ref treasureLevel);
            doDeserialize<uint>(stream, ref treasureLevelExp);
        }
    };

}
