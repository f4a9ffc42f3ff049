/// <summary>
/// ModifyFriendState_CTS.type：对某个玩家的关注与提醒设置（发给服务器的数值）
/// </summary>
public enum EnumModifyFriendStateType
{
    careofplayer = 1,       //关注
    delCareTheplayer = 2,   //取消关注
    online = 3,             //上线提醒
    unOnline = 4,           //取消上线提醒
    startGame = 5,          //开局提醒
    unStartGame = 6,        //取消开局提醒
}
