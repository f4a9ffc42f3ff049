/// <summary>
/// 服务器通用字符串(CommonSTR)的key，枚举名即key文本
/// </summary>
public enum CommonStrKey
{
    JiguangURL,     //极光礼包下载地址
}
