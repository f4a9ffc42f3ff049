/// <summary>
/// PlayerInfoData.type：查看的玩家与自己的关系（服务器下发的数值）
/// </summary>
public enum EnumFlagRelationType
{
    friend = 1,     //好友
    team = 2,       //队友
}
