/*
 * Bridges the game's local event bus and the server connection for player data, items, ranks,
 * sharing, ads and names. Outgoing requests come in two ways: as events carrying one boxed value
 * that a handler unboxes into a client-to-server message, or as public request methods called
 * directly with typed arguments. AddProtocals binds incoming server messages to handlers. Each
 * handler either raises the message again as an event or writes fields on GlobalData.playerData
 * and then raises a refresh event. UnRegisterEvent must remove the same handler list that
 * RegisterEvents adds.
 */
using UnityEngine;
using SkyNet;
using Snake.GameData;

public class GameDaraService : Service
{
    /// <summary>
    /// Stores the client in the inherited m_client field. Every send and protocol binding in this
    /// class goes through it.
    /// </summary>
    public GameDaraService(Client client)
    {
        this.m_client = client;
    }
    /// <summary>
    /// Binds each server-to-client message type to its handler. OnReceiveRedeemCodeUse has two
    /// overloads, and overload resolution picks the one taking RedeemCodeUse_STC, not the string
    /// overload that sends a request.
    /// </summary>
    public override void AddProtocals()
    {
        m_client.addProtocol<UserData_STC>(OnReceiveUserData);
        m_client.addProtocol<BuyItem_STC>(OnReceiveBuyItem);
        m_client.addProtocol<UseItem_STC>(OnReceiveUseItem);
        m_client.addProtocol<CurrencyChanged_STC>(OnReceiveCurrencyChanged);
        m_client.addProtocol<RankList_STC>(OnReceiveRankList);
        m_client.addProtocol<ChangedAvatar_STC>(OnRequestUseAvatar);
        m_client.addProtocol<ShareGetCoin_STC>(OnRequestShareGetCoin);
        m_client.addProtocol<ChangedSex_STC>(OnRequestChangedSex);
        m_client.addProtocol<ChangedAge_STC>(OnRequestChangedAge);
        m_client.addProtocol<ScrollNotice_STC>(OnScrollNoticeCommond);
        m_client.addProtocol<ShareCriticalGetCoin_STC>(OnShareCriticalGetCoinCommond);
        m_client.addProtocol<ChangedNickName_STC>(OnChangedNickNameCommond);
        m_client.addProtocol<RankDataChange_STC>(OnReceiveRankDataChange);
        m_client.addProtocol<AddItems_STC>(OnReceiveAddItems);
        m_client.addProtocol<emailItemShow_STC>(OnReceiveItemShow_STC);
        m_client.addProtocol<RedeemCodeUse_STC>(OnReceiveRedeemCodeUse);
        m_client.addProtocol<PictureNotices_SHTC>(OnReceivePictureNotices);
        m_client.addProtocol<ShareData_STC>(OnReceiveShareData);
        m_client.addProtocol<ServerData_STC>(OnReceiveServerData);
        m_client.addProtocol<LeaveBattle_STC>(OnReceiveLeaveBattle);
        m_client.addProtocol<GameOverInvalid_STC>(OnReceiveGameOverInvalid);
        m_client.addProtocol<WatchAdData_STC>(OnReceiveWatchAdData);
        m_client.addProtocol<SurveyData_STC>(OnReceiveSurveyData);
        m_client.addProtocol<TreasureChangeLevel_STC>(OnReceiveTreasureChangeLevel);
        m_client.addProtocol<ExchangeFrangmentResult_STC>(OnReceiveExchangeFrangmentResult);
        m_client.addProtocol<GameNameChange_STC>(OnRequestGameNameChange);
      
    }

    /// <summary>
    /// Subscribes the outgoing-request handlers. The cast inside each handler fixes the payload
    /// type it expects, so whoever raises the event must box exactly that type.
    /// </summary>
    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.SendCmdRegisterNickName, OnCmdRegisterNickName);
        EventManager.Instance.RegisteEvent(EventType.cmdHeadUrl, OnCmdUseAvatar_CTS);
        EventManager.Instance.RegisteEvent(EventType.cmdSex, OnChangedSex_CTS);
        EventManager.Instance.RegisteEvent(EventType.cmdAge, OnChangedAge_CTS);
        EventManager.Instance.RegisteEvent(EventType.shareGetCoin, OnShareGetCoin_CTS);
        EventManager.Instance.RegisteEvent(EventType.CmdShareTypeSuccess, OnCmdShareTypeSuccess);
        EventManager.Instance.RegisteEvent(EventType.CmdWatchAd, CmdWatchAd);
        EventManager.Instance.RegisteEvent(EventType.CmdSurvey, CmdSurvey);
        EventManager.Instance.RegisteEvent(EventType.CmdGameName, CmdGameNameChange);
    }

    /// <summary>
    /// Removes the same nine event and handler pairs that RegisterEvents adds. Delegates made from
    /// the same method on the same instance compare equal, so removal matches. A pair added above
    /// but not mirrored here stays subscribed.
    /// </summary>
    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.SendCmdRegisterNickName, OnCmdRegisterNickName);
        EventManager.Instance.RemoveEventHandel(EventType.cmdHeadUrl, OnCmdUseAvatar_CTS);
        EventManager.Instance.RemoveEventHandel(EventType.cmdSex, OnChangedSex_CTS);
        EventManager.Instance.RemoveEventHandel(EventType.cmdAge, OnChangedAge_CTS);
        EventManager.Instance.RemoveEventHandel(EventType.shareGetCoin, OnShareGetCoin_CTS);
        EventManager.Instance.RemoveEventHandel(EventType.CmdShareTypeSuccess, OnCmdShareTypeSuccess);
        EventManager.Instance.RemoveEventHandel(EventType.CmdWatchAd, CmdWatchAd);
        EventManager.Instance.RemoveEventHandel(EventType.CmdSurvey, CmdSurvey);
        EventManager.Instance.RemoveEventHandel(EventType.CmdGameName, CmdGameNameChange);
    }

    void OnCmdUseAvatar_CTS(object obj)
    {
        // The payload is forwarded unchanged and must already be a ChangedAvatar_CTS. With as, a
        // payload of any other type becomes null.
        ChangedAvatar_CTS message = obj as ChangedAvatar_CTS;
        m_client.sendServerMessage(message);
    }
    
    void OnChangedSex_CTS(object obj)
    {
        ChangedSex_CTS message = new ChangedSex_CTS();
        // Unboxing needs a boxed byte exactly. A boxed int such as 1 throws InvalidCastException
        // even though the value fits.
        message.sex = (byte)obj;
        m_client.sendServerMessage(message);
    }
    
    void OnChangedAge_CTS(object obj)
    {
        ChangedAge_CTS message = new ChangedAge_CTS();
        // The same rule applies here: the payload must be a boxed ushort, not an int.
        message.age = (ushort)obj;
        m_client.sendServerMessage(message);
    }
    
    void OnShareGetCoin_CTS(object obj)
    {
        // The request carries no fields, and the event payload is ignored.
        ShareGetCoin_CTS message = new ShareGetCoin_CTS();
        m_client.sendServerMessage(message);
    }

    void OnReceiveUserData(UserData_STC message)
    {
        // The full user-data message is raised first, then a grading refresh with no payload,
        // always in this order.
        EventManager.Instance.TriggerEvent(EventType.UserDataReceiveEvent, message);
        EventManager.Instance.TriggerEvent(EventType.RefreshGradingDataChange, null);
    }
    
    void OnCmdRegisterNickName(object obj)
    {
        ChangedNickName_CTS message = new ChangedNickName_CTS();
        // A string cast accepts null, so a null payload becomes a null nickName instead of an
        // exception.
        message.nickName = (string)obj;
        m_client.sendServerMessage(message);
    }

    void OnCmdShareTypeSuccess(object obj)
    {
        ShareSuccess_CTS message = new ShareSuccess_CTS();
        message.type = (byte)obj;
        m_client.sendServerMessage(message);
    }

    void CmdWatchAd(object obj)
    {
        WatchAd_CTS message = new WatchAd_CTS();
        message.blockid = (string)obj;
        m_client.sendServerMessage(message);
    }

    void CmdSurvey(object obj)
    {
        Survey_CTS message = new Survey_CTS();
        // The payload is ignored, and the survey type is always the constant 1.
        message.type = 1;
        m_client.sendServerMessage(message);
    }

    void CmdGameNameChange(object obj)
    {
        GameNameChange_CTS message = new GameNameChange_CTS();
        message.tempNickName = (string)obj;
        m_client.sendServerMessage(message);
    }

    public void OnReceiveCurrencyChanged(CurrencyChanged_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ChangeCurrencyEvent, message);
    }
    
    void OnReceiveBuyItem(BuyItem_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.BuyItemReceiveEvent, message);
    }
    
    void OnReceiveUseItem(UseItem_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.UseItemReceiveEvent, message);
    }

    public void OnReceiveRankList(RankList_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.RankListEventServer, message);
    }
    
    public void OnRequestBuyItem(int itemId, int type)
    {
        BuyItem_CTS message = new BuyItem_CTS();
        // In the default unchecked context these casts wrap. An itemId of -1 becomes 4294967295,
        // and a type of 300 keeps only its low byte, 44.
        message.id = (uint)itemId;
        message.type = (byte)type;
        m_client.sendServerMessage(message);
    }
    
    public void OnRequestUseItem(int itemId, int type)
    {
        UseItem_CTS message = new UseItem_CTS();
        message.id = (uint)itemId;
        message.type = (byte)type;
        m_client.sendServerMessage(message);
    }
    
    public void OnRequestRankList(RankServerTemple temple, int beginRank, int endRank, uint timeStamp)
    {
        RankList_CTS message = new RankList_CTS();
        // Both template fields are narrowed to bytes, and the rank bounds to ushort, so a bound of
        // 70000 wraps to 4464 (70000 − 65536). The timeStamp passes through untouched.
        message.rankType = (byte)temple.rankType;
        message.dataType = (byte)temple.rankScoreType;
        message.beginRank = (ushort)beginRank;
        message.endRank = (ushort)endRank;
        message.timeStamp = timeStamp;
        m_client.sendServerMessage(message);
    }
    public void OnRequestChangedSex(ChangedSex_STC message)
    {
        // The stored sex is updated before changeSex is raised with a null payload, so listeners
        // must read the new value from playerData.
        GlobalData.playerData.mSex = message.sex;
        EventManager.Instance.TriggerEvent(EventType.changeSex , null);
    }
    
    public void OnRequestChangedAge(ChangedAge_STC message)
    {
        GlobalData.playerData.mAge = message.age;
        EventManager.Instance.TriggerEvent(EventType.changeAge , null);
    }

    public void OnRequestUseAvatar(ChangedAvatar_STC message)
    {
        // No event is raised here. SetHeadIcon receives the avatar type as an int together with
        // the URL.
        GlobalData.playerData.SetHeadIcon((int)message.avatarType ,message.avatarUrl);
    }
    
    public void OnRequestShareGetCoin(ShareGetCoin_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.shareCoinCallBack , message);
    }
    
    /// <summary>
    /// This string overload builds and sends a redeem request. The reply is handled by the
    /// RedeemCodeUse_STC overload further down.
    /// </summary>
    public void OnReceiveRedeemCodeUse(string redeemCode)
    {
        RedeemCodeUse_CTS message = new RedeemCodeUse_CTS();
        message.code = redeemCode;
        m_client.sendServerMessage(message);
    }
    
    public void OnReceiveRankDataChange(RankDataChange_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveGradingDataChange, message);
    }
    
    public void OnReceiveAddItems(AddItems_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.AddItems, message);
    }

    void OnChangedNickNameCommond(ChangedNickName_STC message)
    {
        // The new name is raised first as a plain string, then ChangeName fires with true, so
        // listeners of the second event run after the first has been raised.
        EventManager.Instance.TriggerEvent(EventType.PlayerDataName, message.nickName);
        EventManager.Instance.TriggerEvent(EventType.ChangeName , true);
    }
    
    void OnScrollNoticeCommond(ScrollNotice_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.Marquee, message);
    }

    void OnShareCriticalGetCoinCommond(ShareCriticalGetCoin_STC message)
    {
        // Opens the tips window and shows a localized template filled with the critical type as
        // argument 0 and the coin amount as argument 1, both cast to int.
        var tips = MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI);
        
        tips.ShowText(string.Format(LanguageTextManager.GetString("IDS_SHAREREWARDTIP1") , (int)message.criticalType , (int)message.coin));
    }

    void OnReceiveItemShow_STC(emailItemShow_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.AddItemShow, message);
    }

    void OnReceiveRedeemCodeUse(RedeemCodeUse_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.RedeemCodeUse, message);
    }
    
    void OnReceivePictureNotices(PictureNotices_SHTC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceivePictureNotices, message);
    }
    
    void OnReceiveShareData(ShareData_STC message)
    {
        // Only the share-day count is stored. The refresh event carries no payload, so listeners
        // read playerData.
        GlobalData.playerData.mShareDay = message.shareDay;
        EventManager.Instance.TriggerEvent(EventType.shareDataCallBack, null);
    }
    
    void OnReceiveServerData(ServerData_STC message)
    {
        // Records the server timestamp together with Unity's real-time clock at arrival. That
        // clock counts seconds since startup and ignores timeScale, so the pair lets later code
        // add elapsed real seconds to the server time.
        GlobalData.Timestamp = message.timestamp;
        GlobalData.StartGameTime = Time.realtimeSinceStartup;
    }
    
    void OnReceiveWatchAdData(WatchAdData_STC message)
    {
        // Clearing first makes the map hold only this message's entries. Each entry is keyed by
        // its blockid, the same field CmdWatchAd sends.
        GlobalData.playerData.mDicWatchDatas.Clear();
        for (int i = 0; i < message.datas.Count; i++)
        {
            GlobalData.playerData.mDicWatchDatas.Add(message.datas[i].blockid , message.datas[i]);
        }
    }
    
    void OnReceiveSurveyData(SurveyData_STC message)
    {
        // The message's timesamp value replaces mDicSurveyDatas as a whole before RefreshSurvey is
        // raised.
        GlobalData.playerData.mDicSurveyDatas = message.timesamp;
        EventManager.Instance.TriggerEvent(EventType.RefreshSurvey , null);
    }
    
    void OnReceiveTreasureChangeLevel(TreasureChangeLevel_STC message)
    {
        // Level and experience are both written before changeTreasureLevel fires, so listeners
        // never see one updated without the other.
        GlobalData.playerData.mTreasureLevel = message.treasureLevel;
        GlobalData.playerData.mTreasureLevelExp = message.treasureLevelExp;
        EventManager.Instance.TriggerEvent(EventType.changeTreasureLevel , true);
    }
    
    void OnReceiveExchangeFrangmentResult(ExchangeFrangmentResult_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ExchangeFrangmentResult , message);
    }

    void OnReceiveLeaveBattle(LeaveBattle_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.LeaveBattle , message);        
    }

    /// <summary>
    /// Sends a confirmation with no fields, so it is not tied to any particular LeaveBattle
    /// message.
    /// </summary>
    public void OnRequestLeaveBattleConfirm()
    {
        LeaveBattleConfirm_CTS message = new LeaveBattleConfirm_CTS();
        m_client.sendServerMessage(message);           
    }

    void OnReceiveGameOverInvalid(GameOverInvalid_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.GameOverInvalid, message);        
    }
    
    public void OnRequestExchangeFrangment(int itemId, int type)
    {
        // itemId and type are narrowed by the same unchecked casts as in OnRequestBuyItem.
        ExchangeFrangment_CTS message = new ExchangeFrangment_CTS();
        message.itemId = (uint)itemId;
        message.type = (byte)type;
        m_client.sendServerMessage(message);
    }

    public void OnRequestGameNameChange(GameNameChange_STC meesage)
    {
        // Stores the server's tempNickName as the game name and writes local data before
        // RefreshGameName fires, so any listener that reloads local data already sees the new
        // name.
        GlobalData.playerData.mGameName = meesage.tempNickName;
        GlobalData.playerData.WriteLocalData();
        
        EventManager.Instance.TriggerEvent(EventType.RefreshGameName , null);
    }
}
