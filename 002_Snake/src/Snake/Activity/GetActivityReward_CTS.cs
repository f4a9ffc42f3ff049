/*
 * Client-to-server message asking to claim the reward of one sub-activity within an activity. The
 * two ids are written and read in the same order, and the message id is the hash of the full class
 * name.
 */
using System.IO;

namespace Snake.Activity {
    /** 领取奖励 Code error:3001 活动已过期 */
    public class GetActivityReward_CTS : SkyNet.Message {
        // 活动id 
        public uint activityId; // 4
        // 子活动id 
        public uint subActivityId; // 4

        private static uint s_uniqueClassId = stringHash("Snake.Activity.GetActivityReward_CTS");
        public static uint uniqueClassId { get { return s_uniqueClassId; } }

        public override uint messageId { get { return s_uniqueClassId; } }

        public override void serialize(BinaryWriter stream) {
            doSerialize(stream, activityId);
            doSerialize(stream, subActivityId);
        }

        public override void deserialize(BinaryReader stream) {
            doDeserialize(stream, ref activityId);
            doDeserialize(stream, ref subActivityId);
        }
    }

}
