/*
 * Player-profile message with eighteen fields: ten scalars, two strings and six dictionaries.
 * serialize writes them in declaration order and deserialize reads them in that same order.
 * Strings and dictionaries start empty, so a fresh instance serializes without null values. Fields
 * are sorted by name, not grouped by kind, so dictionaries and scalars interleave on the wire.
 * Adding a field means inserting it at the same position in both methods. The last two fields
 * match TreasureChangeLevel_STC's pair in type and order.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameData
{
    public class UserData_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.UserData_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public ushort age;
        public uint avatarType;
        public string avatarUrl = string.Empty;
        /// <summary>
        /// bodyIds, haloIds, headIds and patternIds share the uint-to-byte shape. currencys
        /// reverses it to byte-to-uint, and fragments is uint-to-uint. Each serializer call's type
        /// arguments must match its own field.
        /// </summary>
        public Dictionary<uint, byte> bodyIds = new Dictionary<uint, byte>();
        public Dictionary<byte, uint> currencys = new Dictionary<byte, uint>();
        public Dictionary<uint, uint> fragments = new Dictionary<uint, uint>();
        public Dictionary<uint, byte> haloIds = new Dictionary<uint, byte>();
        public Dictionary<uint, byte> headIds = new Dictionary<uint, byte>();
        public uint historyMaxRankSection;
        public string nickName = string.Empty;
        public Dictionary<uint, byte> patternIds = new Dictionary<uint, byte>();
        public uint rankNumber;
        public uint rankScore;
        public uint rankSection;
        public uint rankStar;
        public byte sex;
        public ushort treasureLevel;
        public uint treasureLevelExp;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<ushort>(stream, age);
            doSerialize<uint>(stream, avatarType);
            doSerialize<string>(stream, avatarUrl);
            doSerialize<uint, byte>(stream, bodyIds);
            // currencys is the only dictionary keyed by byte, so its call uses <byte, uint>.
            // Copying the neighbouring lines' <uint, byte> arguments here would not match the
            // field.
            doSerialize<byte, uint>(stream, currencys);
            doSerialize<uint, uint>(stream, fragments);
            doSerialize<uint, byte>(stream, haloIds);
            doSerialize<uint, byte>(stream, headIds);
            doSerialize<uint>(stream, historyMaxRankSection);
            doSerialize<string>(stream, nickName);
            doSerialize<uint, byte>(stream, patternIds);
            doSerialize<uint>(stream, rankNumber);
            doSerialize<uint>(stream, rankScore);
            doSerialize<uint>(stream, rankSection);
            doSerialize<uint>(stream, rankStar);
            doSerialize<byte>(stream, sex);
            doSerialize<ushort>(stream, treasureLevel);
            doSerialize<uint>(stream, treasureLevelExp);
        }
        
        /// <summary>
        /// This mirrors serialize line for line. For example, a field inserted after nickName in
        /// serialize only would be read here as patternIds, and every later field would shift.
        /// </summary>
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<ushort>(stream, ref age);
            doDeserialize<uint>(stream, ref avatarType);
            doDeserialize<string>(stream, ref avatarUrl);
            doDeserialize<uint, byte>(stream, ref bodyIds);
            doDeserialize<byte, uint>(stream, ref currencys);
            doDeserialize<uint, uint>(stream, ref fragments);
            doDeserialize<uint, byte>(stream, ref haloIds);
            doDeserialize<uint, byte>(stream, ref headIds);
            doDeserialize<uint>(stream, ref historyMaxRankSection);
            doDeserialize<string>(stream, ref nickName);
            doDeserialize<uint, byte>(stream, ref patternIds);
            doDeserialize<uint>(stream, ref rankNumber);
            doDeserialize<uint>(stream, ref rankScore);
            doDeserialize<uint>(stream, ref rankSection);
            doDeserialize<uint>(stream, ref rankStar);
            doDeserialize<byte>(stream, ref sex);
            doDeserialize<ushort>(stream, ref treasureLevel);
            doDeserialize<uint>(stream, ref treasureLevelExp);
        }
    };

}
