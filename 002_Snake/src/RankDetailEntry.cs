/*
 * A serialized config row for one rank group, with up to three sub-ranks and the display data the
 * rank screens use.
 */
using UnityEngine;
using System;

/// <summary>
/// RankDetailDataBase的单条数据：一个段位组
/// </summary>
[System.Serializable]
public class RankDetailEntry : ConfigBase
{
    public int group;                                   //段位组
    public string name;                                 //段位名称key，带{0}小段位
    public GameObject model;                            //段位图标模型
    public GameObject effectPrefab;                     //段位特效
    /// <summary>
    /// Sub-rank n pairs its star count with the icon path of the same number, so oneLevel goes with
    /// oneLevelPath.
    /// </summary>
    public int oneLevel;                                //第一小段的星数，0为无此小段
    public int twoLevel;                                //第二小段的星数
    public int threeLevel;                              //第三小段的星数
    public string oneLevelPath;                         //第一小段图标路径
    public string twoLevelPath;                         //第二小段图标路径
    public string threeLevelPath;                       //第三小段图标路径
    public string QuitPunishment;                       //中途退出惩罚，"1"为有
    public float adjustY;                               //段位信息界面的纵向偏移
    public string ruleDes;                              //规则说明key
}
