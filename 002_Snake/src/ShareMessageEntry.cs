/*
 * A serialized config row for one kind of share: platform, link, title and message key arrays, and
 * an hour window, as read from the share message table.
 */
using UnityEngine;
using System;

/// <summary>
/// ShareMessageDataBase的单条数据：一种分享的链接与文案
/// </summary>
[System.Serializable]
public class ShareMessageEntry : ConfigBase
{
    public int type;                                    //分享类型(eShareType)
    public int shareTpe;                                //分享平台，0为QQ/QQ空间，1为微信/朋友圈
    public string shareUrl;                             //分享链接
    public string[] title;                              //标题key，随机取一条
    public string[] messages;                           //文案key，随机取一条
    public int minHour;                                 //起始小时（含）
    public int maxHour;                                 //结束小时（不含）
}
