using UnityEngine;

/// <summary>
/// 复活界面对话文本配置
/// </summary>
public class ReviveDialogTextDataBase : ScriptableObject
{
}
