/*
 * Survey-data message whose payload is a single byte-to-uint dictionary, timesamp, passed whole to
 * the base dictionary serializer.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.GameData
{
    public class SurveyData_STC : SkyNet.Message
    {
		public override uint messageId { get { return s_uniqueClassId; } }
		private static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameData.SurveyData_STC");
		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		
        public Dictionary<byte, uint> timesamp = new Dictionary<byte, uint>();
        
        public override void serialize(BinaryWriter stream)
        {
            doSerialize<byte, uint>(stream, timesamp);
        }
        
        public override void deserialize(BinaryReader stream)
        {
            // Passed by ref, so the call may replace the timesamp dictionary. Do not rely on a
            // reference to the old one across a deserialize.
            doDeserialize<byte, uint>(stream, ref timesamp);
        }
    };

}
