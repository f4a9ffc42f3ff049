/*
 * Network message for one activity reward: count, goods id and reward type as unsigned ints. Its
 * message id is a hash of the full class name, and serialize and deserialize handle the fields in
 * the same order, which the byte layout depends on.
 */
using System.IO;

namespace Snake.Activity {
    /** 活动奖励 */
    public class ActivityAward : SkyNet.Message {
        // 奖励数量 
        public uint count; // 4
        // 奖励id/ 
        public uint goodsId; // 4
        // 奖励类型 
        public uint typeId; // 4

        private static uint s_uniqueClassId = stringHash("Snake.Activity.ActivityAward");
        public static uint uniqueClassId { get { return s_uniqueClassId; } }

        public override uint messageId { get { return s_uniqueClassId; } }

        public override void serialize(BinaryWriter stream) {
            doSerialize(stream, count);
            doSerialize(stream, goodsId);
            doSerialize(stream, typeId);
        }

        public override void deserialize(BinaryReader stream) {
            doDeserialize(stream, ref count);
            doDeserialize(stream, ref goodsId);
            doDeserialize(stream, ref typeId);
        }
    }

}
