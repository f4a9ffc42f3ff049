/// <summary>
/// Client-side enumerations for friends, items, game data, config tables, rankings, mail, treasure
/// chests, teams, login, input habits and sharing; only named integer constants, no methods or
/// state. Most rely on implicit numbering, where an unassigned member is one more than the member
/// before it, so inserting or reordering members renumbers every later member. Enums whose values
/// are all written out, such as eConfigType, eBuyItemCode and eUseItemCode, do not shift this way.
/// Several end in a max or enumEnd member; when numbering starts at 0, its value equals the count
/// of members before it.
/// </summary>
public enum eFriendOnlineType
{
    /// <summary>
    /// Starts at 1, so leisure through inTeam take 2 to 6, and a zero-initialized field holds 0,
    /// which matches no member.
    /// </summary>
    offline = 1,
    leisure,
    freedomFight,
    tameFight,
    login,
    inTeam,
}

public enum eFriendType
{
    care = 0,
    fans,
    eachOtherCare,
    msdkFriend,
    rival,
    max,
}

public enum ePriceType
{
	free = 0,
	diamond ,
	coin,
}

public enum eMsdkFriendType
{
    nor=0,
    wxFriend,
    qqFriend,
}

public enum eItemEnevtType
{
    nor = 0,        //默认物体
    active,         //活动物体
    fragment,       //碎片
}
/// <summary>
/// Only player is given a value, so commonStr ends at 12 and max at 13.
/// </summary>
public enum eGameDataType
{
	player = 0,
	rank,
	mirotoActivity,
	email,
	friendData,
	grading,
	active,
	treasureChests, //宝箱信息
    activity, //推广活动
    watch, //观战
    team,//组队
    signIn,//签到
    commonStr,//通用提示
    max,
}

public enum eUserDataValueType
{
    noUse = 0,
    use,
    active,
}

public enum eItemState
{
    use = 0,
    own,
    noOwn,
}

/// <summary>
/// Every member carries its own number, so moving lines changes nothing. A new member needs an
/// unused number, and max is written by hand as 25 rather than following from position.
/// </summary>
public enum eConfigType
{
	characterHead = 0,	// 头像
	nickname = 1,		// 昵称
	characterBody = 2,	// 身体
	color = 3,			// 颜色
	multikill = 4,		// 连续击杀文言
	constantlykill = 5,	// 多次击杀文言
	characterFoot = 6,	// 脚步
	characterLight = 7,	// 光效
	defaultIcon = 8,	// 默认头像
	sharaPercent = 9,	// 分享比例
    buttonSwitch = 10,	// 按钮开关
    reviveTips = 11,    // 复活提示
    newplayerGuideHandle = 12,   //新手流程
    newplayerGuideProtocals = 13,  //新手引导协议
    sharaMessage = 14,  //分享文案
    currency = 15,//货币
    characterHeadAni = 16,//角色动画
    rankDetail = 17,//排行榜详情
    language = 18,//语言
    font = 19,//字体
	fragment = 20,	//碎片
	treasure = 21, //宝箱
	treasureLevel = 22, //宝箱等级
    quickSubtitle = 23,//游戏快捷字幕
    push = 24,//推送

	max = 25,
};

public enum ePushType
{
	/// <summary>
	/// Numbering starts at 1, so max at 4 is one above the last real member.
	/// </summary>
	treasureUnlock = 1, //宝箱解锁中
	treasureOpen = 2, //宝箱开启
	treasureWaitUnlock = 3, //宝箱等待解锁
	max = 4,
}

//组队解散理由
public enum eDissolveTeamReason
{
    captain = 1, //队长解散队伍
    startGame = 2, //开始匹配
}

//队员移除理由
public enum eDeleteMemberReason
{
    captainDelete = 0, //队长踢走了队员
    selfDelete = 1, //自己离开了队伍
}

//邮件附件状态
public enum eEmailAttach
{
    withoutAttach = 0,
    withAttach = 1,
}

//邮件状态
public enum eEmailState
{
    unread = 0,
    readed = 1
}
//宝箱的状态
public enum TreasureChestsState
{
    open = 0,//打开
    unlock = 1, //解锁中
    waitUnlock = 2,//等你解锁
    nor = 3,
}

//服务器路由类型
public enum eServerType
{
    logic = 1,  //游戏服务器
    data = 2, //数据服务器
    email = 2,//邮件服务器
}

//购买道具回调
public enum eBuyItemCode
{
    /// <summary>
    /// The members are numbered 0 to 5; the four-digit numbers in the trailing comments are not
    /// their values.
    /// </summary>
    success = 0,//5004购买成功
    moneyNoEnough = 1,//5005货币不足
    hadGotYet = 2,//5001已经拥有该物品
    noKnowId = 3,//5006无法识别的Id
    noKnowItemType = 4,//5007无此物品类型
    noKnowWrong = 5,//5009未知错误
}

//使用道具回调
public enum eUseItemCode
{
    success = 0,//5011使用成功
    itemNoOwn = 1,//5010该物品尚未拥有
    usingItem = 2,//5012正在使用该物品
    noKnowId = 3,//5006无法识别的Id
    noKnowItemType = 4,//5007无此物品类型
    noKnowWrong = 5,//5009未知错误
}
//排行榜类型
public enum eRankType
{
    /// <summary>
    /// Implicit values run from nor at 0 to history at 4.
    /// </summary>
    nor,//普通的段位排行榜状态
    day,//日
    week,//周
    month,//月
    history,//历史
}

public enum eRankScoreType
{
    nor = 0,
    score = 1,//积分
    area = 2,//圈地
    kill = 3,//击杀
    gradiong = 4, //段位排名
}

//礼包配置表中的分类信息
public enum eSeviceItemType
{
    /// <summary>
    /// head is 1, so body through fragment take 2 to 6 and enumEnd is 7, one above the last real
    /// member.
    /// </summary>
    head=1,
    body,
    foot,
    light,
    currency,
	fragment,
	enumEnd,
}

//观察其他玩家状态
public enum ePlayerInfoShowType
{
    rank=0,
    care,
    fans,
    rival,
    gameOveRank,
    findPlayer,
	frontUI,
	watch,
}

//观察其他玩家的勾选状态
public enum eCheckInfoToggle
{
    playerInfo=0,
    photo,
    historyStandings,
    nor,
}


/// <summary>
/// Values are explicit from 1 to 6, each cancel member following the one it pairs with.
/// </summary>
public enum eModificationPlayerSubscriptionType
{
    onlineRemind = 1,
    gameRemind=2,
    cancleOnlineRemind = 3,
    cancleGameRemind = 4,
    care = 5,
    cancleCare = 6,
}


public enum eSubscriptionRemindState//订阅提醒操作类型
{
    online = 1,
    game,
    teamGame,
}

public enum eFriendSubscriptionFlags//双向好友状态类型
{
    online = 1,
    game,
}

public enum eCheckStringState//验证字符格式状态
{
    empty = 0,
    illegality = 1,
    ok = 2,
 }

public enum eCareGameRecord
{
    nor = 0,
    first=1,
    legendary,
    fiveKill,
}

//游戏排行榜等级变化状态
public enum eDanChangeState
{
	noChange = 0,
	up,
	down,
}

public enum LoginMode
{
    /// <summary>
    /// yk is -1, which puts qq at 0 and the rest counting up from there to nor at 7.
    /// </summary>
    yk = -1,
    qq = 0,
    qaZone,
    wx,
    pyq,
    sina,
    auto,
    account,
    nor,
}

/// <summary>
/// Members are listed out of numeric order: Male is 1, Female 2 and None 3, so default(Sex) is 0
/// and matches none of them.
/// </summary>
public enum Sex
{
    None = 3,
    Male = 1,
    Female = 2,
}

public enum SignInType
{
    DailySignIn = 0, //每日签到
    NoviceSignIn, //新手签到
}

public enum PlayerHandleHabit
{
    left = 0,
    right,
}

public enum PlayerHandleType
{
    virtualKeyboard = 0,
    fixedStick,
    analogStick,
}

public enum RobChatState
{
    nor = 0,
    rob,
    otherChat,
    selfChat,
    forbidRobChat,
}

//货币配置
public enum eCurrencyConfigType
{
    /// <summary>
    /// Explicit values far from zero; casting any other integer to this type still compiles but
    /// names no member.
    /// </summary>
    diamond = 19001,
    coin = 19002,
}

//物品展示来源
public enum eItemShowType
{
    /// <summary>
    /// Starts at 1, so email ends up as 8.
    /// </summary>
    fristShare = 1,
    share,
    advertisementMain,
    advertisementDouble,
    quesion,
    activity,
    signIn,
    email,
}

//排队登录状态
public enum eQueueLogingState
{
    queue = 0,
    full,
}

//分享类型
public enum eShareType
{
    /// <summary>
    /// Implicit numbering from 0 makes deepLink 12 and max 13.
    /// </summary>
    first = 0,
    mainUI,
    godly,
    pentakill,
    occurkill,
    motikill,
    rank,
    danGrading,
    meleeRank,
    dressUp,
    glory,
    findPlayer,
    deepLink,
    max,
}
