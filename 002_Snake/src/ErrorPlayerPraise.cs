/// <summary>
/// PlayerPraise_STC.errorcode：点赞结果
/// </summary>
public enum ErrorPlayerPraise
{
    errorcode_isOk = 0,         //点赞成功
    errorcode_be_praise = 1,    //已经赞过
}
