/*
 * Ranking-change message: serialize writes eleven byte fields and then the uint star, and
 * deserialize reads them back in exactly that order. Its messageId is computed by stringHash from
 * the literal full type name, not from a number assigned by hand.
 */
using System.IO;

namespace Snake.GameData
{
    public class RankDataChange_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
		/// Runs once, when the type is first used. Editing the string literal changes the id;
		/// renaming the class alone does not.
		/// </summary>
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.RankDataChange_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public byte contiKill;
        public byte contiKillScore;
        public byte contiWinScore;
        public byte duan;
        public byte firstKillScore;
        public byte multiKill;
        public byte multiKillScore;
        public byte rank;
        public byte rankId;
        public byte revengeScore;
        public byte score;
        public uint star;
        
        /// <summary>
        /// The field order here is the wire contract: every byte value is written in declaration
        /// order, and star comes last.
        /// </summary>
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<byte>(stream, contiKill);
            doSerialize<byte>(stream, contiKillScore);
            doSerialize<byte>(stream, contiWinScore);
            doSerialize<byte>(stream, duan);
            doSerialize<byte>(stream, firstKillScore);
            doSerialize<byte>(stream, multiKill);
            doSerialize<byte>(stream, multiKillScore);
            doSerialize<byte>(stream, rank);
            doSerialize<byte>(stream, rankId);
            doSerialize<byte>(stream, revengeScore);
            doSerialize<byte>(stream, score);
            doSerialize<uint>(stream, star);
        }
        
        /// <summary>
        /// This must mirror serialize step for step. For example, swapping only the rank and rankId
        /// reads would raise no error but would silently exchange their values.
        /// </summary>
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<byte>(stream, ref contiKill);
            doDeserialize<byte>(stream, ref contiKillScore);
            doDeserialize<byte>(stream, ref contiWinScore);
            doDeserialize<byte>(stream, ref duan);
            doDeserialize<byte>(stream, ref firstKillScore);
            doDeserialize<byte>(stream, ref multiKill);
            doDeserialize<byte>(stream, ref multiKillScore);
            doDeserialize<byte>(stream, ref rank);
            doDeserialize<byte>(stream, ref rankId);
            doDeserialize<byte>(stream, ref revengeScore);
            doDeserialize<byte>(stream, ref score);
            doDeserialize<uint>(stream, ref star);
        }
    };

}
