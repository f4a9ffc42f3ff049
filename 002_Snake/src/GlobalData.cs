/*
 * Holds process-wide values behind static members. The app version and player data are each looked
 * up once and cached. The last server time is kept together with the local start time so the
 * current server time can be estimated. The check methods read player data for sharing, ad and
 * survey limits, and the last two methods convert between Unix seconds and DateTime.
 */
using UnityEngine;
using System;
using Snake.GameData;
public class GlobalData
{
    private static string _versionNum;
    /// <summary>
    /// 玩家数据
    /// </summary>
    private static PlayerData _playerData;
    private static uint _timestamp;
    private static float _startGameTime;
    /// <summary>
    /// 随机名字权重
    /// </summary>
    public static float randGroupNameWeight = 1;
    /// <summary>
    /// 名字最大长度
    /// </summary>
    public static int nameMaxLength = 16;
    public static string VersionNum
    {
        get
        {
            // Cached once non-empty; an empty version is read again on the next call.
            if (string.IsNullOrEmpty(_versionNum))
            {
                _versionNum = Application.version;
            }
            return _versionNum;
        }
    }

    public static PlayerData playerData
    {
        get
        {
            // Cached only after a non-null result. GameDataMgr.Init must have run first, or the
            // lookup logs an error and returns null.
            if (_playerData == null)
            {
                _playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
            }
            return _playerData;
        }
    }

    public static string PlayerHeadIconUrl
    {
        get
        {
            return "http://203.0.113.74/playerIcon.jpg";
        }
    }

    public static string PlayerLoacalHeadIconFolder
    {
        get
        {
            return Application.persistentDataPath + "/Icon";
        }
    }

    public static string PlayerLoacalHeadIconName
    {
        get
        {
            return "/playerIcon.jpg";
        }
    }

    public static byte TerminalType
    {
        get
        {
            return (byte)eTerminalType.eDevice;
        }
    }
    /// <summary>
    /// 服务器时间
    /// </summary>
    public static uint Timestamp
    {
        set
        {
            _timestamp = value;
        }
        get
        {
            return _timestamp;
        }
    }

    /// <summary>
    /// 进入游戏的时间戳 
    /// </summary>
    public static float StartGameTime
    {
        set
        {
            _startGameTime = value;
        }
        get
        {
            return _startGameTime;
        }
    }

    /// <summary>
    /// 当前服务器时间
    /// </summary>
    public static uint CurrentServerTimestamp()
    {
        // Adds the seconds elapsed since StartGameTime to Timestamp. For example, Timestamp 1000
        // set when StartGameTime was 20.0 and read at realtimeSinceStartup 95.7 gives 75 whole
        // seconds, so 1075. The estimate holds only if both values were recorded together.
        float vDate = Time.realtimeSinceStartup - StartGameTime;
        return ((uint)vDate) + Timestamp;
    }
    /// <summary>
    /// 今天是否可分享
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsCanFristShare(eShareType type)
    {
        type = eShareType.first;
        UInt32 vDay = 0;
        // No stored day means this share has never been recorded, so it is allowed.
        if (!playerData.mShareDay.TryGetValue((byte)type, out vDay))
        {
            return true;
        }
        //第二天返回true
        DateTime vDate = TraceUtil.GetTime(CurrentServerTimestamp());
        // Allowed unless the stored value equals the day of year of the current server time.
        return (TraceUtil.GetNowYearToDay(vDate).DayOfYear == (long)vDay) ? false : true;
    }

    /// <summary>
    /// 检查惊喜广告是否可观看
    /// </summary>
    /// <param name="blockid"></param>
    /// <returns></returns>
    public static bool IsCanWatchAd(string blockid)
    {
        WatchAdDataNet vWatchData = null;
        // An unknown block id cannot be watched.
        if (!playerData.mDicWatchDatas.TryGetValue(blockid, out vWatchData))
        {
            return false;
        }
        uint vCurDate = GlobalData.CurrentServerTimestamp();
        // On a new day the stored record is reset in place, count to 0 and time to now, before the
        // watch is allowed. On the same day the count must be below the limit.
        if (!TraceUtil.IsNotAcrossDay(vCurDate, vWatchData.timesamp))
        {
            vWatchData.count = 0;
            vWatchData.timesamp = vCurDate;
            return true;
        }
        else
        {
            return vWatchData.count < vWatchData.watchlimit;
        }
    }
    /// <summary>
    /// 是否可进行问卷回答
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsCanSurvey(byte type)
    {
        // Any stored answer for this type blocks another one.
        return !playerData.mDicSurveyDatas.ContainsKey(type);
    }

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    /// <returns></returns>
    public static long GetTimeStamp()
    {
        TimeSpan vTimeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional seconds
        // to the nearest value rather than cutting them off.
        return Convert.ToInt64(vTimeSpan.TotalSeconds);
    }
    /// <summary>
    /// '获取本地时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime GetDateTime(string timeStamp)
    {
        // The epoch is converted to local time first, so the result is local time.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); ;
        // Appending seven zeros multiplies the seconds by 10,000,000, the number of ticks in one
        // second, so "60" becomes 600000000 ticks, one minute. A non-numeric string makes
        // long.Parse throw.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
}
