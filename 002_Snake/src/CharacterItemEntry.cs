/*
 * Serializable record for one character item, fetched by id through
 * ConfigContainer.GetCharacterItemEntry. It carries a display name and localization keys, a model
 * prefab, a price with its price type, a sprite path, an event source, a limited-time flag, a sort
 * priority, and a fragment id with its amount.
 */
using System;
using UnityEngine;

/// <summary>
/// CharacterItemDataBase的单条数据
/// </summary>
[System.Serializable]
public class CharacterItemEntry : ConfigBase
{
    public string showName;                              //角色名称，仅编辑器显示用           
    public string nameKey;                              //角色名称，本地方式
    public GameObject model;                            //角色皮肤模型资源路径,角色饰品模型资源路径,公用的
    public ePriceType priceType;                        //价格(金币/砖石)
    public int price;                                   //角色价格
    public string spritePath;                           //角色图片路径
    public string describeKey;                          //描述文本
    public string moneyText;                            //货币文本(暂时只使用于武器，其他禁止使用) 

    public eItemEnevtType eventType;                    //活动来源
    public bool timeLimit;                              //是否是限时武器
    public int displayPriority;                         //排序优先级
    public int fragmentID;                              //碎片Id
    public int fragmentAmount;                          //具体对应碎片数量
}
