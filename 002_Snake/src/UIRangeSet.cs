/*
 * Window-related enumerations: stacking levels, window identifiers and button-switch keys, with no
 * methods or state. WndLevel and MyWndID take their numbers from position, so their order in the
 * source is part of their meaning. eButtonSwitch spells out every value, so its members can be
 * reordered without changing any number.
 */
using UnityEngine;

/// <summary>
/// Implicit values run from botton at 0 through tips at 8, so enumMax is 9.
/// </summary>
public enum WndLevel
{
    botton,
    level1,
    level2,
    level3,
    level4,
    level5,

    popup,
    popup02,

    tips,

    enumMax,
}

/// <summary>
/// Only LoginUI is given a value, so each later window's number comes from its position:
/// JGGiftExchangeUI lands at 48, and inserting a member above it shifts all that follow.
/// </summary>
public enum MyWndID
{
    LoginUI = 0,
	FrontUI,
	settingUI,
	commonTip,	//显示普通的通用提示框ui 点击确定回调ok,关闭ui  只有ok按钮
	InGameUI,
    ItemBaseUI,
    TipsUI,
    BindingUI,
    InGameSettingUI,
    RankUI,
    commonOneTip,
    ReconnectionUI,
    SetPlayerName,
    PreviewUI,
    ShareAwardUI,
    PlayerInfo,
    ModifiyPlayerInfo,
    NewplayerGuideInGameUI,
    MarqueeUI,
    BindingPhoneUI,
    EmailUI,
    EmailPopupWithAwardUI,
    EmailPopupWithoutAwardUI,
    EmailGetAwardResultUI,
    RankInfoUI,
    RankHelpUI,
    FriendUI,
    CheckPlayerInfoUI,
    SubscriptRemindUI,
    RankSettlementUI,
    BroadcastUI,
    ShareUI,
    ComonItemShowUI,
	ImageNoticeUI,
	AccountLoginUI,
	PhoneRegisteredUI,
	FindPasswordUI,
	QueueLoadingUI,
    GameOverTreasureUI,
    TreasureUI,
    UserAgreementUI,
    TeamGameOverUI,
	ActivityUI,
    WatchUI,
    ReconnectGameUI, //断线重连界面
    ReconnectionGameResultUI, //重连结果
    TeamUI, //组队界面
    SignInUI, //签到界面
    JGGiftExchangeUI, //礼包兑换界面
}

/// <summary>
/// Every member has an explicit, consecutive value from 10001 to 10038.
/// </summary>
public enum eButtonSwitch
{
    bbs = 10001,
    qustion = 10002,    //帮助界面
    mail = 10003,
    chat = 10004,
    playerInfo = 10005,
    shareHome = 10006,
    shareGameOver = 10007,
    rankTip = 10008,
    roomChat = 10009,
    chineseNewYear = 10010,
    Valentine_Day = 10011,
    timeLimitItem = 10012,
    shareGameOverKill = 10013,  //显示分享系统击杀贴图的按钮
    isNotReview = 10014, 
    showShare = 10015, //是否显示主界面和排行榜界面分享按钮
    awardPlayerID = 10016, //打赏主播ID
    activeBtn = 10017, //大厅活动按钮
    bbsVideoBtn = 10018, //大厅直播跳转按钮
    bbsSeviceBtn = 10019,//大厅客服跳转按钮
    bindingPhone = 10020,//绑定手机号
    joinQQGroupBtn = 10021,//加入qq群
    emailBtn = 10022,//邮件按钮开关
    liveBtn = 10023,//直播按钮开关
    redeemBtn =10024,//兑换码按钮开关
    dressUpShare = 10025, //换装分享开关
    danShare = 10026,//段位分享开关
    findFriendShare = 10027,//大厅查找好友分享开关
    BBS_Popup = 10028,//大厅BBS弹窗开关
    Show_Ad = 10029,//广告是否开启开关
    AccountLoginBtn = 10030,//账号登录开关
    MainShareAdBtn = 10031,//主界面双倍有好奖励广告开关
    FindFriendBtn = 10032,//查找好友
    DressUpToShareAward = 10033,//装扮界面分享广告翻倍开关
	loginAwardCoin = 10034,//登录送金币开关
    playerPhoneToggele = 10035,
    signInBtn = 10036,//大厅签到
    noviceSignInBtn = 10037,//新手签到
    watchBtn = 10038,//观战按键
}
