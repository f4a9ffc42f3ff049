/******************************************************
 *  MessageID: AttachGetResult_STC
 *  
 *******************************************************/
using System.Collections.Generic;
using System.IO;

namespace Snake.Email
{
    /// <summary>
    /// Reports the outcome for one email id. result is a single byte, so only values 0 to 255 can
    /// be sent.
    /// </summary>
    public class AttachGetResult_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.AttachGetResult_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint emailId;
        public byte result;
        public override void serialize(BinaryWriter stream)
        {
            // emailId goes first and result second; deserialize mirrors this.
            this.doSerialize<uint>(stream, emailId); this.doSerialize<byte>(stream, result);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref emailId); this.doDeserialize<byte>(stream, ref result);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Holds only a uint player id, 32 bits wide. The Friend messages carry player ids as ulong.
    /// </summary>
    public class DeleteReaded_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.DeleteReaded_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref playerId);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Reply carrying a single byte result and nothing else.
    /// </summary>
    public class DeleteReaded_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.DeleteReaded_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public byte result;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<byte>(stream, result);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<byte>(stream, ref result);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Names both the email and the player. Both are uint, and on the wire they come in the order
    /// emailId, then playerId.
    /// </summary>
    public class EmailAttachGet_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.EmailAttachGet_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint emailId;
        public uint playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, emailId); this.doSerialize<uint>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref emailId); this.doDeserialize<uint>(stream, ref playerId);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// One entry in an email list summary. It is a standalone message type and is also embedded as
    /// list elements in EmailSum_STC, so changing its fields changes that message's layout as well.
    /// </summary>
    public class EmailData : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.EmailData");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint emailId;
        /// <summary>
        /// emailState and isAttach are single bytes, range 0 to 255. The code here gives no meaning
        /// to any particular value.
        /// </summary>
        public byte emailState;
        /// <summary>
        /// Plain uint; nothing here sets its unit or epoch.
        /// </summary>
        public uint emailTime;
        public string emailTitle = string.Empty;
        public byte isAttach;
        public override void serialize(BinaryWriter stream)
        {
            // Order is emailId, emailState, emailTime, emailTitle, isAttach, which mixes integer
            // widths with a string. Any change to a type or to this order must be made in
            // deserialize as well.
            this.doSerialize<uint>(stream, emailId); this.doSerialize<byte>(stream, emailState); this.doSerialize<uint>(stream, emailTime); this.doSerialize<string>(stream, emailTitle); this.doSerialize<byte>(stream, isAttach);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref emailId); this.doDeserialize<byte>(stream, ref emailState); this.doDeserialize<uint>(stream, ref emailTime); this.doDeserialize<string>(stream, ref emailTitle); this.doDeserialize<byte>(stream, ref isAttach);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// One item id and count pair, both uint. It appears as list elements in EmailReadResult_STC
    /// and in OneEmailItems.
    /// </summary>
    public class EmailItem : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.EmailItem");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint itemId;
        public uint num;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, itemId); this.doSerialize<uint>(stream, num);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref itemId); this.doDeserialize<uint>(stream, ref num);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Full content of one email: the attachment list, the strings, and the id.
    /// </summary>
    public class EmailReadResult_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.EmailReadResult_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        /// <summary>
        /// Starts empty. Each EmailItem is written with its own serialize routine.
        /// </summary>
        public List<EmailItem> attachment = new List<EmailItem>();
        public string content = string.Empty;
        public uint emailId;
        public string sign = string.Empty;
        public string title = string.Empty;
        public override void serialize(BinaryWriter stream)
        {
            // The attachment list is written first, ahead of the id. A reader has to decode the
            // entire list before it reaches emailId.
            this.doSerialize<EmailItem>(stream, attachment); this.doSerialize<string>(stream, content); this.doSerialize<uint>(stream, emailId); this.doSerialize<string>(stream, sign); this.doSerialize<string>(stream, title);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<EmailItem>(stream, ref attachment); this.doDeserialize<string>(stream, ref content); this.doDeserialize<uint>(stream, ref emailId); this.doDeserialize<string>(stream, ref sign); this.doDeserialize<string>(stream, ref title);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Same two fields as EmailAttachGet_CTS, in the same order. The two are told apart only by
    /// their messageId values.
    /// </summary>
    public class EmailRead_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.EmailRead_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint emailId;
        public uint playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, emailId); this.doSerialize<uint>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref emailId); this.doDeserialize<uint>(stream, ref playerId);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Wraps a list of EmailData entries together with a ulong user id.
    /// </summary>
    public class EmailSum_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.EmailSum_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public List<EmailData> emailData = new List<EmailData>();
        /// <summary>
        /// 64 bits wide, unlike the uint player ids in the other Email messages.
        /// </summary>
        public ulong emailUserId;
        public override void serialize(BinaryWriter stream)
        {
            // The list is written before emailUserId, so the id can only be read after every
            // EmailData entry has been decoded.
            this.doSerialize<EmailData>(stream, emailData); this.doSerialize<ulong>(stream, emailUserId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<EmailData>(stream, ref emailData); this.doDeserialize<ulong>(stream, ref emailUserId);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// A list of EmailItem wrapped as its own message type. This lets OneKeyAttachGet_STC carry a
    /// list of lists, one inner list per entry.
    /// </summary>
    public class OneEmailItems : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.OneEmailItems");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public List<EmailItem> emailItem = new List<EmailItem>();
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<EmailItem>(stream, emailItem);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<EmailItem>(stream, ref emailItem);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// Carries just a uint player id.
    /// </summary>
    public class OneKeyAttachGet_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.OneKeyAttachGet_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public uint playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<uint>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<uint>(stream, ref playerId);
        }
    }

}

namespace Snake.Email
{
    /// <summary>
    /// A result byte plus nested item lists.
    /// </summary>
    public class OneKeyAttachGet_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Email.OneKeyAttachGet_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public byte result;
        /// <summary>
        /// Each element holds its own EmailItem list, and an element may hold an empty list.
        /// </summary>
        public List<OneEmailItems> items = new List<OneEmailItems>();
        public override void serialize(BinaryWriter stream)
        {
            // items goes out before result, which is the reverse of declaration order. The wire
            // follows this call order, not the field order.
            this.doSerialize<OneEmailItems>(stream, items); this.doSerialize<byte>(stream, result);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<OneEmailItems>(stream, ref items); this.doDeserialize<byte>(stream, ref result);
        }
    }

}
