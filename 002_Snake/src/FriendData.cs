/*
 * Keeps the client's friend records and the platform relation cache for the current login. Server
 * messages replace, add, update or remove records in a master list. Each change is copied into one
 * list per friend type, which the paging methods read, and one record can sit in several of those
 * lists. Platform relation data is kept per openId, saved to Friend.txt, and compared against the
 * records to build a sync request. Init must run first because it creates the five type lists and
 * loads the saved cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Msdk;
using LitJson;
using Snake.Friend;

public class FriendData : GameDataBase
{

    /// <summary>
    /// Master list that every lookup searches. The per-type lists hold references to these same
    /// objects, so field edits made here show up in them without a rebuild.
    /// </summary>
    private List<ClientFriendBaseData> mFriendDatas = new List<ClientFriendBaseData>();
    /// <summary>
    /// One list per friend type, keyed by the five values that Init adds. Indexing a key that Init
    /// did not add would throw.
    /// </summary>
    private Dictionary<eFriendType, List<FriendBaseData>> mDicFriendDatas = new Dictionary<eFriendType, List<FriendBaseData>>();
    /// <summary>
    /// Page size for each friend type, indexed by the type's integer value and read by the paging
    /// methods below.
    /// </summary>
    public uint[] mFriendPreNum = new uint[] { 5, 5, 5, 5, 5 };

    //msdk好友信息
    private FriendInfo mRelationInfo = new FriendInfo();
    public bool mIsOnlyShowCare = false;
    public bool mIsFansTip = false;

    public override void Init()
    {
        // The path must be set before Read, which loads the file and hands its table to
        // ReadLocalData.
        mSavePath = Application.persistentDataPath + "/Friend.txt";
        for (int i = 0; i < 5; i++)
        {
            List<FriendBaseData> vListFriend = new List<FriendBaseData>();
            mDicFriendDatas.Add((eFriendType)i, vListFriend);
        }
        Read();
    }

    public override void RegisterEvents()
    {

    }

    public override void RemoveEvents()
    {

    }

    public override void Clear()
    {
        // Empties the lists in place rather than replacing them, so the dictionary keeps all five
        // keys.
        foreach (eFriendType type in mDicFriendDatas.Keys)
        {
            mDicFriendDatas[type].Clear();
        }
        mFriendDatas.Clear();
    }

    public void Reset()
    {
        // Clears every new-fan flag, then fires a single tip refresh event for the whole batch.
        for (int i = 0; i < mFriendDatas.Count; i++)
        {
            mFriendDatas[i].isNewFans = false;
        }
        EventManager.Instance.TriggerEvent(EventType.RefreshFriendTip, null);
    }

    /// <summary>
    /// Comparison for List.Sort: type descending, then grade descending, then gradeLevel ascending,
    /// then gradeStart descending. For example, two records with equal type and grade but
    /// gradeLevel 1 and 3 put the level 1 record first.
    /// </summary>
    int _sort(FriendBaseData src, FriendBaseData dest)
    {
        if (src.type != dest.type)
        {
            return dest.type.CompareTo(src.type);
        }
        if (src.grade != dest.grade)
        {
            return dest.grade.CompareTo(src.grade);
        }
        if (src.gradeLevel != dest.gradeLevel)
        {
            return src.gradeLevel.CompareTo(dest.gradeLevel);
        }
        return dest.gradeStart.CompareTo(src.gradeStart);
    }
    /// <summary>
    /// Puts records flagged as new fans before the rest, because true compares greater than false
    /// and the arguments are swapped. List.Sort is unstable, so the order inside each group is not
    /// kept.
    /// </summary>
    int _sortFans(FriendBaseData src, FriendBaseData dest)
    {
        ClientFriendBaseData srcbase = src as ClientFriendBaseData;
        ClientFriendBaseData destbase = dest as ClientFriendBaseData; ;
        return destbase.isNewFans.CompareTo(srcbase.isNewFans);
    }
    /// <summary>
    /// An eachOtherCare record goes into the care, fans and eachOtherCare lists; any other type
    /// goes only into its own list. A record with a non-zero msdkFriendType is also added to the
    /// msdkFriend list. Nothing checks for an existing entry, so callers either remove the player
    /// first or rebuild from empty lists.
    /// </summary>
    void AddFriendToMap(FriendBaseData data)
    {
        eFriendType vEFriend = (eFriendType)data.friendType;

        if (vEFriend == eFriendType.eachOtherCare)
        {
            //相互感兴趣属于关注，粉丝列表添加到mDicFriendDatas
            mDicFriendDatas[eFriendType.care].Add(data);
            mDicFriendDatas[eFriendType.fans].Add(data);
            mDicFriendDatas[eFriendType.eachOtherCare].Add(data);
        }
        else
        {
            mDicFriendDatas[vEFriend].Add(data);
        }

        if (data.msdkFriendType != 0)
        {
            mDicFriendDatas[eFriendType.msdkFriend].Add(data);
        }
    }
    void DeleteFriendToMap(ulong playerId)
    {
        // Removes at most one entry for the player from each of the type lists with integer values
        // 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            List<FriendBaseData> vListFriend = mDicFriendDatas[(eFriendType)i];
            int vIndex = vListFriend.FindIndex(d => d.playerId == playerId);
            if (vIndex != -1)
            {
                vListFriend.RemoveAt(vIndex);
            }
        }
    }
    /// <summary>
    /// 重新计算map
    /// </summary>
    void ChangeFrientTypeToMap(ulong playerId)
    {
        // The record must already carry its new friendType. The player is taken out of the type
        // lists and added back by that type, which leaves it at the end of each list until
        // SortFriendToMap runs.
        FriendBaseData vFriendBaseData = GetFriendBaseData(playerId);
        DeleteFriendToMap(playerId);
        AddFriendToMap(vFriendBaseData);
    }
    /// <summary>
    /// Sorts each of the five type lists in place: the fans list by the new-fan flag, the others
    /// with _sort. Entries added afterwards do not keep this order.
    /// </summary>
    public void SortFriendToMap()
    {
        for (int i = 0; i < 5; i++)
        {
            List<FriendBaseData> list = mDicFriendDatas[(eFriendType)i];
            if (i == (int)eFriendType.fans)
                list.Sort(_sortFans);
            else
                list.Sort(_sort);
        }
    }
    void CreateFriendList()
    {
        // Rebuilds every type list from the master list in its current order. The lists are not
        // sorted here.
        foreach (eFriendType key in mDicFriendDatas.Keys)
        {
            mDicFriendDatas[key].Clear();
        }
        for (int i = 0; i < mFriendDatas.Count; i++)
        {
            AddFriendToMap(mFriendDatas[i]);
        }
    }

    public void CreateRivalData(List<FriendBaseData> list)
    {
        // Stores the caller's list itself, not a copy, so a later Clear or CreateFriendList
        // empties that same list object.
        mDicFriendDatas[eFriendType.rival] = list;
    }

    public List<FriendBaseData> GetFriendListByState(eFriendType state)
    {
        // Returns the live list, not a copy, so changes made by the caller affect the stored data.
        return mDicFriendDatas[state];
    }

    /// <summary>
    /// 服务器主动推送好友列表变化
    /// </summary>
    /// <param name="message"></param>
    public void MSDKFriendListChanged(MSDKFriendListChanged_STC message)
    {
        // Keys are matched against playerId. A value of 0 removes the record, 2 or 1 sets
        // msdkFriendType to that value, and any other value or an unknown player is ignored. The
        // type lists are rebuilt once, after the loop.
        ulong key;
        foreach (var pair in message.openIds)
        {
            key = pair.Key;
            ClientFriendBaseData vFriendBaseData = mFriendDatas.Find(f => f.playerId == key);
            if (vFriendBaseData != null)
            {
                if (message.openIds[key] == 0) //删除                    
                    mFriendDatas.Remove(vFriendBaseData);
                else if (message.openIds[key] == 2)  //qq
                    vFriendBaseData.msdkFriendType = 2;
                else if (message.openIds[key] == 1) //wx
                    vFriendBaseData.msdkFriendType = 1;
            }
        }
        CreateFriendList();
    }
    public void AcceptMsdkRelationInfo(RelationRet ret)
    {
        // The relation cache is keyed by the openID of the current login mode, so each account
        // keeps its own entry.
        LoginData vLoginData = GlobalData.playerData.GetLoginData(GlobalData.playerData.mLonginMode);
        string openID = vLoginData.openID;

        // CmdGetRelationInfo checks this stamp to decide whether the cache can be reused within
        // the same day.
        mRelationInfo.nTimestamp = GlobalData.Timestamp;
        List<MsdkRelationData> dicOpenIdToFriendInfo = null;
        if (!mRelationInfo.dicOpenIdToFriendInfo.TryGetValue(openID, out dicOpenIdToFriendInfo))
        {
            dicOpenIdToFriendInfo = new List<MsdkRelationData>();
            mRelationInfo.dicOpenIdToFriendInfo.Add(openID, dicOpenIdToFriendInfo);
        }
        // An existing entry is emptied and refilled, so the cache holds only the latest reply. The
        // player's own openId is skipped.
        dicOpenIdToFriendInfo.Clear();
        for (int i = 0; i < ret.persons.Count; i++)
        {
            if (ret.persons[i].openId != openID)
            {
                MsdkRelationData vMsdkRelationData = new MsdkRelationData();
                vMsdkRelationData.openId = ret.persons[i].openId;
                dicOpenIdToFriendInfo.Add(vMsdkRelationData);
            }
        }
        // The refreshed cache is written to the file before the comparison runs, whether or not a
        // sync request follows.
        WriteLocalData();
        HandleMsdkRelationInfo();
    }

    /// <summary>
    /// 获取msdk好友类型
    /// </summary>
    /// <returns></returns>
    public byte GetCurrentMsdkFriendType()
    {
        byte type = 0;
        LoginData vLoginData = GlobalData.playerData.GetLoginData(GlobalData.playerData.mLonginMode);
        // Guest (yk) maps to 2 and wx maps to 1, the same values the server push uses; any other mode
        // gives 0, which turns off platform sync.
        if (GlobalData.playerData.mLonginMode== LoginMode.yk)
        {
            type = 2;
        }
        else if (GlobalData.playerData.mLonginMode == LoginMode.wx)
        {
            type = 1;
        }
        return type;
    }
    /// <summary>
    /// Builds a sync request from two differences for the current account. Each platform friend
    /// with no record, or whose record has a different msdkFriendType, is sent with the current
    /// type. Each record with a non-zero msdkFriendType that is missing from the platform list is
    /// sent with 0. For example, on a wx login a platform friend whose record has type 0 is sent as
    /// 1. The event is raised only when at least one entry was found.
    /// </summary>
    private void HandleMsdkRelationInfo()
    {
        var type = GetCurrentMsdkFriendType();
        //如果登录态是游客或者微信，就处理
        LoginData vLoginData = GlobalData.playerData.GetLoginData(GlobalData.playerData.mLonginMode);
        string openID = vLoginData.openID;
        // Type 0 means the login mode has no platform friends, so nothing is compared or sent.
        if (type != 0)
        {
            List<MsdkRelationData> rData = null;
            if (mRelationInfo.dicOpenIdToFriendInfo.TryGetValue(openID, out rData))
            {
                MSDKFriendListChanged_CTS message = new MSDKFriendListChanged_CTS();

                for (int i = 0; i < rData.Count; i++)
                {
                    ClientFriendBaseData vFriendBaseData = mFriendDatas.Find(f => f.openId == rData[i].openId);
                    if (vFriendBaseData == null || vFriendBaseData.msdkFriendType != type)
                    {
                        message.openIds.Add(rData[i].openId, type);
                    }
                }

                for (int i = 0; i < mFriendDatas.Count; i++)
                {
                    MsdkRelationData vMsdkRelationData = rData.Find(m => m.openId == mFriendDatas[i].openId);
                    if (vMsdkRelationData == null && mFriendDatas[i].msdkFriendType != 0)
                    {
                        message.openIds.Add(mFriendDatas[i].openId, 0);
                    }
                }
                if (message.openIds.Count > 0)
                {
                    EventManager.Instance.TriggerEvent(EventType.AskMSDKFriendListChanged, message);
                }
            }
        }
    }
    /// <summary>
    /// Reuses the cache when it holds at least one friend for this account and was stamped on the
    /// same day as the server time. Otherwise it asks GameManager for fresh relation data.
    /// </summary>
    private void CmdGetRelationInfo()
    {
        LoginData vLoginData = GlobalData.playerData.GetLoginData(GlobalData.playerData.mLonginMode);
        string openID = vLoginData.openID;
        List<MsdkRelationData> rData = null;
        //如果有好友关系数据并且还是当天，就不再请求数据了
        if (mRelationInfo.dicOpenIdToFriendInfo.TryGetValue(openID, out rData) && rData.Count > 0 && TraceUtil.IsNotAcrossDay(GlobalData.Timestamp, mRelationInfo.nTimestamp))
        {
            HandleMsdkRelationInfo();
            return;
        }
        GameManager.Instance.GetFriendInfo();
    }

    /// <summary>
    /// 更新列表
    /// </summary>
    /// <param name="message"></param>
    public void RefreshFriendData(AskFriendListData_STC message)
    {
        // The master list is replaced rather than cleared. The relation check below then compares
        // against the new records, and the type lists are rebuilt last.
        mFriendDatas = new List<ClientFriendBaseData>();
        for (int i = 0; i < message.friendDatas.Count; i++)
        {
            mFriendDatas.Add(new ClientFriendBaseData(message.friendDatas[i]));
        }
        CmdGetRelationInfo();
        CreateFriendList();
    }
    public uint GetFriendTotleNum(eFriendType state)
    {
        return (uint)mDicFriendDatas[state].Count;
    }
    public uint GetFriendMaxPage(eFriendType state)
    {
        // For example, 12 entries at 5 per page give 3 pages, and an empty list still gives 1
        // page.
        uint vMaxPage = CalculateMaxPage(GetFriendTotleNum(state), mFriendPreNum[(int)state]);
        return vMaxPage;
    }
    uint CalculateMaxPage(uint totleNum, uint preNum)
    {
        // Rounds up: 12 / 5 is 2 remainder 2, so 3 pages, while 10 / 5 gives exactly 2. The clamp
        // only raises 0 to 1, because its upper bound is the value itself.
        uint vMaxPage = totleNum % preNum == 0 ? (totleNum / preNum) : (totleNum / preNum + 1);
        vMaxPage = (uint)Mathf.Clamp((int)vMaxPage, 1, (int)vMaxPage);
        return vMaxPage;
    }
    public List<FriendBaseData> GetPageFriendDatas(eFriendType state, uint page)
    {
        List<FriendBaseData> vFriendDatas = new List<FriendBaseData>();

        uint vPreNum = mFriendPreNum[(int)state];
        // Pages are 1-based. Page 2 at 5 per page starts at index 5, and with 7 entries it returns
        // the entries at 5 and 6.
        uint vStartNum = (page - 1) * vPreNum;
        uint vTotleNum = GetFriendTotleNum(state);

        for (int i = 0; i < vPreNum; i++)
        {
            if (vStartNum + i < vTotleNum)
            {
                vFriendDatas.Add(mDicFriendDatas[state][(int)(vStartNum + i)]);
            }
        }

        return vFriendDatas;
    }
    public void ChangeFriendData(FriendListDataChange_STC message)
    {
        // changeType 1 adds a new record and 2 updates an existing one in place. Other values are
        // ignored.
        if (message.changeType == 1)
        {
            ClientFriendBaseData vData = new ClientFriendBaseData(message.friendData);
            mFriendDatas.Add(vData);
            // A new fan is flagged before it is added to the lists.
            if (message.friendData.friendType == (byte)eFriendType.fans)
            {
                SetIsNewFans(message.friendData.playerId, true);
            }
            AddFriendToMap(vData);
        }
        else if (message.changeType == 2)
        {
            int vIndex = mFriendDatas.FindIndex(data => data.playerId == message.friendData.playerId);
            if (vIndex != -1)
            {
                // The type lists are not rebuilt or re-sorted here. ChangeFriendType is the path
                // that moves a player between lists.
                mFriendDatas[vIndex].Clond(message.friendData);
            }
        }
    }
    public void DelectFriend(ulong playerId)
    {
        int vIndex = mFriendDatas.FindIndex((ClientFriendBaseData data) => { return data.playerId == playerId; });
        if (vIndex != -1)
        {
            // The player is dropped from both the type lists and the master list. An id with no
            // record changes nothing and fires no event.
            DeleteFriendToMap(playerId);
            mFriendDatas.RemoveAt(vIndex);
            EventManager.Instance.TriggerEvent(EventType.RefreshFriendTip, null);
        }
    }
    public void FriendTypeChanged(ulong playerId, uint type)
    {
        int vIndex = mFriendDatas.FindIndex((ClientFriendBaseData data) => { return data.playerId == playerId; });
        if (vIndex != -1)
        {
            // Sets only the field that _sort orders by first. The lists keep their order until
            // SortFriendToMap runs.
            mFriendDatas[vIndex].type = type;
        }
    }
    public void ChangeFriendType(ModifyFriendType_STC message)
    {
        int vIndex = mFriendDatas.FindIndex(data => data.playerId == message.playerId);
        if (vIndex != -1)
        {
            byte oldType = mFriendDatas[vIndex].friendType;
            mFriendDatas[vIndex].friendType = message.type;
            // Moving to type 2 from a type other than fans flags the player as a new fan, and
            // moving from type 2 to any other type clears the flag.
            if (oldType != (byte)eFriendType.fans && message.type == 2)
            {
                SetIsNewFans(message.playerId, true);
            }
            else if (oldType == 2 && message.type != 2)
            {
                SetIsNewFans(message.playerId, false);
            }

            // Runs after friendType is updated, so the player is re-added under the new type.
            ChangeFrientTypeToMap(message.playerId);
        }
    }

    public void ChangeFriendSubscriptionState(ModifyFriendState_STC message)
    {
        int vIndex = mFriendDatas.FindIndex(data => data.playerId == message.playerId);
        if (vIndex != -1)
        {
            mFriendDatas[vIndex].subscriptionFlags = message.flags;
        }
    }
    /// <summary>
    /// 是否是某种好友类型
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsMeetFriendType(ulong playerId, eFriendType type)
    {
        // Compares the stored friendType exactly, so an eachOtherCare player does not count as
        // care here even though it sits in the care list.
        bool vResult = mFriendDatas.Exists(data => { return data.playerId == playerId && data.friendType == (byte)type; });
        return vResult;
    }
    /// <summary>
    /// 是否好友都满足条件（好友或互相关注）
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public bool IsMeetFriendCareFlag(ulong playerId)
    {
        bool care = IsMeetFriendType(playerId, eFriendType.care);
        bool each = IsMeetFriendType(playerId, eFriendType.eachOtherCare);
        return care || each;
    }
    public bool IsMeetFriendSubscriptionType(ulong playerId, eFriendSubscriptionFlags flags)
    {
        FriendBaseData vFriendBaseData = mFriendDatas.Find((ClientFriendBaseData f) => { return f.playerId == playerId; });
        // A player with no record gives false without reading any flags.
        return vFriendBaseData != null && TraceUtil.IsMeetFlag(vFriendBaseData.subscriptionFlags, (int)flags);
    }
    public FriendBaseData GetFriendBaseData(ulong playerId)
    {
        FriendBaseData vFriendBaseData = mFriendDatas.Find((ClientFriendBaseData d) => { return d.playerId == playerId; });
        return vFriendBaseData;
    }
    public override void ReadLocalData(Hashtable table)
    {
        if (table.ContainsKey("mRelationInfo"))
        {
            // The relation cache is stored as a JSON string inside the file's table, so it is
            // parsed a second time here. A file without the key leaves the current cache as it is.
            mRelationInfo = JsonMapper.ToObject<FriendInfo>(table["mRelationInfo"].ToString());
        }
    }
    public override void WriteLocalData()
    {
        Hashtable table = new Hashtable();
        // Only the relation cache is written; friend records are not saved to the file.
        table.Add("mRelationInfo", JsonMapper.ToJson(mRelationInfo));
        Write(table);
    }

    public bool IsNewFans()
    {
        for (int i = 0; i < mFriendDatas.Count; i++)
        {
            if(mFriendDatas[i].isNewFans)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing and fires no event when the player has no record or the record is not a
    /// ClientFriendBaseData.
    /// </summary>
    public void SetIsNewFans(ulong playerId, bool isNewFans)
    {
        ClientFriendBaseData clientFriendDataItem = GetFriendBaseData(playerId) as ClientFriendBaseData;
        if(clientFriendDataItem != null)
        {
            clientFriendDataItem.isNewFans = isNewFans;
            EventManager.Instance.TriggerEvent(EventType.RefreshFriendTip, null);
        }
    }
}
