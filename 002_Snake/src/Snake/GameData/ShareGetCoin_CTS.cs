/*
 * Share-coin request that adds no fields and overrides neither serialize nor deserialize; its
 * message id is its only distinguishing content.
 */
namespace Snake.GameData
{
    public class ShareGetCoin_CTS : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.ShareGetCoin_CTS");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
    };

}
