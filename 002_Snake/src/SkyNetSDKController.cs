using System;
using UnityEngine;

/// <summary>
/// The object that the platform's callbacks reach: the app's Java activity sends each result to the
/// GameObject named "SkyNetSDKController" by method name with one string (UnitySendMessage), and the
/// C# SDK glue calls the same methods directly. Each callback method raises its static event, which
/// the game's windows and data subscribe to. Results given as "true" / "false" become bools.
/// </summary>
public class SkyNetSDKController : MonoBehaviour
{
    private static SkyNetSDKController m_instance;

    //登录
    public static event Action<string> OnLoginSuccess;
    public static event Action<string> OnLoginFaile;
    public static event Action<string> OnLoginCallback;
    //深度链接
    public static event Action<string> OnGetDeepLinkUrl;
    public static event Action<string> OnGetDeepLinkJsonData;
    //社区
    public static event Action<string> OnShowBBS_TipCallBack;
    public static event Action<bool> JoinBBSEvent;
    //分享、保存图片
    public static event Action<bool> ShareCallBackEvent;
    public static event Action<bool> OnSaveLoaclPhono;
    //视频广告：广告位，是否播放成功
    public static event Action<string, bool> VideoAdListener;
    //手机号
    public static event Action<string> BindPhoneNumberEvent;
    public static event Action<string> GetMessageVerifyCodeFaileEvent;
    public static event Action<string> FindPhonePasswordCallBack;
    public static event Action<string> PhoneRegisterCallBack;
    //相册
    public static event Action<string> AddPhotoJson;
    public static event Action<string> DeletePhotoJson;
    public static event Action<string> DownloadPhotoJson;

    /// <summary>
    /// The scene's controller, or a new one on a GameObject of that name, kept across scene loads.
    /// </summary>
    public static SkyNetSDKController SharedInstance()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("SkyNetSDKController");
            go.AddComponent<SkyNetSDKController>();
        }
        return m_instance;
    }

    void Awake()
    {
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Asks the activity to share a link to WeChat; the result comes back through ShareCallBack.
    /// </summary>
    public void WXShare(AndroidJavaObject activity, int shareType, string title, string filedText, string description, string url)
    {
        activity.Call("WXShare", shareType, title, filedText, description, url);
    }

    /// <summary>
    /// Asks the activity to share a link to QQ; the result comes back through ShareCallBack.
    /// </summary>
    public void QQShare(AndroidJavaObject activity, int shareTo, string appName, string title, string summary, string url)
    {
        activity.Call("QQShare", shareTo, appName, title, summary, url);
    }

    /// <summary>
    /// The login mode number, as a decimal string.
    /// </summary>
    public void LoginSuccess(string mode)
    {
        if (OnLoginSuccess != null)
        {
            OnLoginSuccess(mode);
        }
    }

    /// <summary>
    /// The failed login result as JSON.
    /// </summary>
    public void LoginFaile(string json)
    {
        if (OnLoginFaile != null)
        {
            OnLoginFaile(json);
        }
    }

    /// <summary>
    /// The signed-in account (mode, openId, session, name, icon...) as JSON.
    /// </summary>
    public void LoginCallback(string json)
    {
        if (OnLoginCallback != null)
        {
            OnLoginCallback(json);
        }
    }

    public void GetDeepLinkUrl(string url)
    {
        if (OnGetDeepLinkUrl != null)
        {
            OnGetDeepLinkUrl(url);
        }
    }

    public void GetDeepLinkJsonData(string json)
    {
        if (OnGetDeepLinkJsonData != null)
        {
            OnGetDeepLinkJsonData(json);
        }
    }

    public void ShowBBS_TipCallBack(string json)
    {
        if (OnShowBBS_TipCallBack != null)
        {
            OnShowBBS_TipCallBack(json);
        }
    }

    /// <summary>
    /// "true" when the community page opens, "false" when the player is back in the game.
    /// </summary>
    public void JoinBBS(string isJoin)
    {
        if (JoinBBSEvent != null)
        {
            JoinBBSEvent(isJoin == "true");
        }
    }

    public void ShareCallBack(string isSuccess)
    {
        if (ShareCallBackEvent != null)
        {
            ShareCallBackEvent(isSuccess == "true");
        }
    }

    public void SaveLoaclPhono(string isSuccess)
    {
        if (OnSaveLoaclPhono != null)
        {
            OnSaveLoaclPhono(isSuccess == "true");
        }
    }

    /// <summary>
    /// "blockId|true" or "blockId|false": the ad block and whether its video played to the end.
    /// </summary>
    public void VideoAdCallBack(string result)
    {
        int split = result.LastIndexOf('|');
        if (VideoAdListener != null)
        {
            VideoAdListener(result.Substring(0, split), result.Substring(split + 1) == "true");
        }
    }

    /// <summary>
    /// "true", or the error text to show.
    /// </summary>
    public void BindPhoneNumber(string result)
    {
        if (BindPhoneNumberEvent != null)
        {
            BindPhoneNumberEvent(result);
        }
    }

    /// <summary>
    /// "true" when the code was sent, or the error text to show.
    /// </summary>
    public void GetMessageVerifyCode(string result)
    {
        if (GetMessageVerifyCodeFaileEvent != null)
        {
            GetMessageVerifyCodeFaileEvent(result);
        }
    }

    public void FindPhonePassword(string result)
    {
        if (FindPhonePasswordCallBack != null)
        {
            FindPhonePasswordCallBack(result);
        }
    }

    public void PhoneRegister(string result)
    {
        if (PhoneRegisterCallBack != null)
        {
            PhoneRegisterCallBack(result);
        }
    }

    /// <summary>
    /// The uploaded photo as JSON, or "false".
    /// </summary>
    public void AddPhoto(string json)
    {
        if (AddPhotoJson != null)
        {
            AddPhotoJson(json);
        }
    }

    public void DeletePhoto(string json)
    {
        if (DeletePhotoJson != null)
        {
            DeletePhotoJson(json);
        }
    }

    /// <summary>
    /// The player's photo list as JSON, or "false".
    /// </summary>
    public void DownloadPhoto(string json)
    {
        if (DownloadPhotoJson != null)
        {
            DownloadPhotoJson(json);
        }
    }
}
