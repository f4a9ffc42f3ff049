using System.Collections.Generic;

/// <summary>
/// MsdkFriendInfo类在拉取好友的3个不同接口后数据被清空了,所以改成FriendInfo的方式,
/// 只取将其中有用的字段保存下来
///</summary>
public class MsdkRelationData
{
    /// <summary>
    /// Only the openId is copied out, because the source object's data is cleared after fetching.
    /// </summary>
    public string openId = null;
};


/// <summary>
/// nTimestamp records the last share to a friend; the dictionary maps an openId to its relation
/// entries.
/// </summary>
public class FriendInfo
{
    // 上一次分享给好友的时间
    public uint nTimestamp = 0;
    //key: openId value: MsdkRelationData
    public Dictionary<string, List<MsdkRelationData>> dicOpenIdToFriendInfo = new Dictionary<string, List<MsdkRelationData>>();
};
