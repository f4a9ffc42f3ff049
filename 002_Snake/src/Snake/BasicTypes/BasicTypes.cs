/******************************************************
 *  MessageID: ErrorCode_STC
 *  
 *******************************************************/
using System.IO;

namespace Snake.BasicTypes
{
    /// <summary>
    /// Carries one ushort, so any code from 0 to 65535 fits, and a new instance carries 0.
    /// </summary>
    public class ErrorCode_STC : SkyNet.Message
    {
         /// <summary>
         /// The five messages in this file share one pattern: a static id taken from the name
         /// literal, returned by both uniqueClassId and messageId, plus serialize and deserialize
         /// that touch the fields in the same order.
         /// </summary>
         private static uint s_uniqueClassId = stringHash("Snake.BasicTypes.ErrorCode_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ushort code;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<ushort>(stream, code);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ushort>(stream, ref code);
        }
    }

}

namespace Snake.BasicTypes
{
    /// <summary>
    /// Integer 2D point in which each axis is a ushort. Only whole values from 0 to 65535 fit, so
    /// negative or fractional positions cannot be stored here; Vector2f holds those.
    /// </summary>
    public class Vector2 : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.BasicTypes.Vector2");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ushort x;
        public ushort y;
        public override void serialize(BinaryWriter stream)
        {
            // x is written before y and read back the same way. Swapping the order on only one
            // side does not fail; it silently transposes the axes.
            this.doSerialize<ushort>(stream, x); this.doSerialize<ushort>(stream, y);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ushort>(stream, ref x); this.doDeserialize<ushort>(stream, ref y);
        }
    }

}

namespace Snake.BasicTypes
{
    /// <summary>
    /// Float counterpart of Vector2, with single-precision x and y that may be negative or
    /// fractional.
    /// </summary>
    public class Vector2f : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.BasicTypes.Vector2f");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public float x;
        public float y;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<float>(stream, x); this.doSerialize<float>(stream, y);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<float>(stream, ref x); this.doDeserialize<float>(stream, ref y);
        }
    }

}

namespace Snake.BasicTypes
{
    /// <summary>
    /// Three-axis version of Vector2, with the same ushort range of 0 to 65535 on x, y and z.
    /// </summary>
    public class Vector3 : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.BasicTypes.Vector3");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ushort x;
        public ushort y;
        public ushort z;
        public override void serialize(BinaryWriter stream)
        {
            // The order is x, y, z on both sides; it must stay identical in deserialize.
            this.doSerialize<ushort>(stream, x); this.doSerialize<ushort>(stream, y); this.doSerialize<ushort>(stream, z);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ushort>(stream, ref x); this.doDeserialize<ushort>(stream, ref y); this.doDeserialize<ushort>(stream, ref z);
        }
    }

}

namespace Snake.BasicTypes
{
    /// <summary>
    /// Float counterpart of Vector3, with single-precision x, y and z.
    /// </summary>
    public class Vector3f : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.BasicTypes.Vector3f");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public float x;
        public float y;
        public float z;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<float>(stream, x); this.doSerialize<float>(stream, y); this.doSerialize<float>(stream, z);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<float>(stream, ref x); this.doDeserialize<float>(stream, ref y); this.doDeserialize<float>(stream, ref z);
        }
    }

}
