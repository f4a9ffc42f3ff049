/*
 * Drives the share-reward window. When it opens, it asks the player data for the current share
 * link. It then shows the link as text, renders it into a 256×256 texture shown in a RawImage, and
 * writes the same image as a PNG under the persistent data folder. The share, save-image and
 * copy-link buttons all need that link to be non-empty, and otherwise show a disconnected tip.
 * Open subscribes to coin-total, share-data, photo-save and video-ad callbacks, and Close removes
 * the same handlers, so each Open should be paired with a Close.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;


public class ShareAwardUI : MyWndBase
{



    public GameObject mCloseBtn;
    public GameObject mShareGameBtn;
    public GameObject mSaveLocalCodeImageBtn;
    public GameObject mCopyUrlBtn;

    public Text mTodayCoinLable;
    public Text mTotalCoinLable;
    public Text mUrlLable;
    public RawImage mCodeImage;
    /// <summary>
    /// Texture for the encoded link. It is created once in Init and overwritten by each
    /// RefreshShareAward, which sizes the encoded pixel array from its width and height.
    /// </summary>
    private Texture2D mEncoded;
    /// <summary>
    /// Together with mFileName, this gives the PNG path that RefreshShareAward writes and that
    /// OnSaveCodeBtn later hands to the native save.
    /// </summary>
    private string mFolder;
    private string mFileName;


    /// <summary>
    /// Stays empty until the GetCurrentShareUrl callback stores a link. Every button handler treats
    /// empty as "no network".
    /// </summary>
    private string mShareCodeUrl = string.Empty;

    #region 广告
    public GameObject mShowAdBtn;
    #endregion


    public override void Init()
    {
        base.Init();
        // The texture is 256×256, RGB24, with no mipmaps. RefreshShareAward passes these
        // dimensions to the encoder, so changing them here also changes the code image's
        // resolution.
        mEncoded = new Texture2D(256, 256, TextureFormat.RGB24, false);
        mFolder = Application.persistentDataPath + "/code";
        mFileName = "code.png";
    }
    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mShareGameBtn, my_UiEventType.click, OnShareGameBtn);
        MyUIEventListener.AddEventLister(mSaveLocalCodeImageBtn, my_UiEventType.click, OnSaveCodeBtn);
        MyUIEventListener.AddEventLister(mCopyUrlBtn, my_UiEventType.click, OnCopyUrlBtn);


        /** 广告 */
        MyUIEventListener.AddEventLister(mShowAdBtn, my_UiEventType.click, OnShowAdBtn);
    }

    private void OnShowAdBtn(GameObject go)
    {
       
        // The video plays only if the SDK reports one ready for this block; otherwise the click
        // does nothing. Volume is muted during playback and reset in VideoAdListener when the
        // result arrives.
        if (MySkyNet.IsVideoAdAvaible(VideoBlockIDConfig.FREE_DIAMOND))
        {
            MySkyNet.PlayVideoAd(VideoBlockIDConfig.FREE_DIAMOND);
            SoundManager.Instance.SetAllVolume(0);

            //dlog
            MySkyNet.OnDlogCustomEvent("ad-click", VideoBlockIDConfig.FREE_DIAMOND, string.Empty, string.Empty);
        }


    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
        // Closing returns to the front screen window.
        MyWndManager.Instance.Open(MyWndID.FrontUI);

    }
    private void OnShareGameBtn(GameObject go)
    {
        //如果是空说明没网

       
        if (string.IsNullOrEmpty(mShareCodeUrl))
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREDISCONNECTED"));
        }
        else
        {
            // Hands the link to the share window together with the main-UI share type.
            MyWndManager.Instance.Open(MyWndID.ShareUI, eShareType.mainUI, mShareCodeUrl);
            //dlog
            MySkyNet.OnDlogCustomEvent("sharegame-click", string.Empty, string.Empty, string.Empty);
        }
       
    }
    private void OnSaveCodeBtn(GameObject go)
    {

        if (string.IsNullOrEmpty(mShareCodeUrl))
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREDISCONNECTED"));
        }
        else
        {
            // Passes the PNG that RefreshShareAward already wrote. The player sees the outcome
            // later, through SaveLoaclPhonoCallBack. The click is logged only when this call
            // returns true.
            if (MySkyNet.AddImageViewTolocal(mFolder + "/" + mFileName))
            {
                //dlog
                MySkyNet.OnDlogCustomEvent("savephoto-click", string.Empty, string.Empty, string.Empty);
            }
           
        }
        
    }
    private void OnCopyUrlBtn(GameObject go)
    {
        if (string.IsNullOrEmpty(mShareCodeUrl))
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREDISCONNECTED"));
        }
        else
        {
            MySkyNet.CopyToClipBoard(mShareCodeUrl);
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREUI_COPYSUCCESS"));
            //dlog
            MySkyNet.OnDlogCustomEvent("copyinvitelink-click", string.Empty, string.Empty, string.Empty);
        }
        

    }
    /// <summary>
    /// Handler for shareCoinCallBack. The payload must be a ShareGetCoin_STC, or the cast throws.
    /// </summary>
    private void UpdateShareGetCoin(object obj)
    {
        ShareGetCoin_STC data = (ShareGetCoin_STC)obj;

        //今天分享获得
        mTodayCoinLable.text = data.todayCoin.ToString();
        //累计获得
        mTotalCoinLable.text = data.totalCoin.ToString();
    }
    /// <summary>
    /// Receives the native save result. It first closes any loading indicator still up, then shows
    /// a localized success or failure tip.
    /// </summary>
    private void SaveLoaclPhonoCallBack(bool isSuccess)
    {
        //当前状态还剩余没有关闭的做下关闭
        CloseLoadingImg();
        if (isSuccess)
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREUI_SAVESUCCESS"));
        }
        else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SHAREUI_SAVEFAIL"));
        }
    }

    #region 广告

    /// <summary>
    /// The ad button is visible only when all three checks pass: the MainShareAdBtn activity switch
    /// (looked up by its enum number as a string), ad readiness, and the player's remaining watch
    /// allowance. The ad-show event is logged each time a call leaves the button visible.
    /// </summary>
    private void RefreshShowAd()
    {
        var mirotoData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        bool flag = mirotoData.isActivityAvaible(((int)eButtonSwitch.MainShareAdBtn).ToString())
            && MySkyNet.IsVideoAdAvaible(VideoBlockIDConfig.FREE_DIAMOND)
            && GlobalData.IsCanWatchAd(VideoBlockIDConfig.FREE_DIAMOND);

        mShowAdBtn.SetActive(flag);

        if (flag)
        {
            //dlog
            MySkyNet.OnDlogCustomEvent("ad-show", VideoBlockIDConfig.FREE_DIAMOND, string.Empty, string.Empty);
        }


    }

    /// <summary>
    /// Results for other ad blocks are ignored. On success it fires CmdWatchAd and records the
    /// watch on the player data; on failure it shows a tip. In both cases it resets the volume and
    /// re-checks the button, which hides it once the allowance or ad readiness runs out.
    /// </summary>
    void VideoAdListener(string blockid, bool isSuccess)
    {

        if (VideoBlockIDConfig.FREE_DIAMOND == blockid)
        {
            if (isSuccess)
            {

                EventManager.Instance.TriggerEvent(EventType.CmdWatchAd, VideoBlockIDConfig.FREE_DIAMOND);


                //服务器记录次数
                GlobalData.playerData.AddOnceWatchAd(VideoBlockIDConfig.FREE_DIAMOND);

                //dlog
                MySkyNet.OnDlogCustomEvent("ad-success", VideoBlockIDConfig.FREE_DIAMOND, string.Empty, string.Empty);

            }
            else
            {
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("播放视频失败!");
            }


            SoundManager.Instance.SetAllVolume(0, true);

            RefreshShowAd();
        }

    }

    #endregion
    /// <summary>
    /// Works from the stored link; the argument is not used. Steps: set the label, encode the link
    /// into a Color32 array matching the texture size, upload it, assign it to the RawImage, then
    /// write the PNG so the save button has a file to pass on.
    /// </summary>
    private void RefreshShareAward(object obj)
    {
        mUrlLable.text = mShareCodeUrl;

        var color32 = TraceUtil.Encode(mShareCodeUrl, mEncoded.width, mEncoded.height);
        mEncoded.SetPixels32(color32);
        // Without Apply, the RawImage would keep showing the previous pixels.
        mEncoded.Apply();
        mCodeImage.texture = mEncoded;

        TraceUtil.SaveLocalFile(mFolder, mFileName, mEncoded.EncodeToPNG());
    }

    public uTools.uTweenRotation mShowAdIconAnim;
    public UnityEngine.UI.Text mTitle_text;
    public UnityEngine.UI.Text mInvite_text;
    public UnityEngine.UI.Text mInviteGetCoin_text;
    public UnityEngine.UI.Text mDes_text;
    public UnityEngine.UI.Text mShareAwardToggle_text;
    public UnityEngine.UI.Text mTodayCoin_text;
    public UnityEngine.UI.Text mTotalCoin_text;
    public UnityEngine.UI.Text mShareGameBtn_text;
    public UnityEngine.UI.Text mExclusiveCodeUrlTitle_text;
    public UnityEngine.UI.Text mSaveLocalPhonoBtn_text;
    public UnityEngine.UI.Text mInviteCodeUrlTitle_text;
    public UnityEngine.UI.Text mCopyLinkBtn_text;
    public GameObject mFristShareObj;
    private void RefreshShareData(object obj)
    {
   

        // The first-share badge shows only while GlobalData allows a first share from the main UI.
        // Each time it is shown, its scale tween restarts from the beginning.
        mFristShareObj.SetActive(GlobalData.IsCanFristShare(eShareType.mainUI));

        if (mFristShareObj.activeSelf)
        {
            var tween = mFristShareObj.GetComponent<uTools.uTweenScale>();
            if (tween != null)
            {
                tween.ResetToBeginning();
                tween.Play(true);
            }
        }

    }
    public override void Open(params object[] param)
    {                       
        base.Open(param);


        //领取过一次/发送点击请求时 都会再次刷新
        EventManager.Instance.TriggerEvent(EventType.shareGetCoin, null);
        EventManager.Instance.RegisteEvent(EventType.shareCoinCallBack, UpdateShareGetCoin);
        EventManager.Instance.RegisteEvent(EventType.shareDataCallBack, RefreshShareData);
        SkyNetSDKController.OnSaveLoaclPhono += SaveLoaclPhonoCallBack;

        SkyNetSDKController.VideoAdListener += VideoAdListener;

        // The loading indicator stays up until the link callback runs.
        ShowLoadingImg();

        GlobalData.playerData.GetCurrentShareUrl((url) =>
        {
            CloseLoadingImg();
            // Returns early only when the link is empty and equal to the stored value. Any other
            // value replaces mShareCodeUrl and redraws the code image and PNG.
            if (string.IsNullOrEmpty(url) && mShareCodeUrl == url)
            {
                return;
            }
            mShareCodeUrl = url;
            RefreshShareAward(null);
            
        }, eShareType.mainUI);
        // Runs right away so the badge reflects the current state without waiting for
        // shareDataCallBack.
        RefreshShareData(null);


        mShowAdIconAnim.ResetToBeginning();
        mShowAdIconAnim.PlayForward();

        RefreshShowAd();


    }

    public override void RefreshView()
    {
        base.RefreshView();

        mTitle_text.text = LanguageTextManager.GetString("IDS_SHAREUI_TITLE");
        mInvite_text.text = LanguageTextManager.GetString("IDS_SHAREUI_SUBTITLE01");
        mInviteGetCoin_text.text = LanguageTextManager.GetString("IDS_SHAREUI_SUBTITLE02");
        // The localized body stores line breaks as a literal backslash-n; they are turned into
        // real newlines here.
        mDes_text.text = LanguageTextManager.GetString("IDS_SHAREUI_MAINBODY").Replace("\\n", "\n");
        mShareAwardToggle_text.text = LanguageTextManager.GetString("IDS_SHAREUI_REWARDPAGE");
        mTodayCoin_text.text = LanguageTextManager.GetString("IDS_SHAREUI_TODAYGET");
        mTotalCoin_text.text = LanguageTextManager.GetString("IDS_SHAREUI_TOTALGET");
        mShareGameBtn_text.text = LanguageTextManager.GetString("IDS_SHAREUI_SHAREBUTTON");
        mExclusiveCodeUrlTitle_text.text = LanguageTextManager.GetString("IDS_SHAREUI_MYQRCODE");
        mSaveLocalPhonoBtn_text.text = LanguageTextManager.GetString("IDS_SHAREUI_SAVETOALBUM");
        mInviteCodeUrlTitle_text.text = LanguageTextManager.GetString("IDS_SHAREUI_MYURL");
        mCopyLinkBtn_text.text = LanguageTextManager.GetString("IDS_SHAREUI_COPYURL");
    }

    public override void Close()
    {
        base.Close();
        
        // Mirrors the subscriptions made in Open. Leaving one out would let a closed window keep
        // receiving events, save results and ad results.
        EventManager.Instance.RemoveEventHandel(EventType.shareDataCallBack, RefreshShareData);
        EventManager.Instance.RemoveEventHandel(EventType.shareCoinCallBack, UpdateShareGetCoin);
        SkyNetSDKController.OnSaveLoaclPhono -= SaveLoaclPhonoCallBack;

        SkyNetSDKController.VideoAdListener -= VideoAdListener;

    }
}
