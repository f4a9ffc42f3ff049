/*
 * Builds the fixed table that maps each window ID to the Resources path of its prefab and the
 * display layer it belongs to. The table is filled once, in the constructor of a lazily created
 * shared instance, and MyWndManager reads it. PreLoad instantiates every entry in layer order and
 * Creat loads the prefab at the path. The layer decides which windows displace one another and
 * which one gets focus.
 */
using System.Collections.Generic;
using UnityEngine;






public class MyWndConfig
{
    private static MyWndConfig _instance = null;

    /// <summary>
    /// Created on first access, so the constructor and its table fill run once.
    /// </summary>
    public static MyWndConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MyWndConfig();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keyed by window ID. Each value repeats its own ID, so a bare list of the values, such as the
    /// one MyWndManager.PreLoad builds, still knows which window each entry describes.
    /// </summary>
    public Dictionary<MyWndID, MyWndTemple> myWndConfig;
    
    public MyWndConfig()
    {
        // Dictionary.Add throws on a duplicate key, so each ID may be registered only once. Adding
        // a window means adding one line here, with its prefab under a Resources folder at the
        // given path.
        Dictionary<MyWndID, MyWndTemple> templeDic = new Dictionary<MyWndID, MyWndTemple>();
        // Windows sharing a layer below tips share one slot in MyWndManager, so opening one
        // through OpenDetail closes the other. LoginUI, InGameUI, EmailUI and FriendUI are all
        // level1 and displace one another.
        templeDic.Add(MyWndID.LoginUI, new MyWndTemple("UI/LoginUI", WndLevel.level1, MyWndID.LoginUI));
        templeDic.Add(MyWndID.FrontUI, new MyWndTemple("UI/FrontUI", WndLevel.botton, MyWndID.FrontUI));
        templeDic.Add(MyWndID.settingUI, new MyWndTemple("UI/SettingUI", WndLevel.level4, MyWndID.settingUI));
        templeDic.Add(MyWndID.BindingUI, new MyWndTemple("UI/BindingUI", WndLevel.level4, MyWndID.BindingUI));

        //两级提示框
        templeDic.Add(MyWndID.commonTip, new MyWndTemple("UI/ComonTipUI", WndLevel.popup, MyWndID.commonTip));
        templeDic.Add(MyWndID.InGameUI, new MyWndTemple("UI/InGameUI", WndLevel.level1, MyWndID.InGameUI));
        templeDic.Add(MyWndID.ItemBaseUI, new MyWndTemple("UI/ItemBaseUI", WndLevel.level1, MyWndID.ItemBaseUI));
        // Tips-layer windows are left active by MyWndManager.PreLoad and are skipped by
        // OpenDetail, so they neither displace other windows nor get displaced.
        templeDic.Add(MyWndID.TipsUI, new MyWndTemple("UI/TipsUI", WndLevel.tips, MyWndID.TipsUI));
        templeDic.Add(MyWndID.InGameSettingUI, new MyWndTemple("UI/InGameSettingUI", WndLevel.level2, MyWndID.InGameSettingUI));
        templeDic.Add(MyWndID.RankUI, new MyWndTemple("UI/RankUI", WndLevel.level2, MyWndID.RankUI));
        templeDic.Add(MyWndID.commonOneTip, new MyWndTemple("UI/ComonOneTipUI", WndLevel.popup, MyWndID.commonOneTip));
        templeDic.Add(MyWndID.ReconnectionUI, new MyWndTemple("UI/ReconnectionUI", WndLevel.tips, MyWndID.ReconnectionUI));
        templeDic.Add(MyWndID.SetPlayerName, new MyWndTemple("UI/SetPlayerNameUI", WndLevel.level2, MyWndID.SetPlayerName));
        templeDic.Add(MyWndID.PreviewUI, new MyWndTemple("UI/PreviewUI", WndLevel.level2, MyWndID.PreviewUI));
        templeDic.Add(MyWndID.ShareAwardUI, new MyWndTemple("UI/ShareAwardUI", WndLevel.level3, MyWndID.ShareAwardUI));

        templeDic.Add(MyWndID.PlayerInfo, new MyWndTemple("UI/PlayerInfoUI", WndLevel.level1, MyWndID.PlayerInfo));
        templeDic.Add(MyWndID.ModifiyPlayerInfo, new MyWndTemple("UI/ModifiyPlayerInfoUI", WndLevel.popup, MyWndID.ModifiyPlayerInfo));
        
        templeDic.Add(MyWndID.NewplayerGuideInGameUI, new MyWndTemple("UI/NewplayerGuideInGameUI", WndLevel.level2, MyWndID.NewplayerGuideInGameUI));

        //系统公告
        templeDic.Add(MyWndID.MarqueeUI, new MyWndTemple("UI/MarqueeUI", WndLevel.tips, MyWndID.MarqueeUI));

        // The path is a separate string from the enum name and must match the prefab's file name
        // under Resources, not the ID.
        templeDic.Add(MyWndID.BindingPhoneUI, new MyWndTemple("UI/BindlingPhoneUI", WndLevel.popup, MyWndID.BindingPhoneUI));

        templeDic.Add(MyWndID.EmailUI, new MyWndTemple("UI/EmailUI", WndLevel.level1, MyWndID.EmailUI));
        templeDic.Add(MyWndID.EmailPopupWithAwardUI, new MyWndTemple("UI/EmailPopupWithAwardUI", WndLevel.level2, MyWndID.EmailPopupWithAwardUI));
        templeDic.Add(MyWndID.EmailPopupWithoutAwardUI, new MyWndTemple("UI/EmailPopupWithoutAwardUI", WndLevel.level2, MyWndID.EmailPopupWithoutAwardUI));
        templeDic.Add(MyWndID.EmailGetAwardResultUI, new MyWndTemple("UI/EmailGetAwardResultUI", WndLevel.popup, MyWndID.EmailGetAwardResultUI));

        //好友系统
        templeDic.Add(MyWndID.FriendUI, new MyWndTemple("UI/FriendUI", WndLevel.level1, MyWndID.FriendUI));
        templeDic.Add(MyWndID.CheckPlayerInfoUI, new MyWndTemple("UI/CheckPlayerInfoUI", WndLevel.level3, MyWndID.CheckPlayerInfoUI));

        //排位升降级
        templeDic.Add(MyWndID.RankHelpUI, new MyWndTemple("UI/RankHelpUI", WndLevel.popup, MyWndID.RankHelpUI));
        templeDic.Add(MyWndID.RankInfoUI, new MyWndTemple("UI/RankInfoUI", WndLevel.level4, MyWndID.RankInfoUI));
        templeDic.Add(MyWndID.RankSettlementUI, new MyWndTemple("UI/RankSettlementUI", WndLevel.level2, MyWndID.RankSettlementUI));

        //订阅推送
        templeDic.Add(MyWndID.SubscriptRemindUI, new MyWndTemple("UI/SubscriptionRemindUI", WndLevel.tips, MyWndID.SubscriptRemindUI));
        //战报广播
        templeDic.Add(MyWndID.BroadcastUI, new MyWndTemple("UI/BroadcastUI", WndLevel.tips, MyWndID.BroadcastUI));
        // popup02 is a different layer value from popup, so these windows do not share the popup
        // slot used by windows such as commonTip.
        templeDic.Add(MyWndID.ShareUI, new MyWndTemple("UI/ShareUI", WndLevel.popup02, MyWndID.ShareUI));
        templeDic.Add(MyWndID.ComonItemShowUI, new MyWndTemple("UI/ComonItemShowUI", WndLevel.tips, MyWndID.ComonItemShowUI));
        templeDic.Add(MyWndID.ImageNoticeUI, new MyWndTemple("UI/ImageNoticeUI", WndLevel.popup02, MyWndID.ImageNoticeUI));

        //登录注册
        templeDic.Add(MyWndID.AccountLoginUI, new MyWndTemple("UI/AccountLoginUI", WndLevel.level4, MyWndID.AccountLoginUI));
        // level5 holds the registration, password and team windows, so opening any of them through
        // OpenDetail closes whichever other level5 window is current.
        templeDic.Add(MyWndID.PhoneRegisteredUI, new MyWndTemple("UI/PhoneRegisteredUI", WndLevel.level5, MyWndID.PhoneRegisteredUI));
        templeDic.Add(MyWndID.FindPasswordUI, new MyWndTemple("UI/FindPasswordUI", WndLevel.level5, MyWndID.FindPasswordUI));

        //登陆排队
        templeDic.Add(MyWndID.QueueLoadingUI, new MyWndTemple("UI/QueueLoadingUI", WndLevel.tips, MyWndID.QueueLoadingUI));
        templeDic.Add(MyWndID.GameOverTreasureUI, new MyWndTemple("UI/GameOverTreasureUI", WndLevel.level2, MyWndID.GameOverTreasureUI));
        templeDic.Add(MyWndID.TreasureUI, new MyWndTemple("UI/TreasureUI", WndLevel.level1, MyWndID.TreasureUI));
		templeDic.Add(MyWndID.UserAgreementUI, new MyWndTemple("UI/UserAgreementUI", WndLevel.popup, MyWndID.UserAgreementUI));
        //团队游戏结算
        templeDic.Add(MyWndID.TeamGameOverUI, new MyWndTemple("UI/TeamGameOverUI", WndLevel.level1, MyWndID.TeamGameOverUI));
        //活动提醒
        templeDic.Add(MyWndID.ActivityUI, new MyWndTemple("UI/ActivityUI", WndLevel.level1, MyWndID.ActivityUI));

        templeDic.Add(MyWndID.WatchUI, new MyWndTemple("UI/WatchUI", WndLevel.level1, MyWndID.WatchUI));

        templeDic.Add(MyWndID.ReconnectGameUI, new MyWndTemple("UI/ReconnectGameUI", WndLevel.popup, MyWndID.ReconnectGameUI));

        templeDic.Add(MyWndID.ReconnectionGameResultUI, new MyWndTemple("UI/ReconnectionGameResultUI", WndLevel.popup, MyWndID.ReconnectionGameResultUI));



        //自由组队面板
        templeDic.Add(MyWndID.TeamUI, new MyWndTemple("UI/TeamUI", WndLevel.level5, MyWndID.TeamUI));
        //每日签到面板
        templeDic.Add(MyWndID.SignInUI, new MyWndTemple("UI/SignInUI", WndLevel.level1, MyWndID.SignInUI));

        //礼品兑换页面;
        templeDic.Add(MyWndID.JGGiftExchangeUI, new MyWndTemple("UI/JGGiftExchangeUI", WndLevel.level1, MyWndID.JGGiftExchangeUI));


        // The field is assigned only after every entry has been added, so readers never see a
        // partly filled table.
        myWndConfig = templeDic;
    }

    /// <summary>
    /// Returns the entry for wndID, or logs an error and returns null when the ID was never
    /// registered. MyWndManager.Creat, OpenPreWnd and RemoveActiveWnds read fields of the result
    /// with no null check, so every ID that can be opened or closed needs an entry.
    /// </summary>
    public MyWndTemple GetWndTemple(MyWndID wndID)
    {
        if (myWndConfig.ContainsKey(wndID))
        {
            return myWndConfig[wndID];
        }
        else
        {
            Debug.LogError("can not get wnd temple!!!, wndID = " + wndID);
            return null;
        }
    }

    /// <summary>
    /// Record of one window's prefab path, layer and ID; path starts empty and is replaced by the
    /// constructor.
    /// </summary>
    public class MyWndTemple
    {
        public WndLevel level;
        public MyWndID wndID;
        public string path = string.Empty;
        public MyWndTemple(string _path, WndLevel _level, MyWndID _wndID)
        {
            path = _path;
            level = _level;
            wndID = _wndID;
        }
    }
}
