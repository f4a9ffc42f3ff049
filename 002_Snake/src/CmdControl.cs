/// <summary>
/// 操作指令，作为EventType.CmdControl的参数（装箱int）。
/// Up/Down/Left/Right的数值即发给服务器、服务器回发的方向字节（DirectionCommand_CTS/_STC.direction），
/// 新手引导表的handle也按数值填写。None为0：未收到指令前不移动
/// </summary>
public enum CmdControl
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4,
    SpeedUpBegin = 5,       //加速开始
    SpeedUpEnd = 6,         //加速结束
    InvisibleBegin = 7,     //隐身
}
