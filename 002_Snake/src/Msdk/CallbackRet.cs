/*
 * Defines result and message types that LitJson fills from JSON strings. Each result class pairs a
 * public field with an underscore-prefixed property that reads and writes the same field. LitJson
 * maps both public fields and public properties, so a JSON key such as "open_id" or "_open_id"
 * reaches the same storage. Every ParseJson catches any mapping exception, logs it and returns a
 * default-constructed object, so callers always get a non-null result. The ToString overrides
 * begin with the CallbackRet text and add one line per field for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Msdk
{
    /// <summary>
    /// 微信卡券 返回结果
    /// </summary>
    public class CardRet : CallbackRet
    {
        /// <summary>
        /// Starts as an empty string rather than null, so ToString on a default or failed parse
        /// prints "openid:" with nothing after it instead of throwing.
        /// </summary>
        public string open_id = String.Empty;
        /// <summary>
        /// Holds the card list as one string, so JSON must supply a string here; an array in this
        /// slot makes the mapping fail and ParseJson fall back to an empty CardRet.
        /// </summary>
        public string wx_card_list = String.Empty;
        public List<KVPair> extInfo = new List<KVPair>();
        public CardRet() { }
        public string _open_id
        {
            get { return open_id; }
            set { open_id = value; }
        }
        public string _wx_card_list
        {
            get { return wx_card_list; }
            set { wx_card_list = value; }
        }
        public List<KVPair> _extInfo
        {
            get { return extInfo; }
            set { extInfo = value; }
        }
        /// <summary>
        /// 使用litjson解析服务器端返回的json protocol，返回实体类
        /// </summary>
        /// <param name="json">服务端返回的json protocol</param>
        /// <returns>实体类</returns>
        public static CardRet ParseJson(string json)
        {
            // Maps the whole JSON object onto a new CardRet in one pass; keys with no matching
            // member, and members missing from the JSON, keep their defaults.
            try
            {
                CardRet ret = LitJson.JsonMapper.ToObject<CardRet>(json);
                return ret;
            }
            catch (Exception e)
            {
                // Malformed JSON or a type mismatch lands here; the error is only logged, and the
                // caller cannot tell this case from a valid empty result.
                Debug.Log("errro:" + e.Message + "\n" + e.StackTrace);
            }
            // Reached only after an exception, so the caller gets empty strings and an empty
            // extInfo list.
            return new CardRet();
        }

        public override string ToString()
        {
            // Seeding the builder with base.ToString() puts the common callback fields before the
            // card fields.
            StringBuilder sb = new StringBuilder(base.ToString());
            sb.AppendLine("openid:" + open_id);
            sb.AppendLine("wxCardList:" + wx_card_list);
            // Writes each extra key/value pair on its own line in list order; an empty list adds
            // nothing.
            foreach (KVPair kv in extInfo)
            {
                sb.AppendLine(kv.ToString());
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// 关系链数据 返回结果
    /// </summary>
    public class RelationRet : CallbackRet
    {
        /// <summary>
        /// Starts empty, so a JSON result without this key still iterates safely in ToString.
        /// </summary>
        public List<PersonInfo> persons = new List<PersonInfo>();
        public RelationRet() { }
        public List<PersonInfo> _persons
        {
            get { return persons; }
            set { persons = value; }
        }
        /// <summary>
        /// 使用litjson解析服务器端返回的json protocol，返回实体类
        /// </summary>
        /// <param name="json">服务端返回的json protocol</param>
        /// <returns>实体类</returns>
        public static RelationRet ParseJson(string json)
        {
            try
            {
                RelationRet ret = LitJson.JsonMapper.ToObject<RelationRet>(json);
                return ret;
            }
            catch (Exception e)
            {
                Debug.Log("errro:" + e.Message + "\n" + e.StackTrace);
            }
            // On failure the caller gets an empty persons list, which looks the same as a valid
            // answer with no friends.
            return new RelationRet();
        }

        public override string ToString()
        {
            // Prints the base text, then one PersonInfo block per entry; with no persons only the
            // base text remains.
            StringBuilder sb = new StringBuilder(base.ToString());
            foreach (PersonInfo pi in persons)
            {
                sb.AppendLine(pi.ToString());
            }
            return sb.ToString();
        }
    }


    /// <summary>
    /// 获取地理位置 返回结果
    /// </summary>
    public class LocationRet : CallbackRet
    {
        /// <summary>
        /// Both coordinates default to 0.0 and are not set by the constructor.
        /// </summary>
        public double longitude;
        public double latitude;
        public LocationRet() { }
        public double _longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        public double _latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }
        /// <summary>
        /// 使用litjson解析服务器端返回的json protocol，返回实体类
        /// </summary>
        /// <param name="json">服务端返回的json protocol</param>
        /// <returns>实体类</returns>
        public static LocationRet ParseJson(string json)
        {
            try
            {
                LocationRet ret = LitJson.JsonMapper.ToObject<LocationRet>(json);
                return ret;
            }
            catch (Exception e)
            {
                Debug.Log("errro:" + e.Message + "\n" + e.StackTrace);
            }
            // A failed parse returns longitude 0 and latitude 0, which cannot be told apart from a
            // real reading at that point.
            return new LocationRet();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString());
            sb.AppendLine("longitude:" + longitude);
            sb.AppendLine("latitude:" + latitude);
            return sb.ToString();
        }
    }

    /// <summary>
    /// 分享 图片
    /// </summary>
    public class PicInfo
    {
        /// <summary>
        /// 图片的路径
        /// </summary>
        public string picPath;
        /// <summary>
        /// 屏幕的方向
        /// </summary>
        public eMSDK_SCREENDIR screenDir;
        /// <summary>
        /// 图片唯一标识
        /// </summary>
        public string hashValue;

        /// <summary>
        /// Defaults the screen direction to SENSOR; picPath and hashValue stay null until set.
        /// </summary>
        public PicInfo()
        {
            screenDir = eMSDK_SCREENDIR.eMSDK_SCREENDIR_SENSOR;
        }
        public string _picPath
        {
            get { return picPath; }
            set { picPath = value; }
        }
        public string _hashValue
        {
            get { return hashValue; }
            set { hashValue = value; }
        }
        public eMSDK_SCREENDIR _screenDir
        {
            get { return screenDir; }
            set { screenDir = value; }
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("picPath:" + picPath);
            sb.AppendLine("hashValue:" + hashValue);
            string s = String.Empty;
            // Only LANDSCAPE and PORTRAIT get their own labels; every other enum value, not just
            // SENSOR, is printed as "SENSOR".
            if (screenDir == eMSDK_SCREENDIR.eMSDK_SCREENDIR_LANDSCAPE)
            {
                s = "LANDSCAPE";
            }
            else if (screenDir == eMSDK_SCREENDIR.eMSDK_SCREENDIR_PORTRAIT)
            {
                s = "PORTRAIT";
            }
            else
            {
                s = "SENSOR";
            }
            sb.AppendLine("screenDir:" + s);
            return sb.ToString();
        }
    }

    /// <summary>
    /// 公告
    /// </summary>
    public class NoticeInfoList
    {
        /// <summary>
        /// Holds the parsed notices. The "_notice_list" property below is the member LitJson fills
        /// when the JSON uses that key.
        /// </summary>
        public List<NoticeInfo> list = new List<NoticeInfo>();
        public List<NoticeInfo> _notice_list
        {
            get { return list; }
            set { list = value; }
        }

        /// <summary>
        /// 使用litjson解析服务器端返回的json protocol，返回实体类
        /// </summary>
        /// <param name="json">服务端返回的json protocol</param>
        /// <returns>实体类</returns>
        public static List<NoticeInfo> ParseJson(string json)
        {
            try
            {
                // First pass reads the JSON into a generic JsonData tree, so the shape can be
                // checked before typed mapping.
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(json);
                // Only an array under "_notice_list" gets through. For {"_notice_list":null}
                // IsArray is false, so the method falls through to an empty list. Other shapes
                // also end in an empty list, either through this check or the catch.
                if (jd["_notice_list"].IsArray)
                {
                    // Second pass parses the same string again, this time into a NoticeInfoList.
                    // The array reaches the list through the _notice_list setter.
                    NoticeInfoList mList = LitJson.JsonMapper.ToObject<NoticeInfoList>(json);
                    // Returns the inner list, not the wrapper object.
                    return mList.list;
                }
            }
            catch (Exception e)
            {
                Debug.Log("errro:" + e.Message + "\n" + e.StackTrace);
            }
            // Every path that does not return the mapped list ends here, so the result is never
            // null.
            return new List<NoticeInfo>();
        }
    }

    /// <summary>
    /// Group details stored as plain strings, member count included. All three start empty, so
    /// ToString always prints three labelled lines.
    /// </summary>
    public class WXGroupInfo
    {
        public string openIdList = String.Empty;
        public string memberNum = String.Empty;
        public string chatRoomURL = String.Empty;
        public string _openIdList
        {
            get { return openIdList; }
            set { openIdList = value; }
        }
        public string _memberNum
        {
            get { return memberNum; }
            set { memberNum = value; }
        }
        public string _chatRoomURL
        {
            get { return chatRoomURL; }
            set { chatRoomURL = value; }
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("openIdList:" + openIdList);
            sb.AppendLine("memberNum:" + memberNum);
            sb.AppendLine("chatRoomURL:" + chatRoomURL);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Group query result that carries both a QQ and a WeChat group block next to an integer
    /// errorCode, which defaults to 0.
    /// </summary>
    public class GroupRet : CallbackRet
    {
        public int errorCode = 0;
        /// <summary>
        /// Both nested objects are created up front, so ToString on a default or failed-parse
        /// instance can call their ToString without a null check.
        /// </summary>
        public QQGroupInfo mQQGroupInfo = new QQGroupInfo();
        public WXGroupInfo mWXGroupInfo = new WXGroupInfo();
        public GroupRet() { }
        public int _errorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }
        public QQGroupInfo _mQQGroupInfo
        {
            get { return mQQGroupInfo; }
            set { mQQGroupInfo = value; }
        }
        public WXGroupInfo _mWXGroupInfo
        {
            get { return mWXGroupInfo; }
            set { mWXGroupInfo = value; }
        }

        /// <summary>
        /// 使用litjson解析服务器端返回的json protocol，返回实体类
        /// </summary>
        /// <param name="json">服务端返回的json protocol</param>
        /// <returns>实体类</returns>
        public static GroupRet ParseJson(string json)
        {
            try
            {
                GroupRet ret = LitJson.JsonMapper.ToObject<GroupRet>(json);
                return ret;
            }
            catch (Exception e)
            {
                Debug.Log("errro:" + e.Message + "\n" + e.StackTrace);
            }
            // After an exception the caller gets errorCode 0 and both nested group objects empty.
            return new GroupRet();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString());
            sb.AppendLine("errorCode:" + errorCode);
            // Each nested block comes after its own label line, and the nested ToString supplies
            // its own line breaks.
            sb.AppendLine("mQQGroupInfo:\n" + mQQGroupInfo.ToString());
            sb.AppendLine("mWXGroupInfo:\n" + mWXGroupInfo.ToString());
            return sb.ToString();
        }

    }

    /// <summary>
    /// Android local notification settings. They are set from code rather than parsed here, and
    /// every member is an auto-property.
    /// </summary>
    public class LocalMessageAndroid
    {
        public LocalMessageAndroid()
        {
            // type starts at 1. All the integer options below start at -1, and every string starts
            // empty rather than null.
            type = 1;
            action_type = -1;
            icon_type = -1;
            lights = -1;
            ring = -1;
            vibrate = -1;
            style_id = -1;
            // builderId is a long but gets the same -1 default as the int options.
            builderId = -1;
            content = String.Empty;
            custom_content = String.Empty;
            activity = String.Empty;
            packageDownloadUrl = String.Empty;
            packageName = String.Empty;
            icon_res = String.Empty;
            date = String.Empty;
            hour = String.Empty;
            intent = String.Empty;
            min = String.Empty;
            title = String.Empty;
            url = String.Empty;
            ring_raw = String.Empty;
            small_icon = String.Empty;
        }

        public int type
        {
            get;
            set;
        }
        public int action_type
        {
            get;
            set;
        }
        public string title
        {
            get;
            set;
        }
        public string content
        {
            get;
            set;
        }
        public string custom_content
        {
            get;
            set;
        }
        public int icon_type
        {
            get;
            set;
        }
        public int lights
        {
            get;
            set;
        }
        public int ring
        {
            get;
            set;
        }
        public int vibrate
        {
            get;
            set;
        }
        public int style_id
        {
            get;
            set;
        }
        public long builderId
        {
            get;
            set;
        }
        public string activity
        {
            get;
            set;
        }
        public string packageDownloadUrl
        {
            get;
            set;
        }
        public string packageName
        {
            get;
            set;
        }
        public string icon_res
        {
            get;
            set;
        }
        public string date
        {
            get;
            set;
        }
        public string hour
        {
            get;
            set;
        }
        public string min
        {
            get;
            set;
        }
        public string intent
        {
            get;
            set;
        }
        public string url
        {
            get;
            set;
        }
        public string ring_raw
        {
            get;
            set;
        }
        public string small_icon
        {
            get;
            set;
        }
    }
    /// <summary>
    /// iOS local notification settings with empty-string defaults for the text fields.
    /// </summary>
    public class LocalMessageIOS
    {
        public LocalMessageIOS()
        {
            fireDate = String.Empty;
            alertBody = String.Empty;
            alertAction = String.Empty;
            userInfoKey = String.Empty;
            userInfoValue = String.Empty;
        }
        public string fireDate
        {
            get;
            set;
        }
        public string alertBody
        {
            get;
            set;
        }
        /// <summary>
        /// badge is not set in the constructor, so it keeps the int default of 0.
        /// </summary>
        public int badge
        {
            get;
            set;
        }
        public string alertAction
        {
            get;
            set;
        }
        /// <summary>
        /// userInfo is not set in the constructor and stays null until assigned, unlike the
        /// separate userInfoKey and userInfoValue strings, which start empty.
        /// </summary>
        public List<KVPair> userInfo
        {
            get;
            set;
        }
        public string userInfoKey
        {
            get;
            set;
        }
        public string userInfoValue
        {
            get;
            set;
        }
    }
}
