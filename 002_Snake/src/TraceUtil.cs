/*
 * Collects stateless static helpers. A logger checks GameManager switches before routing messages
 * to Unity's Debug by level. Game file read and write encrypt through XmlSaver on Android only.
 * WWW coroutines download and upload images behind a ten-second wait. Further helpers cover
 * timestamp conversion, MD5 hashing, sorted key=value joining, QR encoding, recursive layer
 * setting and width-limited string trimming. ReadGameFile expects text written by WriteGameFile on
 * the same kind of platform, because only Android applies the encryption.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;

public class TraceUtil
{
    /// <summary>
    /// Each level wrapper forwards to the full Log overload with no format arguments. The message
    /// is therefore printed as is, and braces inside it are never parsed as placeholders.
    /// </summary>
    public static void LogError(SystemModel systemModel, string msg, UnityEngine.Object content = null)
    {
        Log(systemModel, TraceLevel.Error, msg, content);
    }

    public static void LogException(SystemModel systemModel, string msg, UnityEngine.Object content = null)
    {
        Log(systemModel, TraceLevel.Exception, msg, content);
    }

    public static void LogInfo(SystemModel systemModel, string msg, UnityEngine.Object content = null)
    {
        Log(systemModel, TraceLevel.Info, msg, content);
    }

    public static void LogWarning(SystemModel systemModel, string msg, UnityEngine.Object content = null)
    {
        Log(systemModel, TraceLevel.Warning, msg, content);
    }

    public static void Log(SystemModel systemModel, string msg, UnityEngine.Object content = null)
    {
        Log(systemModel, TraceLevel.Verbose, msg, content);
    }

    public static void Log(string msg, UnityEngine.Object content = null)
    {
        Log(SystemModel.Common, TraceLevel.Verbose, msg, content);
    }

    /// <summary>
    /// msg.ToString() runs before any filtering, so a null msg throws NullReferenceException even
    /// when logging is off.
    /// </summary>
    public static void Log(object msg, UnityEngine.Object content = null)
    {
        Log(SystemModel.Common, TraceLevel.Verbose, msg.ToString(), content);
    }

    /// <summary>
    /// Logs only when GameManager enables logging and includes this systemModel. string.Format runs
    /// only if args are given; for example, format "hp {0}" with args {5} prints "hp 5".
    /// </summary>
    public static void Log(SystemModel systemModel, TraceLevel level, string format, UnityEngine.Object content = null, params object[] args)
    {
        // Both gates run before formatting, so a suppressed call does no string work.
        if (!GameManager.Instance.EnableLog())
        {
            return;
        }

        if (!GameManager.Instance.SystemModelContained(systemModel))
        {
            return;
        }

        string message = (args == null || args.Length == 0) ? format : string.Format(format, args);

        switch (level)
        {
            // Verbose and Info share Debug.Log. When content is given, it is passed as the context
            // object so the console entry links to it.
            case TraceLevel.Verbose:
            case TraceLevel.Info:
                {
                    if (content == null)
                    {
                        Debug.Log(message);
                    }
                    else
                    {
                        Debug.Log(message, content);
                    }
                }
                break;
            case TraceLevel.Error:
                {
                    if (content == null)
                    {
                        Debug.LogError(message);
                    }
                    else
                    {
                        Debug.LogError(message, content);
                    }
                }
                break;
            case TraceLevel.Warning:
                {
                    if (content == null)
                    {
                        Debug.LogWarning(message);
                    }
                    else
                    {
                        Debug.LogWarning(message, content);
                    }
                }
                break;
            // The message is wrapped in a new Exception and content is not passed on. Any level
            // not listed in this switch prints nothing.
            case TraceLevel.Exception:
                {
                    Debug.LogException(new Exception(message));
                }
                break;
        }
    }

    /// <summary>
    /// 内存整理
    /// </summary>
    public static void ClearMemory()
    {
        // UnloadUnusedAssets starts an asynchronous unload, and GC.Collect then runs a full
        // collection straight away without waiting for it. Any exception is reduced to its
        // message.
        try
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    private static string ReadToFile(string fileName)
    {
        string retstr = string.Empty;

        // The using block disposes the reader even if reading throws.
        using (StreamReader sr = new StreamReader(fileName))
        {
            retstr = sr.ReadToEnd();
            sr.Close();
        }

        return retstr;
    }

    public static string ReadGameFile(string fileName)
    {
        // Returns null rather than an empty string for a missing file, so callers can tell absence
        // from an empty file.
        if (!File.Exists(fileName))
        {
            return null;
        }

        string fileReadContent = ReadToFile(fileName);
        // On Android the content is Base64 AES text produced by WriteGameFile and is decrypted
        // here. Other platforms return the text unchanged.
        if (Application.platform == RuntimePlatform.Android)
        {
            string _rst = XmlSaver.Decrypt(fileReadContent);

            return _rst;
        }

        return fileReadContent;
    }

    private static void WriteToFile(string fileName, string content)
    {
        // StreamWriter created from a path replaces any existing file and writes UTF-8.
        using (StreamWriter sw = new StreamWriter(fileName))
        {
            sw.Write(content);
            sw.Close();
        }
    }

    public static void WriteGameFile(string fileName, string content)
    {
        // Android output goes through XmlSaver.Encrypt so ReadGameFile's Android branch can
        // decrypt it; other platforms write plain text.
        if (Application.platform == RuntimePlatform.Android)
        {
            string _contentEncrypt = XmlSaver.Encrypt(content);

            WriteToFile(fileName, _contentEncrypt);
        }
        else
        {
            WriteToFile(fileName, content);
        }
    }

    public static string RandID()
    {
        DateTime _dateTime = DateTime.Now;
        // Concatenates the fields without padding or separators. For example, month 1, day 3, hour
        // 4, minute 5, second 6 gives "13456". Month 11 with day 3 and month 1 with day 13 both
        // start "113", and calls within one second give the same string.
        string _randStr = _dateTime.Month.ToString() + _dateTime.Day.ToString() + _dateTime.Hour.ToString() + _dateTime.Minute.ToString() + _dateTime.Second.ToString();
        return _randStr;
    }

    /// <summary>
    /// Recurses depth-first, so the transform and every descendant, active or not, take the layer.
    /// A null transform is ignored.
    /// </summary>
    public static void SetLayer(Transform trans, int layer)
    {
        if (trans == null)
        {
            return;
        }
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetLayer(trans.GetChild(i), layer);
        }
    }

    public static void WriteToFile(string fileName, byte[] content)
    {
        // A null array writes an empty file instead of throwing.
        File.WriteAllBytes(fileName, content ?? new byte[0]);
    }

    /// <summary>
    /// Counts width with CJK ideographs U+4E00 to U+9FA5 as 2 and characters up to U+00FF as 1;
    /// other characters count 0. While the count exceeds length, the last character is dropped and
    /// the check repeats. For example, "ab中文" with length 4 counts 6, becomes "ab中" at 4, and that
    /// is returned.
    /// </summary>
    public static string GetPlaces(string mString, int length)
    {
        if (string.IsNullOrEmpty(mString))
            return string.Empty;

        int count = 0;
        foreach (char c in mString.ToCharArray())
        {
            //判断是否为中文
            if (c >= 0x4e00 && c <= 0x9fa5)
                count += 2;
            else if (c >= 0x0000 && c <= 0x00ff)
                count += 1;
        }


        if (count > length)
        {
            // Removes one character per call, so the recursion depth equals the number of
            // characters trimmed.
            mString = mString.Substring(0, mString.Length - 1);
            return GetPlaces(mString, length);
        }
        else
            return mString;
    }

    /// <summary>
    /// 下载网络图片
    /// </summary>
    /// <returns></returns>
    public static IEnumerator DownLoadImgCoroutine(string path, Action<string, UnityEngine.Object> callBack)
    {
        WWW www = new WWW(path);
        yield return www;

        float waitTime = 0f;
        float waitTotleTime = 10f;

        // The yield return on www above already waits for the request to finish, so this loop
        // normally exits at once. It only caps extra waiting at ten seconds of unscaled time.
        while (!www.isDone && waitTime < waitTotleTime)
        {
            waitTime += Time.unscaledDeltaTime;
            yield return 0;
        }

        // On success the callback gets the path and the downloaded texture; on any error it gets
        // the path and null, so one callback can serve several downloads.
        if (www.error == null)
        {
            if (callBack != null)
            {
                Texture2D request = www.texture;
                callBack(path, request);
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack(path, null);
            }
        }
    }

    /// <summary>
    /// 上传图片
    /// </summary>
    /// <returns></returns>
    public static IEnumerator UpLoadImgCoroutine(string url, Texture2D texture, Action<bool> callBack)
    {
        WWWForm form = new WWWForm();
        form.AddField("Name", "pic");
        // EncodeToJPG needs a readable texture. The JPG bytes travel as the binary field "post"
        // next to a text field "Name".
        form.AddBinaryData("post", texture.EncodeToJPG());

        WWW www = new WWW(url, form);
        yield return www;

        float waitTime = 0f;
        float waitTotleTime = 10f;
        // Same ten-second unscaled guard as the download. The callback reports only success (true)
        // or an error (false).
        while (!www.isDone && waitTime < waitTotleTime)
        {
            waitTime += Time.unscaledDeltaTime;
            yield return 0;
        }

        if (www.error == null)
        {
            if (callBack != null)
            {
                callBack(true);
            }
        }
        else
        {
            if (callBack != null)
            {
                callBack(false);
            }
        }
    }

    /// <summary>  
    /// 保存图片到本地
    /// </summary>  
    public static void SaveLocalFile(string localPath, string fileName, byte[] byts)
    {
        // Creating the folder first keeps WriteAllBytes from failing on a missing directory; an
        // existing file is overwritten.
        if (!Directory.Exists(localPath))
            Directory.CreateDirectory(localPath);
        File.WriteAllBytes(localPath + "/" + fileName, byts);
    }

    /// <summary>  
    /// 判断本地图片，是否存在
    /// </summary>  
    public static bool IsExistsFile(string directoryPath, string fileName)
    {
        // As a side effect, this creates the directory when it is missing, so checking a new path
        // returns false and leaves an empty folder behind.
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        string filePath = directoryPath + "/" + fileName;
        return File.Exists(filePath);
    }

    public static string GetMD5Hash(string unhashed)
    {
        // Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, giving 32
        // characters; for example, byte 10 becomes "0a".
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] bytes = Encoding.UTF8.GetBytes(unhashed);
        byte[] hashedBytes = md5.ComputeHash(bytes);

        StringBuilder returnValue = new StringBuilder();
        for (int i = 0; i < hashedBytes.Length; i++)
        {
            returnValue.Append(hashedBytes[i].ToString("x2"));
        }

        return returnValue.ToString();
    }

    /** ---获取Hashtable中所有的键,并按照字典排序正序返回--- **/
    public static string normalizeParameters(Hashtable param, bool isPost = false)
    {
        // A null table gives an empty string.
        if (param == null)
            return System.String.Empty;

        StringComparer ordinalComparer = StringComparer.Ordinal;

        ArrayList paramKeys = new ArrayList(param.Keys);
        // Ordinal order compares UTF-16 code units, so uppercase keys sort before lowercase ones,
        // for example "B" before "a".
        paramKeys.Sort(ordinalComparer);

        StringBuilder resultStr = new StringBuilder();

        string key = null;
        // For example, {b:2, a:1} gives "a=1&b=2&" by default and "a=1&b=2" with isPost.
        for (int i = 0; i < paramKeys.Count; i++)
        {
            key = paramKeys[i].ToString();
            resultStr.Append(key);

            resultStr.Append("=");
            // Convert.ToString maps a null value to an empty string, so such a pair is written as
            // "key=".
            resultStr.Append(Convert.ToString(param[key]));

            // Without isPost every pair ends with "&", so the caller can append one more pair; with
            // it the pairs are only joined.
            if (!isPost || i < paramKeys.Count - 1)
            {
                resultStr.Append("&");
            }
        }
        return resultStr.ToString();
    }

    public static Color32[] Encode(string textForEncoding, int width, int height)
    {
        // Uses the ZXing library to render the text as a QR code at the requested width and
        // height, returned as an array of Color32 pixels.
        var writer = new ZXing.BarcodeWriter
        {
            Format = ZXing.BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    /// <summary>  
    /// 判断 flag 是否包含 pos  
    /// </summary>  
    /// <param name="flag">整数标记</param>  
    /// <param name="pos">检测标记</param>  
    public static bool IsMeetFlag(int flag, int pos)
    {
        // True only when every bit set in pos is also set in flag. For example, flag 6 (110) with
        // pos 2 (010) gives true and with pos 5 (101) gives false; pos 0 always gives true.
        int ret = flag & pos;
        return ret == pos;
    }

    /// <summary>  
    /// 生成订单号  
    /// </summary>  
    /// <returns></returns>  
    public static string GenerateOrderNumber()
    {
        System.Random random = new System.Random();
        // The result is the current local tick count as a decimal string, so calls that read the
        // same DateTime.Now value return the same number.
        string strTimeStamp = DateTime.Now.Ticks.ToString();
        string strRandomResult = string.Empty;
        return strTimeStamp + strRandomResult;
    }

    /// <summary>
    /// 时间戳转换为时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime GetTime(uint timeStamp)
    {
        // Adds the seconds to the 1970 epoch after that epoch has passed through
        // TimeZone.ToLocalTime. Appending seven zeros multiplies by the 10,000,000 ticks in a
        // second, so 60 becomes 600000000 ticks, one minute after that start.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        long lTime = long.Parse(timeStamp.ToString() + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dateTimeStart.Add(toNow); // 得到转换后的结果
    }

    /// <summary>
    /// 获取到今年的今天秒值
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static DateTime GetNowYearToDay(DateTime time)
    {
        // Subtracts the ticks of the local start of time's year, leaving the elapsed part of the
        // year as a DateTime counted from year 1. For example, 1.5 days into the year gives 12:00
        // on the second day of year 1.
        DateTime theYearStartTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(time.Year, 1, 1));
        TimeSpan yearTime = new TimeSpan(theYearStartTime.Ticks);
        DateTime dayTime = time.Subtract(yearTime);

        return dayTime;
    }

    /// <summary>
    /// 判断currentTimestamp和compareTimestamp是否为同一天
    /// </summary>
    /// <param name="currentTimestamp"></param>
    /// <param name="compareTimestamp"></param>
    /// <returns></returns>
    public static bool IsNotAcrossDay(uint currentTimestamp, uint compareTimestamp)
    {
        // Both stamps go through GetTime, so this compares local calendar days: the same year and
        // day-of-year means no day boundary was crossed.
        DateTime currentTime = GetTime(currentTimestamp);
        DateTime compareTime = GetTime(compareTimestamp);
        return currentTime.Year == compareTime.Year && currentTime.DayOfYear == compareTime.DayOfYear;
    }

    /// <summary>
    /// 获取Application下 资源组件物体的加载路径
    /// 一目了然的运行平台的资源地址统一查找接口
    /// 为打包而服务
    /// </summary>
    /// <param name="floder"></param>
    /// <param name="resName"></param>
    /// <returns>配套WWW.LoadFromCacheOrDownload(path, int version) 传入路径是arm64-v8a_ccData.unity3d</returns>
    public static string GetAppStreamingAssetsPath(string floder, string resName)
    {
        // Builds the jar:file URL that Android uses for files inside the APK's assets folder. For
        // example, folder "ab" and name "x.unity3d" give dataPath + "!/assets/ab/x.unity3d".
        string path = "jar:file://" + Application.dataPath + "!/assets/" + floder + "/";
        return path + resName;
    }
}
