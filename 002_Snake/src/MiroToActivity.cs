/// <summary>
/// 活动开关的一条数据（服务器JSON，按字段名读取）
/// </summary>
public class MiroToActivity
{
    public string event_position;   //开关位置id
    public string event_ext;        //开关值："true"为开启，或附加数据
    public string version_mix;      //生效的版本号
}
