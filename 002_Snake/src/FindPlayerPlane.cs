/*
 * Find-player panel: it looks up a player by numeric ID, shows a QR code of the share link, and
 * offers copy and share buttons. Open resets the input, subscribes three handlers and asks for
 * share URLs; Close unsubscribes the same three, so the two must be called in pairs. mFindPlayerID
 * is 0 whenever there is no valid ID. A lookup raises AskFindPlayer, and the result arrives
 * through RefreshFindPlayerId.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Friend;

public class FindPlayerPlane : MonoBehaviour
{
    public GameObject mCopyUrlBtn;
    public GameObject mShareURLBtn;
    public GameObject mCloseBtn;
    public GameObject mCheckPlayerBtn;

    public InputField mFindPlayerInput;

    public RawImage mCodeRawImage;
    public Text mPlayerNameText;
    /// <summary>
    /// A texture that QR code pixels are written into, reused on each redraw.
    /// </summary>
    Texture2D mEncoded;

    /// <summary>
    /// The findPlayer share URL, drawn as the QR code.
    /// </summary>
    string mShareCodeUrl = string.Empty;
    /// <summary>
    /// The URL handed to ShareUI. It starts as the no-network text and is replaced by the mainUI
    /// share URL or a deep-link URL when one arrives.
    /// </summary>
    string mRealyShareUrl = string.Empty;

    public LoadingImgContent mLoadingImg;

    /// <summary>
    /// Zero means no valid ID has been entered.
    /// </summary>
    private ulong mFindPlayerID;

    public GameObject mFristShareObj;

    // 多语言
    public Text mInputFindFriend_text;          // 输入好友ID查找好友
    public Text mFindFriend_Text;               // 查找好友
    public Text mShareFriendBtn_text;           // 分享按钮
    public Text mCopy_Text;                     // 复制
    public Text mQRCode_Title_text;             // 提示玩家ID二维码提示语言

    public void Start()
    {
        // The QR encoder is asked for width × height colours, so its output always fits this
        // 256×256 texture.
        this.mEncoded = new Texture2D(256, 256, TextureFormat.RGB24, false) ;

        MyUIEventListener.AddEventLister(mCopyUrlBtn, my_UiEventType.click, OnCopyUrlBtn);
        MyUIEventListener.AddEventLister(mShareURLBtn, my_UiEventType.click, OnShareURLBtn);
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mCheckPlayerBtn, my_UiEventType.click, OnCheckPlayerBtn);
        MyWidgetEvent.RegisterUIEvent(mFindPlayerInput.gameObject, my_WidgetEvent.inputField_E, InputFindPlayerEnd);
    }

    void InputFindPlayerEnd(object[] arr)
    {
        var str = (string)arr[0];
        if( !string.IsNullOrEmpty(str) )
        {
            // Text that is not an unsigned 64-bit number, such as "12ab", fails the parse. The ID
            // then goes back to 0, the field is cleared and a tip is shown.
            if( !ulong.TryParse(str , out mFindPlayerID) )
            {
                mFindPlayerID = 0; // 非法
                mFindPlayerInput.text = string.Empty;
                MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("非法字符");
            }
        } 
        else
        {
            mFindPlayerID = 0;
        }
    }

    void OnCheckPlayerBtn(GameObject go)
    {
        // A zero ID, whether from empty input or a rejected parse, shows a prompt and sends no
        // request.
        if( mFindPlayerID == 0 )
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("请输入玩家ID");
        }
        else
        {
            mLoadingImg.Open();
            EventManager.Instance.TriggerEvent(EventType.AskFindPlayer, mFindPlayerID);
        }
        // The click is logged whether or not a lookup was sent.
        MySkyNet.OnDlogCustomEvent("searchfriendui-search-click", string.Empty, string.Empty, string.Empty);
    }

    void OnCopyUrlBtn(GameObject go)
    {
        MySkyNet.CopyToClipBoard(GlobalData.playerData.mAwardPlayerID.ToString());
        MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_BUTTON_COPIED"));
    }

    void GetRealyShareUrl()
    {
        GlobalData.playerData.GetCurrentShareUrl((url) => 
        {
            mRealyShareUrl = url;
            // Whichever URL callback arrives last sets mRealyShareUrl.
            mLoadingImg.Close();
        }, eShareType.mainUI);
    }

    void OnShareURLBtn(GameObject go)
    {
        // Shares whatever mRealyShareUrl holds now, which can still be the no-network text.
        var ui = MyWndManager.Instance.Open<ShareUI>(MyWndID.ShareUI, eShareType.findPlayer , mRealyShareUrl );
        ui.SetShowParam(GlobalData.playerData.GetShareName() );
    }

    void OnCloseBtn(GameObject go)
    {
        Close();
    }

    void RefreshFindPlayerId(object obj)
    {
        mLoadingImg.Close();
        FindPlayerId_STC res = (FindPlayerId_STC)obj;
        if( res.exist )
        {
            // A reply for an ID other than the one now entered is ignored. This stops a late reply
            // for an earlier search from opening the wrong player.
            if( mFindPlayerID == res.playerId )
            {
                Close();
                MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, res.playerId, ePlayerInfoShowType.findPlayer);
            }
        }
        else
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText("玩家不存在！");
        }
    }

    void GetDeepLinkUrl( string url)
    {
        mLoadingImg.Close();
        mRealyShareUrl = url;
    }

    void RefreshShareData(object obj)
    {
        mFristShareObj.SetActive(GlobalData.IsCanFristShare(eShareType.findPlayer));
        if (mFristShareObj.activeSelf)
        {
            uTools.uTweenScale uts = mFristShareObj.GetComponent<uTools.uTweenScale>();
            if (uts != null)
            {
                uts.ResetToBeginning();
                uts.Play(true);
            }
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);

        // Paired with the RemoveEventHandel in Close; calling Open twice without Close would
        // subscribe the handler twice.
        EventManager.Instance.RegisteEvent(EventType.RefreshFindPlayerId, RefreshFindPlayerId);

        mFindPlayerInput.text = string.Empty;
        mFindPlayerID = 0;
        mRealyShareUrl = LanguageTextManager.GetString("IDS_SHARE_NO_NETWORK");
        mLoadingImg.Open();

        GlobalData.playerData.GetCurrentShareUrl((url) =>
            {
                // An empty URL returns early, so no QR code is drawn and the mainUI URL is not
                // requested.
                if( string.IsNullOrEmpty(url) )
                {
                    return;
                }
                
                // Asks for the mainUI URL for the share button; that callback closes the loading
                // image.
                GetRealyShareUrl();
                mShareCodeUrl = url;
                // Redraws the QR code from mShareCodeUrl, which is set on the line before.
                RefreshShareAward(null);
            }, eShareType.findPlayer );

        MiroToActivityData xfData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The share button shows only while this activity is available.
        bool isShowShareButton = xfData.isActivityAvaible("10027");
        mShareURLBtn.SetActive(isShowShareButton);

        // Called once now for the current state, then again on every shareDataCallBack.
        RefreshShareData(null);
        EventManager.Instance.RegisteEvent(EventType.shareDataCallBack, this.RefreshShareData);
        SkyNetSDKController.OnGetDeepLinkUrl += GetDeepLinkUrl;
    }

    public void Close()
    {
        gameObject.SetActive(false);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshFindPlayerId, RefreshFindPlayerId);
        EventManager.Instance.RemoveEventHandel(EventType.shareDataCallBack, this.RefreshShareData);
        SkyNetSDKController.OnGetDeepLinkUrl -= GetDeepLinkUrl;
    }

    void RefreshShareAward(object obj)
    {
        // The colours are written row by row into the texture; Apply then uploads them before the
        // texture is shown.
        Color32[] _qrCodeColors = TraceUtil.Encode(mShareCodeUrl, mEncoded.width, mEncoded.height);
        mEncoded.SetPixels32(_qrCodeColors);
        mEncoded.Apply();
        mCodeRawImage.texture = mEncoded;
    }

    public void RefreshView()
    {
        mInputFindFriend_text.text = LanguageTextManager.GetString("IDS_FRIEND_IMPORTTIPS");
        mShareFriendBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_BUTTON_SHARE");
        mCopy_Text.text = LanguageTextManager.GetString("IDS_FRIEND_BUTTON_COPY");
        mQRCode_Title_text.text = LanguageTextManager.GetString("IDS_FRIEND_QRCODETIPS");
        mFindFriend_Text.text = LanguageTextManager.GetString("IDS_FRIEND_BUTTON_SEARCH");

        mPlayerNameText.text = LanguageTextManager.GetString("IDS_FRIEND_QRCODE_UCSHOCK");

    }
}
