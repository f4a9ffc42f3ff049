/// <summary>
/// None, equal to 0, is the default, so an unset field reads as invalid.
/// </summary>
public enum SDKPlatformType
{
	None					= 0,	// 无效值
	China = 1,				// 国内版
	HuaweiOverSea = 2,		// 华为海外版
	ChinaOperator = 3		// 中国运营商版
}
