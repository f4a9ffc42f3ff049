/// <summary>
/// Named integer constants for swipe and touch input, system modules, teams and network service
/// kinds. There are no methods or state. Values are either written out or implicit from 0, so
/// inserting a member shifts every later number.
/// </summary>
public enum SwipeDir
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
    PressDown = 4,
    PressUp = 5,
    Click = 6,
    Move = 7,
    All = 8,
    None = 9,
}

public enum SystemModel
{
    GameDataMgr = 0,
    NetWorkManager = 1,
    LoadingNetwork = 2,
    Login = 3,
    Common = 4,
    Config = 5,
    UI = 6,
    GamePlay = 7,
    Item = 8,
    NewplayerGuide = 9,
}

public enum TeamID
{
    team_red = 0,
    team_yellow = 1,
    team_blue = 2,
    /// <summary>
    /// team_count is 3, the number of teams above it, and team_none follows at 4.
    /// </summary>
    team_count = 3,
    team_none = 4,
}

public enum eNetWorkType
{
    gamePlayService = 0,
    loadingService = 1,
    gameDataService = 2,
    errorCodeService = 3,
    RoomChatService = 4,
    EmailService = 5,
    FriendService = 6,
    TreasureChestsService = 7,
    ActivityService = 8,
    Watch = 9,
    Team = 10,
    SignInService = 11,
    CommonStrService = 12,
    max = 13,
}
