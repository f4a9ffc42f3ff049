/// <summary>
/// ModifyFriendState_CTS.type：对某个玩家的关注与提醒设置（发给服务器的数值）
/// </summary>
public enum EnumModifyFriendStateType
{
    careofplayer = 5,       //关注
    delCareTheplayer = 6,   //取消关注
    online = 1,             //上线提醒
    unOnline = 3,           //取消上线提醒
    startGame = 2,          //开局提醒
    unStartGame = 4,        //取消开局提醒
}
