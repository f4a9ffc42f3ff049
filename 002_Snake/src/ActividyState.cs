/// <summary>
/// ActivityData.state：活动状态（服务器下发的数值）。只展示即将开始和进行中的活动，其他值视为已失效
/// </summary>
public enum ActividyState
{
    Comming = 1,    //即将开始
    Open = 2,       //进行中
}
