/******************************************************
 *  MessageID: AskFriendListData_STC
 *  
 *******************************************************/
using System.Collections.Generic;
using System.IO;

namespace Snake.Friend
{
    /// <summary>
    /// List of FriendBaseData entries. Each entry's bytes follow FriendBaseData's serialize order.
    /// </summary>
    public class AskFriendListData_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.AskFriendListData_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        /// <summary>
        /// Starts empty, so an empty reply serializes without any setup.
        /// </summary>
        public List<FriendBaseData> friendDatas = new List<FriendBaseData>();
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<FriendBaseData>(stream, friendDatas);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<FriendBaseData>(stream, ref friendDatas);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Declares no fields and does not override serialize or deserialize, so it inherits whatever
    /// the base class does for those. Its messageId is the only thing that sets it apart.
    /// </summary>
    public class CheckOpponentListData_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.CheckOpponentListData_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
    } // end of class CheckOpponentListData_CTS

}

namespace Snake.Friend
{
    /// <summary>
    /// Same single-list layout as AskFriendListData_STC. Only the messageId differs.
    /// </summary>
    public class CheckOpponentListData_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.CheckOpponentListData_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public List<FriendBaseData> friendDatas = new List<FriendBaseData>();
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<FriendBaseData>(stream, friendDatas);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<FriendBaseData>(stream, ref friendDatas);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Identifies the player by a 64-bit ulong id, the width used by every message in this file
    /// that carries playerId.
    /// </summary>
    public class CheckPlayerHistoryStandings_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.CheckPlayerHistoryStandings_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ulong playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<ulong>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ulong>(stream, ref playerId);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Returns the standings list together with the player id it belongs to.
    /// </summary>
    public class CheckPlayerHistoryStandings_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.CheckPlayerHistoryStandings_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public List<PlayerHistoryStandingsData> playerHistoryStandings = new List<PlayerHistoryStandingsData>();
        public ulong playerId;
        public override void serialize(BinaryWriter stream)
        {
            // The list comes before playerId on the wire, so a reader learns which player the list
            // is for only after decoding all of its entries.
            this.doSerialize<PlayerHistoryStandingsData>(stream, playerHistoryStandings); this.doSerialize<ulong>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<PlayerHistoryStandingsData>(stream, ref playerHistoryStandings); this.doDeserialize<ulong>(stream, ref playerId);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Request keyed by a ulong player id.
    /// </summary>
    public class CheckPlayerInfo_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.CheckPlayerInfo_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ulong playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<ulong>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ulong>(stream, ref playerId);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Carries a single nested PlayerInfoData. Its bytes are produced entirely by PlayerInfoData's
    /// serialize routine.
    /// </summary>
    public class CheckPlayerInfo_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.CheckPlayerInfo_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        /// <summary>
        /// Pre-built so that serialize has an object to write even when the caller never sets it.
        /// </summary>
        public PlayerInfoData playerInfo = new PlayerInfoData();
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<PlayerInfoData>(stream, playerInfo);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<PlayerInfoData>(stream, ref playerInfo);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Carries only the ulong id of the player concerned.
    /// </summary>
    public class DeleteFriend_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.DeleteFriend_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ulong playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<ulong>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ulong>(stream, ref playerId);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Request keyed by a ulong player id; its reply is FindPlayerId_STC.
    /// </summary>
    public class FindPlayerId_CTS : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.FindPlayerId_CTS");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ulong playerId;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<ulong>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ulong>(stream, ref playerId);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Reply pairing an existence flag with the player id that was looked up.
    /// </summary>
    public class FindPlayerId_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.FindPlayerId_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public bool exist;
        public ulong playerId;
        public override void serialize(BinaryWriter stream)
        {
            // exist goes first as a bool, then playerId. Reversing one side would read part of the
            // id as the flag.
            this.doSerialize<bool>(stream, exist); this.doSerialize<ulong>(stream, playerId);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<bool>(stream, ref exist); this.doDeserialize<ulong>(stream, ref playerId);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Full record for one player in the friend lists. It is sent directly as list elements, and it
    /// is embedded whole in FriendListDataChange_STC.
    /// </summary>
    public class FriendBaseData : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.FriendBaseData");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        /// <summary>
        /// avatarType, beatNum, careNum, fansNum, historyStandingsTime and type are uint, and the
        /// fields declared as byte only range from 0 to 255. Widening a byte field changes the
        /// number of bytes every later field is read from.
        /// </summary>
        public uint avatarType;
        public string avatarUrl = string.Empty;
        public uint beatNum;
        public uint careNum;
        public uint fansNum;
        public byte friendType;
        public byte grade;
        public byte gradeLevel;
        public byte gradeStart;
        public byte historyStandings;
        public uint historyStandingsTime;
        public byte msdkFriendType;
        /// <summary>
        /// Both strings start empty rather than null, so a default record serializes cleanly.
        /// </summary>
        public string name = string.Empty;
        public string openId = string.Empty;
        public ulong playerId;
        public byte sex;
        public byte subscriptionFlags;
        public uint type;
        public override void serialize(BinaryWriter stream)
        {
            // The eighteen fields are written in alphabetical name order. This sequence is the
            // wire contract that deserialize below repeats exactly.
            this.doSerialize<uint>(stream, avatarType); this.doSerialize<string>(stream, avatarUrl); this.doSerialize<uint>(stream, beatNum); this.doSerialize<uint>(stream, careNum); this.doSerialize<uint>(stream, fansNum); this.doSerialize<byte>(stream, friendType); this.doSerialize<byte>(stream, grade); this.doSerialize<byte>(stream, gradeLevel); this.doSerialize<byte>(stream, gradeStart); this.doSerialize<byte>(stream, historyStandings); this.doSerialize<uint>(stream, historyStandingsTime); this.doSerialize<byte>(stream, msdkFriendType); this.doSerialize<string>(stream, name); this.doSerialize<string>(stream, openId); this.doSerialize<ulong>(stream, playerId); this.doSerialize<byte>(stream, sex); this.doSerialize<byte>(stream, subscriptionFlags); this.doSerialize<uint>(stream, type);
        }
        public override void deserialize(BinaryReader stream)
        {
            // Must stay in lockstep with serialize. Inserting a field in one method but not the
            // other misaligns every field after it, including playerId near the end.
            this.doDeserialize<uint>(stream, ref avatarType); this.doDeserialize<string>(stream, ref avatarUrl); this.doDeserialize<uint>(stream, ref beatNum); this.doDeserialize<uint>(stream, ref careNum); this.doDeserialize<uint>(stream, ref fansNum); this.doDeserialize<byte>(stream, ref friendType); this.doDeserialize<byte>(stream, ref grade); this.doDeserialize<byte>(stream, ref gradeLevel); this.doDeserialize<byte>(stream, ref gradeStart); this.doDeserialize<byte>(stream, ref historyStandings); this.doDeserialize<uint>(stream, ref historyStandingsTime); this.doDeserialize<byte>(stream, ref msdkFriendType); this.doDeserialize<string>(stream, ref name); this.doDeserialize<string>(stream, ref openId); this.doDeserialize<ulong>(stream, ref playerId); this.doDeserialize<byte>(stream, ref sex); this.doDeserialize<byte>(stream, ref subscriptionFlags); this.doDeserialize<uint>(stream, ref type);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Pairs a ulong player id with a uint type value, in that order.
    /// </summary>
    public class FriendFlagChanged_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.FriendFlagChanged_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public ulong playerId;
        public uint type;
        public override void serialize(BinaryWriter stream)
        {
            this.doSerialize<ulong>(stream, playerId); this.doSerialize<uint>(stream, type);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<ulong>(stream, ref playerId); this.doDeserialize<uint>(stream, ref type);
        }
    }

}

namespace Snake.Friend
{
    /// <summary>
    /// Reports one change to a friend entry: a byte change code followed by the entire
    /// FriendBaseData record.
    /// </summary>
    public class FriendListDataChange_STC : SkyNet.Message
    {
         private static uint s_uniqueClassId = stringHash("Snake.Friend.FriendListDataChange_STC");
         public static uint uniqueClassId {  get { return s_uniqueClassId; }   }
         public override uint messageId { get{ return s_uniqueClassId; }  }
        public byte changeType;
        /// <summary>
        /// Pre-built so a fresh message always has a record to write.
        /// </summary>
        public FriendBaseData friendData = new FriendBaseData();
        public override void serialize(BinaryWriter stream)
        {
            // changeType is written before the nested record, and the nested record's layout is
            // whatever FriendBaseData's serialize produces.
            this.doSerialize<byte>(stream, changeType); this.doSerialize<FriendBaseData>(stream, friendData);
        }
        public override void deserialize(BinaryReader stream)
        {
            this.doDeserialize<byte>(stream, ref changeType); this.doDeserialize<FriendBaseData>(stream, ref friendData);
        }
    }

}
