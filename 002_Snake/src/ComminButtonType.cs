/// <summary>
/// 通用按钮的底图样式
/// </summary>
public enum ComminButtonType
{
    Green = 0,
    Orange = 1,
}
