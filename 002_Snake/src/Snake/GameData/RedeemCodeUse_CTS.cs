/*
 * Redeem-code request whose only payload is one string, written by serialize and read back by
 * deserialize.
 */
using System.IO;

namespace Snake.GameData
{
    public class RedeemCodeUse_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.RedeemCodeUse_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        /// <summary>
        /// Starts as string.Empty, so a message sent without setting code still has a non-null
        /// string to write.
        /// </summary>
        public string code = string.Empty;
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<string>(stream, code);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            doDeserialize<string>(stream, ref code);
        }
    };

}
