/*
 * Network message describing one activity: id, name, two notes, sort order, state, sub-activities
 * and menu tab. Its message id is a hash of its full class name, and it writes and reads its
 * fields in one fixed order.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.Activity {
    /** 活动数据 */
    public class ActivityData : SkyNet.Message {
        // 活动id 
        public uint activityId; // 4
        // 活动名称 
        public string activityName = string.Empty; // ?
        // 活动备注1 
        public string note1 = string.Empty; // ?
        // 活动备注2 
        public string note2 = string.Empty; // ?
        // 排序-1优先， 负数按负数从小到大排序，正数以及0无排序， 0为default 
        public uint order; // 4
        // 活动的状态 0-未开启 1-已开启 2-已结束(所有event状态都为已结束的情况下才会状态会改变，就算对应的event已过期，没有状态 改为finish，服务器收到result做删除操作 ) 
        public uint state; // 4
        // 用来做标签介绍 
        public List<SubActivity> subActivities = new List<SubActivity>(); // ?
        // 菜单标签页 
        public uint tab; // 4

        private static uint s_uniqueClassId = stringHash("Snake.Activity.ActivityData");
        public static uint uniqueClassId { get { return s_uniqueClassId; } }

        public override uint messageId { get { return s_uniqueClassId; } }

        public override void serialize(BinaryWriter stream) {
            doSerialize(stream, activityId);
            doSerialize(stream, activityName);
            doSerialize(stream, note1);
            doSerialize(stream, note2);
            doSerialize(stream, order);
            doSerialize(stream, state);
            // The nested list sits in its fixed slot in the sequence, between state and tab.
            doSerialize(stream, subActivities);
            doSerialize(stream, tab);
        }

        /// <summary>
        /// Must mirror serialize field for field; changing the order in one method but not the
        /// other breaks decoding of every later field.
        /// </summary>
        public override void deserialize(BinaryReader stream) {
            doDeserialize(stream, ref activityId);
            doDeserialize(stream, ref activityName);
            doDeserialize(stream, ref note1);
            doDeserialize(stream, ref note2);
            doDeserialize(stream, ref order);
            doDeserialize(stream, ref state);
            doDeserialize(stream, ref subActivities);
            doDeserialize(stream, ref tab);
        }
    }

}
