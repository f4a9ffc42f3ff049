/// <summary>
/// 活动开关中按名字查询的开关，枚举名即event_position
/// </summary>
public enum MiroToActivityType
{
    xfhy_voice_chat,    //游戏内语音聊天
}
