/*
 * Root object for reading the activityList array of switch entries.
 */
using System.Collections.Generic;

/// <summary>
/// 活动开关列表（服务器JSON：{"activityList":[...]})
/// </summary>
public class MiroToActivityList
{
    public List<MiroToActivity> activityList;
}
