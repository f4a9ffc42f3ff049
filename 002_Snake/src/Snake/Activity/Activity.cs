/******************************************************
 *  MessageID: SubActivity
 *  
 *******************************************************/
using System.Collections.Generic;
using System.IO;

namespace Snake.Activity
{
    /// <summary>
    /// Record for one sub-activity, written field by field through the base class helpers. Every
    /// list and string field starts empty rather than null, so a freshly built instance can be
    /// serialized without filling anything in.
    /// </summary>
    public class SubActivity : SkyNet.Message
    {
         /// <summary>
         /// Computed once, when the class is first touched, from the namespace-qualified name
         /// literal. Both uniqueClassId and messageId return it, so the id is available with or
         /// without an instance. Editing the literal changes the id; renaming the class alone does
         /// not.
         /// </summary>
         private static uint s_uniqueClassId = stringHash("Snake.Activity.SubActivity");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        /// <summary>
        /// Each ActivityAward element is written by its own serialize routine, so ActivityAward's
        /// field order is part of this message's byte layout too.
        /// </summary>
        public List<ActivityAward> awards = new List<ActivityAward>();
        public string button = string.Empty;
        public string desc = string.Empty;
        public uint order;
        public List<uint> paramList = new List<uint>();
        public string skip = string.Empty;
        public uint subActivityId;
        public string subActivityName = string.Empty;
        public uint subActivityType;
        public override void serialize(BinaryWriter stream)
        {
            // This sequence is the wire layout. deserialize must read the same types in the same
            // order, and adding, dropping or reordering a field on one side only shifts every
            // later field onto the wrong bytes.
            this.doSerialize<ActivityAward>(stream, awards); this.doSerialize<string>(stream, button); this.doSerialize<string>(stream, desc); this.doSerialize<uint>(stream, order); this.doSerialize<uint>(stream, paramList); this.doSerialize<string>(stream, skip); this.doSerialize<uint>(stream, subActivityId); this.doSerialize<string>(stream, subActivityName); this.doSerialize<uint>(stream, subActivityType);
        }
        public override void deserialize(BinaryReader stream)
        {
            // Each field is passed by ref so the helper can assign it directly, including the list
            // fields.
            this.doDeserialize<ActivityAward>(stream, ref awards); this.doDeserialize<string>(stream, ref button); this.doDeserialize<string>(stream, ref desc); this.doDeserialize<uint>(stream, ref order); this.doDeserialize<uint>(stream, ref paramList); this.doDeserialize<string>(stream, ref skip); this.doDeserialize<uint>(stream, ref subActivityId); this.doDeserialize<string>(stream, ref subActivityName); this.doDeserialize<uint>(stream, ref subActivityType);
        }
    } // end of class SubActivity

}

namespace Snake.Activity
{
    /// <summary>
    /// Payload is three uint writes in the order activityId, state, tab; there are no nested
    /// messages or strings.
    /// </summary>
    public class UpdateActivity_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Activity.UpdateActivity_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint activityId;
        public uint state;
        public uint tab;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, activityId); this.doSerialize<uint>(stream, state); this.doSerialize<uint>(stream, tab);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref activityId); this.doDeserialize<uint>(stream, ref state); this.doDeserialize<uint>(stream, ref tab);
        }
    }

}

namespace Snake.Activity
{
    /// <summary>
    /// paramList sits between the two ids on the wire. A reader therefore cannot take activityId
    /// and subActivityId as adjacent values; it has to consume the list first.
    /// </summary>
    public class UpdateSubActivity_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Activity.UpdateSubActivity_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint activityId;
        public List<uint> paramList = new List<uint>();
        public uint subActivityId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, activityId); this.doSerialize<uint>(stream, paramList); this.doSerialize<uint>(stream, subActivityId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref activityId); this.doDeserialize<uint>(stream, ref paramList); this.doDeserialize<uint>(stream, ref subActivityId);
        }
    }

}
