/// <summary>
/// 登录时上报的终端类型：1 Android，2 iOS
/// </summary>
public enum eTerminalType
{
    eDevice = 1,    //本机终端类型（Android）
}
