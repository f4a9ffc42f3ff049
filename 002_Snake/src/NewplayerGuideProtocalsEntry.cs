using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 新手引导协议解析配置的单条数据，每一个字段都是一个protocal协议里的参数
/// type值即这个协议结构体类型
/// 这里是一个中间态，解析C#协议，通过switch决策给协议不同的待解析参数
/// v2_1对应上一个ushort解析的动画Id
/// ushort_1对应动画Id，集合对应协议的强转Id和对应的类型int_0
/// byte_1对应动画Idx，单数石头，双数剪刀对应的攻击方式int_1
/// ushort_2对应动画Id，集合给玩家做id区分jsonUtility，即解析string_0的主键字段对应的下一个字段
/// v2_2对应第一个Ushort对应的位置坐标
/// ushort_3对应第一个Ushort，等待解析的时间int_2
/// float_1不重要，ReliableMsg384文件里的距离返回
/// string_1ReliableMsg384文件里的名字，动画也是名字解析string_0
/// ushort_4不重要，public ushort Order 可以用作启动动画的唯一Id
/// v3_list_1不重要，public List<TalkContent> List主题讲话内容
/// string_2对应第一个string,	public string 离开地点string_0
/// ulong_1对应比赛结束时间time
/// bool_1是否弹出出场动画，比如教学Ui
/// </summary>
[System.Serializable]
public class NewplayerGuideProtocalsEntry : ConfigBase
{
    public string type;//MessageType

    public string v2_1;//int_0 玩家ID

    public string ushort_1;//int_0 协议MessageType，byte_1 动画Id，集合对应协议的强转Id和对应的类型

    public string byte_1;//int_1 玩家自己的值更新

    public string ushort_2;//int_2  ushort_2对应动画Id，集合给玩家做id区分jsonUtility，即解析string_0的主键字段对应的下一个字段

    public string v2_2;//vector2_0  位置坐标，再添加vector2_1（更新动画的偏移量）
    public string ushort_3;// 再添加更新ushort_0 更新动画Id

    public string float_1;   //float_0

    public string string_1;//string_0

    public string ushort_4;//ushort_1

    public string v3_list_1;//list_0 List列表 玩家列表

    public string string_2;// string_2  New地区字段，更新显示地区地点

    public string ulong_1;//ulong_0结案时间

    public string bool_1;//是否播放开场特效和出场特效

}
