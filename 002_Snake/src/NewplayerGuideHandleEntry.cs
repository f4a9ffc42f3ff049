using UnityEngine;
using System;

/// <summary>
/// NewplayerGuideHandleDataBase的单条数据,handle是播放的动画内容
/// </summary>
[System.Serializable]
public class NewplayerGuideHandleEntry : ConfigBase
{
    public int[] protocals;//对应步骤协议列表
    public int nextStep;//下一步步骤
    public string handle;//执行对应动画，为空结束引导
    public string tips;//弹出文本气泡，为空不弹出
    public float time;//弹出文本气泡持续时间，为0一直保持状态
    public string SFXname;//音效片段
    public string dlog;//播放完动画剧情脚本Id，为空播完即结束
}
