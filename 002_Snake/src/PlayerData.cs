/*
 * Keeps the local player's profile: persisted settings, login records per login mode, currencies,
 * owned and equipped cosmetic items, fragment counts and head icon. Init loads the saved file or
 * fills first-run defaults, and always saves again at the end. WriteLocalData and ReadLocalData
 * round-trip one Hashtable whose keys must match on both sides. RegisterEvents hooks server
 * replies (user data, buy, use, add items, currency, fragment exchange) that update the item
 * dictionaries and raise UI events, and RemoveEvents unhooks the same eight. UserDataReceive
 * rebuilds item state from scratch, and the other handlers assume it has run, because mItemIDs
 * lists exist only after ResetItemData.
 */
using System;
using LitJson;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Snake.GameData;

public class PlayerData : GameDataBase
{
    /// <summary>
    /// Key for the login record created on first run; Init also casts this value to a LoginMode for
    /// mTryLonginMode, so GetLoginData with that mode finds that record.
    /// </summary>
    const int DefaultLoginDataKey = -1;

    public IconType mCurrentIconType;
    public int mDefultIconId;
    public string mIconUrl;
    /// <summary>
    /// Texture or asset that DynamicIconMgr hands back through SetIconTextrue; null while a URL
    /// icon is downloading.
    /// </summary>
    UnityEngine.Object mCurrentIconTexture;
    /// <summary>
    /// Filled lazily by GetCurrency, so a currency type is present once it has been read or set,
    /// starting at 0.
    /// </summary>
    private Dictionary<ePriceType, int> mCurrencyDict = new Dictionary<ePriceType, int>();

    public string mName;
    public ushort mAge;
	public ulong mAwardPlayerID;
    public ulong mObserverPlayerID;
    public TeamID mObserverTeamId;
    public bool mObserverForceExit;
    public string mUuid;

    public ushort mTreasureLevel;
    public uint mTreasureLevelExp;
    public uint mHistoryMaxRankSection;
    public PlayerHandleHabit playerHandleHabit;

    public int mSex = 1;
    public LoginMode mLonginMode = LoginMode.yk;
    public LoginMode mTryLonginMode = LoginMode.yk;
    public string mGameName = string.Empty;
	public bool mIsBinding = false;
	public bool mIsOpenBgSound = true;
	public bool mIsOpenGameSound = true;
    public bool mIsSetAvatar = true;
    public bool mIsShowBBS_tip = false;
    public bool mIsReadExplain_Toggle = false;
    /// <summary>
    /// Login records keyed by (int)LoginMode as reported in LoginCallBack, plus the first-run
    /// record under DefaultLoginDataKey.
    /// </summary>
    private Dictionary<int, LoginData> mDicLoginDatas = new Dictionary<int, LoginData>();
    private eLanguageType mLanguageType;
    public int mCurrentColorID = -1;
    /// <summary>
    /// Owned item ids per item type; the lists are created only by ResetItemData, and any lookup
    /// before that throws KeyNotFoundException.
    /// </summary>
    private Dictionary<eSeviceItemType, List<int>> mItemIDs = new Dictionary<eSeviceItemType, List<int>>();
    /// <summary>
    /// Currently equipped item id per type; a type gets an entry only when user data marks one as
    /// equipped or a buy, use or exchange reply sets it.
    /// </summary>
    private Dictionary<eSeviceItemType, int> mItemCurrentID = new Dictionary<eSeviceItemType, int>();
    /// <summary>
    /// Keys appear once a fragment id is read or set, and HasFragmentComposable checks only the ids
    /// present in mFragmentComposableDict.
    /// </summary>
    private Dictionary<int, int> mFragmentDict = new Dictionary<int, int>(); //碎片数量

    //可以使这个碎片合成
    private Dictionary<int, bool> mFragmentComposableDict = new Dictionary<int, bool>();

    //模块化数据
    public bool isNewPlayer = true;
    public bool isNeverPlayGame = true;
    public PlayerHandleType playerHandleType = PlayerHandleType.fixedStick;
    public bool isFirstOpenRankUI = true;
    /// <summary>
    /// Open ids that have already been shown the phone-binding tip; saved as a JSON string by
    /// WriteLocalData.
    /// </summary>
    private List<string> mTipBindingPhoneOpenIDs = new List<string>();
    /// <summary>
    /// Caches for RandomName, filled from the nickname config on first use: mFullNames holds
    /// entries with matchName set, mOneNames holds every entry.
    /// </summary>
    private List<NicknameEntry> mFullNames = new List<NicknameEntry>();
    private List<NicknameEntry> mOneNames = new List<NicknameEntry>();

    //分享
    public Dictionary<byte, uint> mShareDay = new Dictionary<byte, uint>();

    //看广告
    public Dictionary<string, WatchAdDataNet> mDicWatchDatas = new Dictionary<string, WatchAdDataNet>();

    //问卷调查
    public Dictionary<byte, uint> mDicSurveyDatas = new Dictionary<byte, uint>();

    /// <summary>
    /// Held here for other code to read; nothing in this class reads or writes it.
    /// </summary>
    public object mReconnectionGameResultData;

    /// <summary>
    /// Loads saved data or creates first-run defaults, then subscribes to the SDK's tip callback
    /// and writes the file back.
    /// </summary>
    public override void Init()
    {
        // The file path is assigned before Read and the closing WriteLocalData are called.
        mSavePath = Application.persistentDataPath + "/Player.txt";
        // When Read returns false, the block below builds a new profile: a generated uuid, a
        // random game name, empty name and icon URL, sounds on, login mode nor, and a default
        // login record.
        bool isInitialization = Read();
        if (!isInitialization)
        {
            mIsReadExplain_Toggle = false;
            //随机一个uuid
            mUuid = TraceUtil.GenerateOrderNumber();
            mGameName = RandomName();
            mName = string.Empty;
            mIconUrl = string.Empty;
            mIsOpenBgSound = true;
            mIsOpenGameSound = true;
            mLonginMode = LoginMode.nor;

            LoginData loginData = new LoginData(TraceUtil.RandID(), "3333", "4444", 3, string.Empty, string.Empty);
            mDicLoginDatas.Add(DefaultLoginDataKey, loginData);
        }

        // Reset on every start, whatever the saved state was.
        mIsSetAvatar = true;

        // The nor mode is not used as the login to try; it becomes the cast DefaultLoginDataKey,
        // while any other saved mode is tried as is.
        mTryLonginMode = mLonginMode == LoginMode.nor ? (LoginMode)DefaultLoginDataKey : mLonginMode;

        SkyNetSDKController.OnShowBBS_TipCallBack += OnShowBBS_TipCallBack;

        // Saves at once, so a first-run uuid and game name persist even if the game exits right
        // away.
        WriteLocalData();
    }

    /// <summary>
    /// Only the exact string "false" hides the tip; any other value, including "False" or an empty
    /// string, shows it, and TipCircle fires either way.
    /// </summary>
    void OnShowBBS_TipCallBack(string josn )
    {
        if (josn == "false")
        {
            mIsShowBBS_tip = false;
        }else
        {
            mIsShowBBS_tip = true;
        }
        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);

    }

    //生成一次分享链接
    public void GetCurrentShareUrl(Action<string> action, eShareType type, params object[] arr)
    {
        ShareMessageEntry[] shareMessageEntries = ConfigContainer.Instance.GetScriptableObject<ShareMessageDataBase>(eConfigType.sharaMessage).dataTable;
        string url = string.Empty;
        // The body always carries source, player_id and nickname; the switch adds fields that
        // depend on the share type.
        Hashtable table = new Hashtable();
        table.Add("source", (int)type);
        table.Add("player_id", mAwardPlayerID);
        table.Add("nickname", mName);
        for (int i = 0; i < shareMessageEntries.Length; i++)
        {
            if (shareMessageEntries[i].type == (int)type)
            {
                url = shareMessageEntries[i].shareUrl;
              
                
                switch (type)
                {
                    case eShareType.mainUI:
                        break;
                    case eShareType.godly:
                        // Callers must pass at least one argument for kill shares, rank and
                        // dressUp, and two for danGrading; a shorter arr throws
                        // IndexOutOfRangeException here.
                        table.Add("multiKillType", arr[0]);
                        break;
                    case eShareType.pentakill:
                        table.Add("multiKillType", arr[0]);
                        break;
                    case eShareType.occurkill:
                        table.Add("multiKillType", arr[0]);
                        break;
                    case eShareType.rank:
                        table.Add("ranking", arr[0]);
                        break;
                    case eShareType.danGrading:
                        table.Add("danWei", arr[0]);
                        table.Add("danJie", arr[1]);
                        break;
                    case eShareType.findPlayer:
                        break;
                    case eShareType.motikill:
                        table.Add("multiKillType", arr[0]);
                        break;
                    case eShareType.dressUp:
                        table.Add("dressUpId",arr[0]);
                        break;

                }
                break;
            }
        }
        // The callback always calls action exactly once: with the returned url when ret is 1 and
        // the url is non-empty, or otherwise with the localized no-network text.
        DatacontrollerMgr.Instance.PostMessage(url, table, (josn) =>
            {
                ShareResult data = JsonMapper.ToObject<ShareResult>(josn);
                if (data.ret == 1 && !string.IsNullOrEmpty(data.url))
                {
                    action(data.url);
                }
                else
                {
                    action(LanguageTextManager.GetString("IDS_SHARE_NO_NETWORK"));
                }
            }, 3);
    }

    /// <summary>
    /// Counts one more view only for a block id already in mDicWatchDatas; unknown ids are ignored
    /// and nothing is saved here.
    /// </summary>
    public void AddOnceWatchAd(string blockid)
    {
        WatchAdDataNet data = null;
        if (!mDicWatchDatas.TryGetValue(blockid,out data))
        {
            return;
        }
        ++data.count;

    }
    public string GetShareName()
    {
        // Guest (yk) players share under a localized title instead of their own name.
        return mLonginMode == LoginMode.yk ? LanguageTextManager.GetString("IDS_SHARE_TITLE_NAME") : mName;
    }

    /// <summary>
    /// Builds a nickname either from one entry's lastName or from one entry's lastName followed by
    /// a random entry's firstName.
    /// </summary>
    public string RandomName()
    {
        Dictionary<int, NicknameEntry> entrys = ConfigContainer.Instance.GetScriptableObject<NicknameDataBase>(eConfigType.nickname).Get();

        // Refills the caches when either is empty; both lists are only added to, never cleared
        // here.
        if (mFullNames.Count<=0 || mOneNames.Count<=0)
        {
            foreach (var item in entrys.Values)
            {
                if (item.matchName)
                {
                    mFullNames.Add(item);
                }
                mOneNames.Add(item);
            }
        }


        // Range(0, 10000) gives 0 to 9999, and a roll at or below randGroupNameWeight picks the
        // two-part name; with a weight of 2999, rolls 0 to 2999 (30%) do so and the rest pick a
        // single lastName.
        bool isFull = UnityEngine.Random.Range(0, 10000) <= GlobalData.randGroupNameWeight ? false : true;

        // && binds tighter than ||, so this flips the choice when the chosen list is empty,
        // falling back to the other list.
        if (isFull && mOneNames.Count<=0 || !isFull && mFullNames.Count <=0)
        {
            isFull = !isFull;
        }
        string result = string.Empty;

        if (isFull)
        {
            result = mOneNames[UnityEngine.Random.Range(0, mOneNames.Count)].lastName;
        }
        else
        {
            // Two passes: the first appends a random lastName, the second a random firstName from
            // a separate draw, which may be from the same entry.
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    result += mFullNames[UnityEngine.Random.Range(0, mFullNames.Count)].lastName;
                }
                else if (i == 1)
                {
                    result += mFullNames[UnityEngine.Random.Range(0, mFullNames.Count)].firstName;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Every icon change, including the null set before a download, raises changeHeadUrl so
    /// listeners can redraw.
    /// </summary>
    void SetIconTextrue(UnityEngine.Object tex)
    {
        mCurrentIconTexture = tex;
        EventManager.Instance.TriggerEvent(EventType.changeHeadUrl, null);
    }

    public UnityEngine.Object GetIconTexture()
    {
        return mCurrentIconTexture;
    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.PlayerDataName, SetUserName);
        EventManager.Instance.RegisteEvent(EventType.UserDataReceiveEvent, UserDataReceive);
        EventManager.Instance.RegisteEvent(EventType.BuyItemReceiveEvent, BuyItemReceive);
        EventManager.Instance.RegisteEvent(EventType.UseItemReceiveEvent, UseItemReceive);
        EventManager.Instance.RegisteEvent(EventType.ChangeCurrencyEvent, CurrencyChangedReceive);
        EventManager.Instance.RegisteEvent(EventType.AddItems, AddItemsReceive);
        EventManager.Instance.RegisteEvent(EventType.ChangeLanguegeType, ChangeLanguegeType);
        EventManager.Instance.RegisteEvent(EventType.ExchangeFrangmentResult, ExchangeFrangmentResult);

    }

    /// <summary>
    /// Removes every handler that RegisterEvents adds, AddItems included.
    /// </summary>
    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.PlayerDataName, SetUserName);
        EventManager.Instance.RemoveEventHandel(EventType.UserDataReceiveEvent, UserDataReceive);
        EventManager.Instance.RemoveEventHandel(EventType.BuyItemReceiveEvent, BuyItemReceive);
        EventManager.Instance.RemoveEventHandel(EventType.UseItemReceiveEvent, UseItemReceive);
        EventManager.Instance.RemoveEventHandel(EventType.ChangeCurrencyEvent, CurrencyChangedReceive);
        EventManager.Instance.RemoveEventHandel(EventType.AddItems, AddItemsReceive);
        EventManager.Instance.RemoveEventHandel(EventType.ChangeLanguegeType, ChangeLanguegeType);
        EventManager.Instance.RemoveEventHandel(EventType.ExchangeFrangmentResult, ExchangeFrangmentResult);
    }

    /// <summary>
    /// Never fails for an unseen type: it inserts 0 first, so the call also adds the key.
    /// </summary>
    public int GetCurrency(ePriceType type)
    {
        if (!mCurrencyDict.ContainsKey(type))
        {
            mCurrencyDict.Add(type, 0);
        }

        return mCurrencyDict[type];
    }

    /// <summary>
    /// UpdateCurrencyEvent fires with the type only when the value really changes; setting the same
    /// amount is silent.
    /// </summary>
    public void SetCurrency(ePriceType type, int amount)
    {
        if (GetCurrency(type) != amount)
        {
            mCurrencyDict[type] = amount;

            EventManager.Instance.TriggerEvent(EventType.UpdateCurrencyEvent, type);
        }
    }

    /// <summary>
    /// Like GetCurrency, inserts 0 for an unseen fragment id.
    /// </summary>
    public int GetFragmentAmount(int fragmentID)
    {
        if (!mFragmentDict.ContainsKey(fragmentID))
        {
            mFragmentDict.Add(fragmentID, 0);
        }
        return mFragmentDict[fragmentID];
    }

    /// <summary>
    /// Composability is recomputed only when the count changes.
    /// </summary>
    public void SetFragmentAmount(int fragmentID, int amount)
    {
        if (GetFragmentAmount(fragmentID) != amount)
        {
            mFragmentDict[fragmentID] = amount;
            CheckFragmentComposable(fragmentID);
        }
    }

    /// <summary>
    /// Unseen fragment ids are recorded as not composable.
    /// </summary>
    public bool GetFragmentComposable(int fragmentID)
    {
        if (!mFragmentComposableDict.ContainsKey(fragmentID))
        {
            mFragmentComposableDict.Add(fragmentID, false);
        }
        return mFragmentComposableDict[fragmentID];
    }

    void SetFragmentComposable(int fragmentID, bool composable)
    {
        if (GetFragmentComposable(fragmentID) != composable)
        {
            mFragmentComposableDict[fragmentID] = composable;
        }
    }

    /// <summary>
    /// Rules for a fragment: if the item it makes is already owned, it is never composable;
    /// otherwise it is composable when the count reaches the entry's fragmentAmount, e.g. 30 of 30
    /// gives true and 29 gives false. No entry from ItemManager leaves the flag unchanged.
    /// </summary>
    void CheckFragmentComposable(int fragmentID)
    {
        CharacterItemEntry fragmentEntry = ItemManager.Instance.GetFragmentItem(fragmentID);
        if (fragmentEntry != null)
        {
            eSeviceItemType itemType = ItemManager.Instance.GetItemType(fragmentEntry.id);
            // Needs mItemIDs to hold a list for itemType, so item data must be loaded before
            // fragment counts are set.
            if (IsOwnCharacterItem(fragmentEntry.id, itemType))
            {
                //如果已经拥有碎片对应的装备,则永远不可再合成碎片了
                SetFragmentComposable(fragmentID, false);
            }
            else
            {
                bool result = (GetFragmentAmount(fragmentID) >= fragmentEntry.fragmentAmount);
                SetFragmentComposable(fragmentID, result);
            }
        }
    }

    /// <summary>
    /// Rechecks each known fragment and stops at the first composable one.
    /// </summary>
    public bool HasFragmentComposable()
    {
        // Iterates over a copy of the keys because CheckFragmentComposable writes to this
        // dictionary, which would break an enumerator over its live keys.
        foreach (var key in new List<int>(mFragmentComposableDict.Keys))
        {
            CheckFragmentComposable(key);
            if (GetFragmentComposable(key))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the stored flags without rechecking and groups the ids of the items to build, not the
    /// fragment ids, by item type; ids whose fragment entry is missing are skipped.
    /// </summary>
    public Dictionary<eSeviceItemType, List<int>> GetComposableDict()
    {
        Dictionary<eSeviceItemType, List<int>> resultDict = new Dictionary<eSeviceItemType, List<int>>();
        foreach (var item in mFragmentComposableDict)
        {
            if (item.Value == true)
            {
                CharacterItemEntry fragmentEntry = ItemManager.Instance.GetFragmentItem(item.Key);
                if (fragmentEntry != null)
                {
                    eSeviceItemType itemType = ItemManager.Instance.GetItemType(fragmentEntry.id);
                    List<int> resultList = null;
                    if (!resultDict.TryGetValue(itemType, out resultList))
                    {
                        resultList = new List<int>();
                        resultDict.Add(itemType, resultList);
                    }
                    resultList.Add(fragmentEntry.id);
                }
            }
        }
        return resultDict;
    }

    /// <summary>
    /// Type 0 means an icon loaded from res as a URL; any other value is a default icon id, e.g.
    /// type 3 selects default icon 3 and leaves mIconUrl as it was.
    /// </summary>
    public void SetHeadIcon(int type, string res)
    {
        mCurrentIconType = type == 0 ? IconType.other : IconType.defult;
        if (mCurrentIconType == IconType.defult)
        {
            mDefultIconId = type;
        }
        else
        {
            mIconUrl = res;
        }
        RefreshHeadIcon();
    }

    /// <summary>
    /// For a URL icon the texture is cleared first, so the old picture is not shown while DownImage
    /// fetches the new one and hands it back through SetIconTextrue.
    /// </summary>
    void RefreshHeadIcon()
    {
        if (mCurrentIconType == IconType.defult)
        {
            DynamicIconMgr.Instance.GetDefultIcon(mDefultIconId, SetIconTextrue);
        }
        else if (mCurrentIconType == IconType.other)
        {
            SetIconTextrue(null);
            DynamicIconMgr.Instance.DownImage(mIconUrl, SetIconTextrue);
        }
    }

    /// <summary>
    /// Returns null when no record exists for the mode.
    /// </summary>
    public LoginData GetLoginData(LoginMode mode)
    {
        LoginData data = null;
        mDicLoginDatas.TryGetValue((int)mode, out data);
        return data;
    }

    /// <summary>
    /// Guests send nothing. A third-party login sends avatar type 0 with the stored head image URL;
    /// an account login sends the id of a random default icon and an empty URL; the request is
    /// passed on through the cmdHeadUrl event.
    /// </summary>
    public void SendBindingHeadUrl()
    {
		if (mLonginMode != LoginMode.yk) {
			ChangedAvatar_CTS data = new ChangedAvatar_CTS ();
		
            if (mLonginMode != LoginMode.account)
            {
                data.avatarType = 0;
                data.avatarUrl = GetLoginData(mLonginMode).headimgurl;
            }
            else
            {
                DefaultIconEntry[] entries = ConfigContainer.Instance.GetScriptableObject<DefaultHeadAddressDataBase>(eConfigType.defaultIcon).dataTable;

                int index = UnityEngine.Random.Range(0, entries.Length);
                data.avatarType = (uint)entries[index].id;
                data.avatarUrl = string.Empty;
            }
			EventManager.Instance.TriggerEvent(EventType.cmdHeadUrl, data);
		}
    }
    /// <summary>
    /// Merges an SDK login result into the record for the reported mode, creating it if needed;
    /// each field is updated only when its key is present, so older values survive partial results.
    /// </summary>
    public void LoginCallBack(string resultJson)
    {
        Hashtable table = LitJson.JsonMapper.ToObject<Hashtable>(resultJson);
        int modeInt = int.Parse(table["mCurrentType"].ToString());

        // A reported type of 5 is replaced by the current login mode, so the record for that mode
        // is updated.
        modeInt = modeInt == 5 ? (int)mLonginMode : modeInt;
        
		// Only the mode being tried changes here; mLonginMode keeps its saved value.
		mTryLonginMode = (LoginMode)modeInt;

        LoginData loginData = null;
        if (!mDicLoginDatas.TryGetValue(modeInt, out loginData))
        {
            loginData = new LoginData();
            mDicLoginDatas.Add(modeInt, loginData);
        }

        if (table.ContainsKey("myOpenId"))
        {
            loginData.openID = Convert.ToString(table["myOpenId"]);
        }
        if (table.ContainsKey("myGameId"))
        {
            loginData.gameId = Convert.ToString(table["myGameId"]);
        }
        if (table.ContainsKey("mySessionId"))
        {
            loginData.sessionId = Convert.ToString(table["mySessionId"]);
        }
        if (table.ContainsKey("myIconUrl"))
        {
            loginData.headimgurl = Convert.ToString(table["myIconUrl"]);
            // Head image URLs are rewritten from http to https before being stored.
            loginData.headimgurl = loginData.headimgurl.Replace("http://", "https://");
        }

        if (table.ContainsKey("myNickname"))
        {
            loginData.nickName = Convert.ToString(table["myNickname"]);
        }
        else
        {
            // Without a nickname, account logins get the localized default name; other modes keep
            // whatever name the record had.
            if(mTryLonginMode == LoginMode.account){
                loginData.nickName = LanguageTextManager.GetString("IDS_DEFAULTNAME");
            }
        }

        if (table.ContainsKey("mySex"))
        {
            loginData.sex = Convert.ToInt32(table["mySex"].ToString());
        }
        // Checked after mySex, so a recognised gender string overrides it: 男 gives 1 and 女 gives
        // 2, and any other text leaves sex as it was.
        if (table.ContainsKey("myGender"))
        {
            string sex = table["myGender"].ToString();
            if (sex == "男")
            {
                loginData.sex = 1;
            }else if (sex == "女")
            {
                loginData.sex =2;
            }
        }

        // Persists the updated login records right away.
        WriteLocalData();
    }
		
    /// <summary>
    /// Rebuilds item state from the full user data reply; ResetItemData runs first so each owned
    /// list starts empty and no stale equipped id remains.
    /// </summary>
    void UserDataReceive(object mess)
    {
        ResetItemData();
        Snake.GameData.UserData_STC userDataTable = mess as Snake.GameData.UserData_STC;

        // A value of 1 marks the equipped item; every key is added as owned. headIds map to head,
        // patternIds to body, bodyIds to foot and haloIds to light.
        foreach (var item in userDataTable.headIds)
        {
            if (item.Value == 1)
            {
                mItemCurrentID[eSeviceItemType.head] = (int)item.Key;
            }
            mItemIDs[eSeviceItemType.head].Add((int)item.Key);
        }

        foreach (var item in userDataTable.patternIds)
        {
            if (item.Value == 1)
            {
                mItemCurrentID[eSeviceItemType.body] = (int)item.Key;
            }
            mItemIDs[eSeviceItemType.body].Add((int)item.Key);
        }


        foreach (var item in userDataTable.currencys)
        {
            ePriceType type = (ePriceType)item.Key;
            int amount = (int)item.Value;
            SetCurrency(type, amount);
        }

        foreach (var item in userDataTable.bodyIds)
        {
            if (item.Value == 1)
            {
                mItemCurrentID[eSeviceItemType.foot] = (int)item.Key;
            }
            mItemIDs[eSeviceItemType.foot].Add((int)item.Key);
        }

        foreach (var item in userDataTable.haloIds)
        {
            if (item.Value == 1)
            {
                mItemCurrentID[eSeviceItemType.light] = (int)item.Key;
            }
            mItemIDs[eSeviceItemType.light].Add((int)item.Key);
        }

        // Fragments are set after all four ownership lists are filled, so the composability check
        // sees items the player already owns.
        foreach (var item in userDataTable.fragments)
        {
            SetFragmentAmount((int)item.Key, (int)item.Value);
        }
        mTreasureLevel = userDataTable.treasureLevel;
        mTreasureLevelExp = userDataTable.treasureLevelExp;
        mHistoryMaxRankSection = userDataTable.historyMaxRankSection;

        mName = userDataTable.nickName;
        mSex = userDataTable.sex;
        mAge = userDataTable.age;
        // Set from the current login record, then replaced by SetHeadIcon when the avatar type is
        // 0.
        mIconUrl = GetLoginData(mLonginMode).headimgurl;
        SetHeadIcon((int)userDataTable.avatarType, userDataTable.avatarUrl);

        EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemEvent, null);
        EventManager.Instance.TriggerEvent(EventType.RefreshTeamGameBattleBtn, null);
    }

    /// <summary>
    /// Each listed currency is replaced with the server amount, raising an update only for values
    /// that change.
    /// </summary>
    void CurrencyChangedReceive(object mess)
    {
        CurrencyChanged_STC stc = mess as CurrencyChanged_STC;
        foreach (var item in stc.currencys)
        {
            ePriceType type = (ePriceType)item.Key;
            int amount = (int)item.Value;
            SetCurrency(type, amount);
        }
    }

    /// <summary>
    /// Code 0 is success: the item is logged, equipped and added as owned without duplicates; other
    /// codes change nothing.
    /// </summary>
    void BuyItemReceive(object mess)
    {
        BuyItem_STC userDataTable = mess as BuyItem_STC;
        if (userDataTable.code == 0)
        {
            int id = (int)userDataTable.id;
            MySkyNet.OnDlogCustomEvent("everydress-buy-enter",id.ToString(),string.Empty,string.Empty);
            eSeviceItemType type  = (eSeviceItemType)userDataTable.type;
            mItemCurrentID[type] = id;
            if (!mItemIDs[type].Contains(id))
            {
                mItemIDs[type].Add(id);
            }
            EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemEvent, type);
        }
    }

    /// <summary>
    /// Unlike a purchase, a cosmetic granted here is added as owned but not equipped. Currency
    /// items add to the matching balance, fragments add to their count, and other item types are
    /// ignored.
    /// </summary>
    void AddItemsReceive(object mess)
    {
        AddItems_STC stc = mess as AddItems_STC;
        for (int i = 0; i < stc.items.Count; i++)
        {
            int itemID = (int)stc.items[i].id_;
            eSeviceItemType itemType = ItemManager.Instance.GetItemType(itemID);
            int itemCount = (int)stc.items[i].count;
            switch (itemType)
            {
                case eSeviceItemType.head:
                case eSeviceItemType.body:
                case eSeviceItemType.foot:
                case eSeviceItemType.light:
                    if (!mItemIDs[itemType].Contains(itemID))
                    {
                        mItemIDs[itemType].Add(itemID);
                    }
                    EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemEvent, itemType);
                    break;
                case eSeviceItemType.currency:
                    if (itemID == 19001)//道具id19001是钻石
                    {
                        SetCurrency(ePriceType.diamond, GetCurrency(ePriceType.diamond) + itemCount);
                    }else if (itemID == 19002) //道具id19002是金币
                    {
                        SetCurrency(ePriceType.coin, GetCurrency(ePriceType.coin) + itemCount);
                    }
                    break;
                case eSeviceItemType.fragment:
                    SetFragmentAmount(itemID, GetFragmentAmount(itemID) + itemCount);
                    EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemEvent, itemType);
                    break;
            }
        }
    }

    /// <summary>
    /// Equips an item on code 0 without checking that it is owned.
    /// </summary>
    void UseItemReceive(object mess)
    {
        UseItem_STC userDataTable = mess as UseItem_STC;
        if (userDataTable.code == 0)
        {
            int id = (int)userDataTable.id;
            eSeviceItemType type = (eSeviceItemType)userDataTable.type;
            mItemCurrentID[type] = id;
            EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemEvent, type);
        }
    }

    /// <summary>
    /// A hard cast, so any other message type throws InvalidCastException. Non-zero codes are
    /// logged and change nothing.
    /// </summary>
    public void ExchangeFrangmentResult(object mess)
    {
        ExchangeFrangmentResult_STC result = (ExchangeFrangmentResult_STC)mess;
        byte code = result.code;
        if (code != 0)
        {
            TraceUtil.LogError(SystemModel.Item, "ItemManager ExchangeFrangment Error,code = " + code, null);
            return;
        }
        int value = (int)result.itemId;
        eSeviceItemType type = (eSeviceItemType)result.type;
        // The new item is recorded as owned before the fragment count drops, so
        // CheckFragmentComposable marks its fragment as no longer composable.
        mItemCurrentID[type] = value;
        if (!mItemIDs[type].Contains(value))
        {
            mItemIDs[type].Add(value);
        }

        CharacterItemEntry shareEntry;
        ItemManager.Instance.TryGetItemEntry(value, out shareEntry);
        int fragmentID = shareEntry.fragmentID;
        // Spends the required count and clamps at zero: 35 held with 30 needed leaves 5, and 20
        // held leaves 0.
        int fragmentAmount = GetFragmentAmount(fragmentID) - shareEntry.fragmentAmount;
        int resultFragmentAmount = fragmentAmount < 0 ? 0 : fragmentAmount;
        SetFragmentAmount(fragmentID, resultFragmentAmount);
        int itemType = (int)result.type;
        EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemEvent, itemType);
    }

    /// <summary>
    /// Needs a current id for the type; otherwise the indexer throws KeyNotFoundException, as it
    /// does in GetCurrentCharacterItem.
    /// </summary>
    public bool IsCurrentCharacterItem(int id, eSeviceItemType type)
    {
        return mItemCurrentID[type] == id;
    }

    public int GetCurrentCharacterItem(eSeviceItemType type)
    {
        return mItemCurrentID[type];
    }

    /// <summary>
    /// Needs ResetItemData to have created the list; only four types get one.
    /// </summary>
    public bool IsOwnCharacterItem(int id, eSeviceItemType type)
    {
        return mItemIDs[type].Contains(id);
    }

    void SetUserName(object obj)
    {
        mName = (string)obj;
    }

    /// <summary>
    /// True when the current login's open id is already in the tip list, meaning the binding tip
    /// was shown for that account.
    /// </summary>
    public bool IsTipBindingPhone()
    {
        LoginData data = GetLoginData(mLonginMode);
        int result = mTipBindingPhoneOpenIDs.FindIndex(0, (str) => { return str == data.openID; });
        return !(result == -1);
    }

    /// <summary>
    /// Adds the current open id once and saves only when it was new.
    /// </summary>
    public void AddCurrentLoginDataTipBindingPhone()
    {
        LoginData data = GetLoginData(mLonginMode);
        int result = mTipBindingPhoneOpenIDs.FindIndex(0, (str) => { return str == data.openID; });

        if (result == -1)
        {
            mTipBindingPhoneOpenIDs.Add(data.openID);
            WriteLocalData();
        }
    }

    /// <summary>
    /// The message must be a boxed int. The language is applied, saved and announced even when it
    /// did not change.
    /// </summary>
    public void ChangeLanguegeType(object mess)
    {
        eLanguageType languageType = (eLanguageType)(int)mess;
        if (mLanguageType != languageType)
        {
            mLanguageType = languageType;
        }
        LanguageTextManager.LanguageType = languageType;
        WriteLocalData();
        EventManager.Instance.TriggerEvent(EventType.UpdateLanguegeType, null);
    }

    /// <summary>
    /// Saves settings and login records only; names, currencies and items come from the server and
    /// are not written. Every key here must match one read in ReadLocalData.
    /// </summary>
    public override void WriteLocalData()
    {
        Hashtable table = new Hashtable();
        table.Add("mIsOpenBgSound", mIsOpenBgSound);
        table.Add("mIsOpenGameSound", mIsOpenGameSound);
        table.Add("mLonginMode", (int)mLonginMode);
        table.Add("mGameName", mGameName);
        table.Add("mCurrentColorID", mCurrentColorID);
        table.Add("mDicLoginDatas", mDicLoginDatas);

        table.Add("isNewPlayer", isNewPlayer);
        table.Add("isNeverPlayGame", isNeverPlayGame);
        table.Add("playerHandleType", (int)playerHandleType);
        table.Add("playerHandleHabit", (int)playerHandleHabit);
        table.Add("isFirstOpenRankUI", isFirstOpenRankUI);
		// Stored as 1 or 0, as is mIsReadExplain_Toggle, while the other booleans are stored as
		// true or false.
		table.Add("mIsBinding", mIsBinding?1:0);

        JsonData tipBindingPhoneOpenIDs = new JsonData();
        for (int i = 0; i < mTipBindingPhoneOpenIDs.Count; i++)
        {
            tipBindingPhoneOpenIDs.Add(mTipBindingPhoneOpenIDs[i]);
        }

        // The open id list is stored as a nested JSON string, which ReadLocalData parses back with
        // JsonMapper.
        table.Add("mTipBindingPhoneOpenIDs", tipBindingPhoneOpenIDs.ToJson());

        table.Add("mLanguageType", (int)mLanguageType);
        table.Add("mUuid", mUuid);
        table.Add("mIsReadExplain_Toggle", mIsReadExplain_Toggle?1:0);

        Write(table);
    }

    /// <summary>
    /// Each key is optional: a missing key keeps the field's current value, so files written before
    /// a key existed still load.
    /// </summary>
    public override void ReadLocalData(Hashtable table)
    {
        if (table.ContainsKey("mIsOpenBgSound"))
        {
            // Parsing ToString() output works because Convert.ToBoolean accepts "True" and "False"
            // in any case.
            mIsOpenBgSound = Convert.ToBoolean(table["mIsOpenBgSound"].ToString());
        }
        if (table.ContainsKey("mIsOpenGameSound"))
        {
            mIsOpenGameSound = Convert.ToBoolean(table["mIsOpenGameSound"].ToString());
        }
        if (table.ContainsKey("mLonginMode"))
        {
            mLonginMode =(LoginMode)Convert.ToInt32(table["mLonginMode"].ToString());
        }
        if (table.ContainsKey("mGameName"))
        {
            mGameName = Convert.ToString(table["mGameName"]);
        }
        if (table.ContainsKey("mCurrentColorID"))
        {
            mCurrentColorID = Convert.ToInt32(table["mCurrentColorID"].ToString());
        }
        if (table.ContainsKey("mDicLoginDatas"))
        {
            // Saved records replace all in-memory ones; each value is read as JsonData, remapped
            // to a LoginData, and its key converted back to int.
            mDicLoginDatas.Clear();
            IDictionary dic = table["mDicLoginDatas"] as IDictionary;
            foreach (var item in dic.Keys)
            {
                LoginData loginData = JsonMapper.ToObject<LoginData>(((JsonData)dic[item]).ToJson());
                mDicLoginDatas.Add(Convert.ToInt32(item), loginData);
            }
        }

        if (table.ContainsKey("isNewPlayer"))
        {
            isNewPlayer = Convert.ToBoolean(table["isNewPlayer"].ToString());
        }
        if (table.ContainsKey("isNeverPlayGame"))
        {
            isNeverPlayGame = Convert.ToBoolean(table["isNeverPlayGame"].ToString());
        }
        if (table.ContainsKey("playerHandleHabit"))
        {
            playerHandleHabit = (PlayerHandleHabit)Convert.ToInt32(table["playerHandleHabit"].ToString());
        }
        if (table.ContainsKey("playerHandleType"))
        {
            playerHandleType = (PlayerHandleType)Convert.ToInt32(table["playerHandleType"].ToString());
        }
        if (table.ContainsKey("isFirstOpenRankUI"))
        {
            isFirstOpenRankUI = Convert.ToBoolean(table["isFirstOpenRankUI"].ToString());
        }
        if (table.ContainsKey("mIsBinding"))
        {
            mIsBinding =  Convert.ToInt32(table["mIsBinding"].ToString()) == 1? true:false;
        }

        if (table.ContainsKey("mTipBindingPhoneOpenIDs"))
        {
            mTipBindingPhoneOpenIDs.Clear();
            List<string> ids = JsonMapper.ToObject<List<string>>(table["mTipBindingPhoneOpenIDs"].ToString());

            // A null parse leaves the list cleared.
            if (ids != null)
            {
                mTipBindingPhoneOpenIDs = ids;
            }
        }

        if (table.ContainsKey("mLanguageType"))
        {
            mLanguageType = (eLanguageType)Convert.ToInt32(table["mLanguageType"].ToString());
            // The saved language takes effect right away, before any UI reads text.
            LanguageTextManager.LanguageType = mLanguageType;
        }

        if (table.ContainsKey("mUuid"))
        {
            mUuid = Convert.ToString(table["mUuid"]);
        }
        else
        {
            // Files without a uuid get a new one, which the next WriteLocalData saves.
            mUuid = TraceUtil.GenerateOrderNumber();
        }

        if (table.ContainsKey("mIsReadExplain_Toggle"))
        {
            mIsReadExplain_Toggle = Convert.ToInt32(table["mIsReadExplain_Toggle"].ToString()) == 1 ? true : false;
        }
    }

    /// <summary>
    /// Clears ownership and equipped ids and creates empty owned lists for the enum values 1 to 4
    /// only; mItemIDs lookups for any other type throw KeyNotFoundException.
    /// </summary>
    void ResetItemData()
    {
        mItemIDs.Clear();
        mItemCurrentID.Clear();
        for (int i = 1; i <= 4; i++)
        {
            mItemIDs[(eSeviceItemType)i] = new List<int>();
        }
    }
}
