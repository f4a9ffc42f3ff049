/// <summary>
/// Each member's value matches the number in its name, so a code can be looked up straight from an
/// integer.
/// </summary>
public enum eErrorCode
{
  error0 = 0,//主界面加载完成
  error1 = 1,//正在匹配中，请等待...

  error2 = 2,//更换道具次数不足

  error3 = 3,//你所选择的内容已经修改过 请刷新再次选择新的内容
  error4 = 4,//未命名  默认昵称
  error5 = 5,//该昵称被使用
  error6 = 6,//该昵称包含敏感词
  error7 = 7,//昵称必须是8个字符之内 中文最多是4个
  error8 = 8,
  error9 = 9,
  error10 = 10,
  error11 = 11,

  error12 = 12,//玩家数值异常，购买效果为空
  error13 = 13,//玩家数值异常，无此物品类型

  error14 = 14,//战局比赛已开始，匹配失败，请重试
  error15 = 15,//匹配超时，请重试
  error16 = 16,//正在登录,请稍后重试

  error17 = 17,
  error18 = 18,//货币不足  

  error19 = 19,//服务器内部错误
  error20 = 20,//客户端请求消息解析错误

  error21 = 21,//你好友已经匹配成功！
  error22 = 22,//确认加入队伍

  error23 = 23,//点赞成功，你的点赞卡已经用完
  error24 = 24,//今天已点赞过5次，给彼此一些时间，明天优先给他点赞

  error25 = 25,//绑定成功！
  error26 = 26,//绑定失败！

  error27 = 27,//操作异常
  error28 = 28,//操作失败
  error29 = 29,//操作失败
  error30 = 30,//获取每日限额对阵列表数据发生错误
  //每日限额
  error31 = 31,//该玩家处于离线状态，无法进行查找
  error32 = 32,//已是好友，发送消息成功
  error33 = 33,//发送提醒请求成功
  //邮件
  error34 = 34,//无效的邮件

  error35 = 35,//邮箱已达到最大

  error36 = 36,//无附件

  error37 = 37,//请选择添加的好友名单

  error38 = 38,//已经是组队状态
  error39 = 39,//邀请通信异常
  error40 = 40,//信息已过期
  error41 = 41,//对方已经处于组队状态
}
