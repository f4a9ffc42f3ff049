/*
 * End-of-match result messages: GameOverInfo is one record of thirteen fields, and GameOver_STC
 * carries a list of those records. GameOver_STC hands its list to the base list serializer with
 * GameOverInfo as the element type, and GameOverInfo's own methods fix the field order.
 * GameOverInfo starts its two strings empty and GameOver_STC starts with an empty list, so new
 * instances serialize without nulls.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameLogic
{
    public class GameOverInfo : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.GameOverInfo");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
    
        public uint avatarType;
        public string avatarUrl = string.Empty;
        public uint godlyNum;
        public uint gridNum;
        public uint killNumber;
        public uint motikillNum;
        public uint occurkillNum;
        public uint pentaKillNum;
        /// <summary>
        /// playerId and userId are both ulong but sit far apart: playerId comes after the count
        /// fields and userId comes last. The class does not relate the two.
        /// </summary>
        public ulong playerId;
        public uint score;
        public byte sex;
        public string tempNickName = string.Empty;
        public ulong userId;
        
        /// <summary>
        /// Thirteen values are written in declaration order. The two strings sit second and
        /// twelfth, between fixed-width fields.
        /// </summary>
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<uint>(stream, avatarType);
            doSerialize<string>(stream, avatarUrl);
            doSerialize<uint>(stream, godlyNum);
            doSerialize<uint>(stream, gridNum);
            doSerialize<uint>(stream, killNumber);
            doSerialize<uint>(stream, motikillNum);
            doSerialize<uint>(stream, occurkillNum);
            doSerialize<uint>(stream, pentaKillNum);
            doSerialize<ulong>(stream, playerId);
            doSerialize<uint>(stream, score);
            doSerialize<byte>(stream, sex);
            doSerialize<string>(stream, tempNickName);
            doSerialize<ulong>(stream, userId);
        }
        
        /// <summary>
        /// This must read in the same order as serialize. For example, dropping the godlyNum read
        /// would make gridNum receive godlyNum's value and shift every later field.
        /// </summary>
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<uint>(stream, ref avatarType);
            doDeserialize<string>(stream, ref avatarUrl);
            doDeserialize<uint>(stream, ref godlyNum);
            doDeserialize<uint>(stream, ref gridNum);
            doDeserialize<uint>(stream, ref killNumber);
            doDeserialize<uint>(stream, ref motikillNum);
            doDeserialize<uint>(stream, ref occurkillNum);
            doDeserialize<uint>(stream, ref pentaKillNum);
            doDeserialize<ulong>(stream, ref playerId);
            doDeserialize<uint>(stream, ref score);
            doDeserialize<byte>(stream, ref sex);
            doDeserialize<string>(stream, ref tempNickName);
            doDeserialize<ulong>(stream, ref userId);
        }
    };

    public class GameOver_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.GameOver_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
    
        /// <summary>
        /// Starts empty, so a GameOver_STC with no records still serializes an empty list.
        /// </summary>
        public List<GameOverInfo> infos = new List<GameOverInfo>();
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<GameOverInfo>(stream, infos);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<GameOverInfo>(stream, ref infos);
        }
    };

}
