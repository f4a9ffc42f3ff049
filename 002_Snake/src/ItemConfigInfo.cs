using UnityEngine;

public enum IconType
{
	nor = 0,
	defult = 1,
	other = 2,
}

/// <summary>
/// Values are explicit, which keeps the ones already stored stable if members are reordered.
/// </summary>
public enum ItemButtonType
{
	Default = 0,		// 显示问号（？）
	ItemUse = 1,			// 物品可使用
	ItemGet = 2,			// 领取物品
	ItemCoinBuy = 3,		// 金币购买
	ActiveOnly = 4,		// 仅会
	FragmentCollecting = 5,		// 正在收集
	FragmentCollected = 6,		//已收集
}
