/*
 * Share window. Open takes the share type, an optional share URL and an optional kill kind. Each
 * share button then checks that the needed app is installed, picks a localized message and title
 * for the current hour, and hands them to the SDK share call. Without a URL, it first takes a
 * screenshot (a kill screenshot for kinds other than nor) and shares from its callback. With a
 * URL, it posts a signed short-URL request and shares the short URL, or the original one if the
 * server refuses. The SDK's share result comes back through ShareCallBack, which Init subscribes.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class ShareUI : MyWndBase
{
    public GameObject mCloseBtn;
    public uTweenPosition mTweenPostion;
    public GameObject[] mShareBtns;
    private string mShareUrl;
    /// <summary>
    /// Which screenshot to take; reset to nor on every Open.
    /// </summary>
    private GameOverShareUIController.eKill _ks;

    /// <summary>
    /// Format arguments for the share title; Open clears them, so SetShowParam has to be called
    /// after Open to take effect.
    /// </summary>
    private object[] mShowParams;

    public Text mQQ_text;
    public Text mWx_text;
    public Text mPYQ_text;
    public Text mQZ_text;


    private eShareType mCurrentShareType;
    private LoginMode mLoginState;
    public Texture2D mIcon;

    private string mEncryptUrl = "https://share.example/";



    public override void Init()
    {
        base.Init();
        mTweenPostion.enabled = false;
        gameObject.SetActive(false);

        // The share callback is a static event, subscribed once at init; it receives results for
        // whichever share this window last started.
        SkyNetSDKController.ShareCallBackEvent += ShareCallBack;
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn, true);
        // Every share button gets the same handler, and OnShareBtn finds which one was pressed by
        // its index in mShareBtns.
        for (int i=0;i<mShareBtns.Length;i++)
        {
            MyUIEventListener.AddEventLister(mShareBtns[i], my_UiEventType.click, OnShareBtn, true);
        }
    }
    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    public override void RefreshView()
    {
        base.RefreshView();
        mQQ_text.text = LanguageTextManager.GetString("IDS_SHAREUI_QQFRIEND");
        mWx_text.text = LanguageTextManager.GetString("IDS_SHAREUI_WXFRIEND");
        mPYQ_text.text = LanguageTextManager.GetString("IDS_SHAREUI_WXMOMENTS");
        mQZ_text.text = LanguageTextManager.GetString("IDS_SHAREUI_QZONE");
    }

    /// <summary>
    /// Scans the share message table for the first entry that matches on three counts. Its hour
    /// range must contain the current local hour (minHour inclusive, maxHour exclusive). Its type
    /// must match the current share type. Its shareTpe must match the chosen channel: 0 for qq or
    /// qaZone, 1 for wx or pyq. For example, an entry from 8 to 12 matches at 11:59 but not at
    /// 12:00. If nothing matches, message and title keep the defaults the caller passed in.
    /// </summary>
    void GetCurrentHourMessage(ref string message,ref string title)
    {
        DateTime dt = DateTime.Now;
        ShareMessageEntry[] messages = ConfigContainer.Instance.GetScriptableObject<ShareMessageDataBase>(eConfigType.sharaMessage).dataTable;
        for (int i=0;i<messages.Length;i++)
        {
            if (messages[i].minHour<=dt.Hour && messages[i].maxHour> dt.Hour && (int)mCurrentShareType == messages[i].type)
            {
                if ( ((int)mLoginState == (int)LoginMode.qq || mLoginState == LoginMode.qaZone ) && messages[i].shareTpe == 0 ||
                    ( mLoginState == LoginMode.wx || mLoginState == LoginMode.pyq) && messages[i].shareTpe == 1)
                {
                    // A random message and a random title are picked independently; an entry with
                    // an empty messages or title array would throw here.
                    int index = UnityEngine.Random.Range(0, messages[i].messages.Length);
                    message = LanguageTextManager.GetString(messages[i].messages[index]);
                    
                    index = UnityEngine.Random.Range(0, messages[i].title.Length);
                    title= LanguageTextManager.GetString(messages[i].title[index]);

                    // Titles may hold format placeholders, which are filled from the parameters
                    // given to SetShowParam.
                    if (mShowParams!=null)
                    {
                        title = string.Format(title, mShowParams);
                    }
                    break;
                }
            }
        }
    }
    void OnShareBtn(GameObject go)
    {
       // The button index doubles as the channel: 0 and 1 need QQ, 2 and 3 need WeChat, and the
       // index is cast to LoginMode below. A missing app shows a tip and stops without sharing.
       for (int i=0;i<this.mShareBtns.Length;i++)
        {
            if (this.mShareBtns[i] == go)
            {
                if (i==2 || i == 3)
                {
                    if (!MySkyNet.isInstalledWeChat())
                    {
                        MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREUI_NOWECHAT"));
                        break;
                    }
                }
                if (i==0||i==1)
                {
                    if(!MySkyNet.isInstalledQQ())
                    {
                        MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREUI_NOQQ"));
                        break;
                    }
                }
                mLoginState = (LoginMode) i ;
                string message = LanguageTextManager.GetString("IDS_SHAREMESSAGE");
                string title = LanguageTextManager.GetString("IDS_SHARETITLE");
                GetCurrentHourMessage(ref message, ref title);



                // Without a URL from Open there is nothing to shorten, so the share goes out from
                // the screenshot callback, with the window's icon as the image.
                if (string.IsNullOrEmpty( mShareUrl))
                {
                   Action<Texture2D> call = (Texture2D tex) => {
                       Msdk_SkyNet.Instance.ShareUrl(mLoginState, title, message, mShareUrl, mIcon.EncodeToJPG());
                   };

                    
                    if(_ks== GameOverShareUIController.eKill.nor)
                    {
                      ScreenShot.Instance.OpenScreenShot(call);
                    }
                    else
                    {
                        ScreenShot.Instance.OpenKillScreenShot(_ks, call);
                    }
                }
                else
                {
                    AskEncryptUrl((LoginMode)i, message, title);
                }
                
                break;
            }
        }
    }

    void AskEncryptUrl(LoginMode mode, string meesage, string title)
    {
        ShowLoadingImg();

        Hashtable data = new Hashtable();
        //加密url
        string url = mShareUrl;
        url = WWW.EscapeURL(url, System.Text.Encoding.UTF8);

        //sign
        data.Add("action", "shorturl");
        data.Add("url", url.ToLower());
        data.Add("game_id", MySkyNet.GameId());
        data.Add("appkey", MySkyNet.GetAppKey());
        string platform = string.Empty;
        if (GlobalData.TerminalType == 1)
        {
            platform = "Android";
        }
        else if (GlobalData.TerminalType == 2)
        {
            platform = "iOS";
        }
        platform = "iOS";
        data.Add("platform", platform);
        LoginData loginData = GlobalData.playerData.GetLoginData(GlobalData.playerData.mLonginMode);
        data.Add("open_id", loginData.openID);
        data.Add("scene", "活动");
        if (mode == LoginMode.qaZone || mode == LoginMode.qq)
        {
            data.Add("share_platform", "QQ");
        }
        else
        {
            data.Add("share_platform", "WX");
        }
        // The sign is an MD5 of the normalized parameters plus a key suffix, then upper-cased. It
        // is computed over the escaped, lower-cased URL; only after signing is the url entry
        // replaced by the raw share URL that is actually posted.
        string sign = TraceUtil.normalizeParameters(data, false);
        sign += "secret_key=YOUR_SECRET_KEY";
        sign = TraceUtil.GetMD5Hash(sign);

        data.Add("sign", sign.ToUpper());
        data["url"] = mShareUrl;

        // An empty response only closes the loading image, and nothing is shared. Code "0" shares
        // the returned short url; any other code falls back to the original share URL.
        Action<string> call = (string jsons) => {
            if (string.IsNullOrEmpty(jsons))
            {
                CloseLoadingImg();
                return;
            }
            Hashtable ht = JsonMapper.ToObject<Hashtable>(jsons);
            if ( ht["code"].ToString()=="0")
            {
                Msdk_SkyNet.Instance.ShareUrl(mode, title, meesage, ht["url"].ToString(), mIcon.EncodeToJPG());
            }
            else
            {
                Msdk_SkyNet.Instance.ShareUrl(mode, title, meesage, mShareUrl, mIcon.EncodeToJPG());
            }
        
            CloseLoadingImg();
        };
        DatacontrollerMgr.Instance.PostMessage(mEncryptUrl, data, call, 3);



    }




    public void SetShowParam(params object[] param)
    {
        this.mShowParams = param;
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        mTweenPostion.ResetToBeginning();
        mTweenPostion.Play(true);
        // Every Open resets the URL, kill kind and show parameters, so values from an earlier open
        // never carry over; param[0] must be present and hold an int share type.
        mShareUrl = string.Empty;
        this._ks = GameOverShareUIController.eKill.nor;

        mCurrentShareType = (eShareType)((int)param[0]);
        if (param.Length > 1)
        {
            mShareUrl  =  (string)param[1];
        }

        if (param.Length>2)
        {
            _ks = (GameOverShareUIController.eKill)((int)param[2]);
        }
        mShowParams = null;

        MySkyNet.OnDlogCustomEvent("sharemodeselect-show", ((int)mCurrentShareType).ToString(), string.Empty, string.Empty);
        CloseLoadingImg();
    }


    void  ShareCallBack(bool isSucccess)
    {
        if (isSucccess == true)
        {
            MySkyNet.OnDlogCustomEvent("sharesuccess-show", ((int)mCurrentShareType).ToString(), mLoginState.ToString(), string.Empty);
            // Only shares that had a URL report success back to the game through
            // CmdShareTypeSuccess, with the share type as a byte.
            if (!string.IsNullOrEmpty(mShareUrl))
            {
                EventManager.Instance.TriggerEvent(EventType.CmdShareTypeSuccess, (byte)mCurrentShareType);
            }
        }
    }

    public override void Close()
    {
        // Resetting the tween before closing leaves the window at the tween's start position while
        // hidden.
        mTweenPostion.ResetToBeginning();
        base.Close();
    }
}
