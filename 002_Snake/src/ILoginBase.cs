/// <summary>
/// Login backend contract. Both SDK connect callbacks take the SDK's result as a JSON string.
/// </summary>
public interface ILoginBase
{
    /// <summary>
    /// 初始化
    /// </summary>
    void Init();
    /// <summary>
    /// 连接SDK
    /// </summary>
    void ConnectSDK(LoginMode mode);
    /// <summary>
    /// 连接成功
    /// </summary>
    void SDKConnectSuccess(string json);
    /// <summary>
    /// 连接失败
    /// </summary>
    void SDKConnectFaile(string json);
    /// <summary>
    /// 退出登录
    /// </summary>
    void LoginOut();
    /// <summary>
    /// 好友信息
    /// </summary>
    void GetFriendInfo();

}
