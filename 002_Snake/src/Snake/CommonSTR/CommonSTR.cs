/******************************************************
 *  MessageID: CommonSTR
 *  
 *******************************************************/
using System.Collections.Generic;
using System.IO;

namespace Snake.CommonSTR
{
    /// <summary>
    /// One key/value pair of strings. Both start empty rather than null.
    /// </summary>
    public class CommonSTR : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.CommonSTR.CommonSTR");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public string key = string.Empty;
        public string value = string.Empty;
        public override void serialize(BinaryWriter stream)
        {
            // key precedes value on the wire, and deserialize reads them in that same order.
            this.doSerialize<string>(stream, key); this.doSerialize<string>(stream, value);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<string>(stream, ref key); this.doDeserialize<string>(stream, ref value);
        }
    }

}

namespace Snake.CommonSTR
{
    /// <summary>
    /// Sends a batch of CommonSTR pairs. Each element is encoded by CommonSTR's own routine.
    /// </summary>
    public class CommonSTR_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.CommonSTR.CommonSTR_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        /// <summary>
        /// Nothing here enforces unique keys, so duplicate keys travel as separate entries in list
        /// order.
        /// </summary>
        public List<CommonSTR> STRS = new List<CommonSTR>();
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<CommonSTR>(stream, STRS);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<CommonSTR>(stream, ref STRS);
        }
    }

}
