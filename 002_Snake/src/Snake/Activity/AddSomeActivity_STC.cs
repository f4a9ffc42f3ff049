/*
 * Network message carrying a list of activities, serialized as a single list field. Its message id
 * is the hash of its full class name.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.Activity {
    /** 添加多个活动，内部处理的是将数据发送到客户端。客户端根据数据更改状态 */
    public class AddSomeActivity_STC : SkyNet.Message {
        public List<ActivityData> activities = new List<ActivityData>(); // ?

        private static uint s_uniqueClassId = stringHash("Snake.Activity.AddSomeActivity_STC");
        public static uint uniqueClassId { get { return s_uniqueClassId; } }

        public override uint messageId { get { return s_uniqueClassId; } }

        public override void serialize(BinaryWriter stream) {
            doSerialize(stream, activities);
        }

        public override void deserialize(BinaryReader stream) {
            doDeserialize(stream, ref activities);
        }
    }

}
