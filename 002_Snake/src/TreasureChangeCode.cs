/// <summary>
/// TreasureChestsChange_STC.code：宝箱数据的变化
/// </summary>
public enum TreasureChangeCode
{
    add = 1,        //获得宝箱
    delete = 2,     //宝箱移除（已领取）
}
