/*
 * Wraps MSDK as a lazily created singleton. Init subscribes handlers to MsdkEvent and then
 * initialises the platform. Login starts a QQ, WeChat, guest or local-record sign-in, and ShareUrl
 * sends links to QQ or WeChat scenes. A successful QQ or WeChat login starts a query for the
 * player's own profile, and the reply comes back through the relation event. The shared field
 * mPlayerRelationState tells HandlePlayerLoginInfo whether that reply is the player's profile,
 * forwarded as JSON to SkyNetSDKController, or a friend list, handed to FriendData. Other events
 * update the loginState and message strings, log, or report share and download results.
 */
using UnityEngine;
using System.Collections;

/// SkyNet SDK 基于 Tencent Msdk 集成
public class Msdk_SkyNet
{
	/// <summary>
	/// Single shared instance, created on the first read of Instance and never reset afterwards.
	/// </summary>
	private static Msdk_SkyNet _instance;

	/// <summary>
	/// Decides how the next relation-event reply is routed; it is set just before each profile or
	/// friend query.
	/// </summary>
	private enum ePlayerRelationState
	{
		playerInfo = 0, //玩家自己的信息
		friendInfo = 1, //关系链获取的信息
	}

	private Vector2 scrollPosition = Vector2.zero;
	private float scrollVelocity;
	private float inertiaDuration = 0.5f;
	private float timeTouchPhaseEnded;
	private Vector2 lastDeltaPos;

	public Font myFont;
	/// <summary>
	/// These initialisers read Screen.width when the instance is constructed; a 1080-pixel-wide
	/// screen gives 1080/20 = 54, 1080/28 = 38 and 1080/24 = 45.
	/// </summary>
	int fontSize = Screen.width / 20;
	int messageFontSize = Screen.width / 28;
	int buttonFontSize = Screen.width / 24;
	GUIStyle messageStyle;
	GUIStyle buttonStyle;
	
	/// <summary>
	/// Status text written by the login and wake-up handlers; it starts in the not-signed-in state.
	/// </summary>
	private string loginState = "未登录";
	private string message = string.Empty;
	private bool isClickable = true;
	
	//差异账户Window
	private string[] toolbarInfo = { "QQ", "微信", "公告", "其他" };
	/// <summary>
	/// Set by the wake-up handler when it reports a differing account; nothing in this class sets
	/// it back to false.
	/// </summary>
	private bool isShowDiffAcount = false;
	private int toolbarID = 0;
	private int diffAcountWindowWidth = 0;
	private int diffAcountWindowHeight = 0;

	//share
	private string inputText = string.Empty;
	private string imgLocalUrl = string.Empty;
	string androidSdcard = string.Empty;
  
	/// <summary>
	/// Folder and file name under persistentDataPath for the cached QQ share image; Init and
	/// ShareUrl both build the same path from them.
	/// </summary>
	string sdkQQ_Floder = "QQMinImage";
	string sdkQQ_fileName = "Icon.png";
	/// <summary>
	/// Init fills this with the local path of the cached QQ image, not a network address.
	/// </summary>
	string imgNetUrl = string.Empty;
	private WWW loadImg;

	/// <summary>
	/// Defaults to playerInfo, so a relation reply that arrives before any query is treated as the
	/// player's own profile.
	/// </summary>
	ePlayerRelationState mPlayerRelationState = ePlayerRelationState.playerInfo;

	/// <summary>
	/// Init reads whether the QQ image file already exists, and ShareUrl sets this after writing
	/// the file, so each instance writes the image at most once.
	/// </summary>
	bool isExistQQ_Image = false;
	public Msdk_SkyNet(){

	}
	/// <summary>
	/// Creates the instance on first access; every later read returns the same object.
	/// </summary>
	public static Msdk_SkyNet Instance
	{
		get
		{			
			if(_instance == null){
				_instance = new Msdk_SkyNet ();
			}
          
			return _instance;
		}
	}
	/// <summary>
	/// Handles every relation-event reply. Replies with a nonzero flag are dropped, so neither the
	/// login callback nor FriendData hears about a failed query.
	/// </summary>
	void HandlePlayerLoginInfo(Msdk.RelationRet ret)
	{
		if (ret.flag != 0)
		{
			return;
		}
       
		if (mPlayerRelationState == ePlayerRelationState.playerInfo)
		{
            // The mode reported to the game comes from the stored login record and stays nor when
            // that platform is neither QQ nor WeChat.
            LoginMode currentType = LoginMode.nor;

            System.Collections.Hashtable loginType = new System.Collections.Hashtable();
            Msdk.LoginRet login = Msdk.WGPlatform.Instance.WGGetLoginRecord();
            if (login.platform == (int)Msdk.ePlatform.ePlatform_QQ)
            {
                currentType = LoginMode.qq;
            }
            else if (login.platform == (int)Msdk.ePlatform.ePlatform_Weixin)
            {
                currentType = LoginMode.wx;
            }

            //登录成功回调
            loginType.Add("mCurrentType", (int)currentType);
            loginType.Add("myOpenId", login.open_id);
            loginType.Add("myGameId", MySkyNet.GameId());
            loginType.Add("mySessionId",login.GetAccessToken());
            // Icon, nickname and gender are taken from the first person in the reply.
            loginType.Add("myIconUrl", ret.persons[0]._pictureMiddle);
            loginType.Add("myNickname", ret.persons[0].nickName);
            loginType.Add("myGender", ret.persons[0].gender);

            // The game gets two calls in this order: first the whole hashtable as JSON, then the
            // mode number alone as a decimal string.
            SkyNetSDKController.SharedInstance().LoginCallback(LitJson.JsonMapper.ToJson(loginType));
            SkyNetSDKController.SharedInstance().LoginSuccess(((int)currentType).ToString());
		}
		else if (mPlayerRelationState == ePlayerRelationState.friendInfo)
		{
            // Friend replies are passed whole to the game's FriendData store.
            FriendData _friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
            _friendData.AcceptMsdkRelationInfo(ret);
		}		
	}
    //被动调用
    public void GetFriendInfo()
    {
        // Picks the friend query that matches the platform of the stored login; for any other
        // platform, guest included, nothing is queried and the routing state stays as it was.
        Msdk.LoginRet login = Msdk.WGPlatform.Instance.WGGetLoginRecord();
        if (login.platform == (int)Msdk.ePlatform.ePlatform_QQ)//qq
        {
            // The state must be set before the query, because the reply arrives through
            // RelationEvent and is routed by this value.
            mPlayerRelationState = ePlayerRelationState.friendInfo;
            Msdk.WGPlatform.Instance.WGQueryQQGameFriendsInfo();
        }
        else if (login.platform == (int)Msdk.ePlatform.ePlatform_Weixin)//wx
        {
            mPlayerRelationState = ePlayerRelationState.friendInfo;
            Msdk.WGPlatform.Instance.WGQueryWXGameFriendsInfo();
        }	
    }
	/// <summary>
	/// Subscribes lambdas with +=, so every call adds another full set and each event would then
	/// run its handler once per call; Init calls it once.
	/// </summary>
	private void RegisteredEvent()
    {
          
        //登录回调
        Msdk.MsdkEvent.Instance.LoginEvent += (Msdk.LoginRet ret) => {
			Debug.LogError("LoginEvent = " + ret.ToString());    
			// A nonzero flag sends the serialised LoginRet to LoginFaile and returns, so no
			// profile query starts.
			if (ret.flag !=0)
			{
                //登录验证失败回调
                SkyNetSDKController.SharedInstance().LoginFaile(LitJson.JsonMapper.ToJson(ret));
				return;
			}
            // For WeChat and QQ the login is not reported to the game yet; the profile query's
            // reply, handled in HandlePlayerLoginInfo, completes it. A guest login only changes
            // the status text here.
            int platform = ret.platform;
            if (platform == (int)Msdk.ePlatform.ePlatform_Weixin)
            {
                mPlayerRelationState = ePlayerRelationState.playerInfo;
                Msdk.WGPlatform.Instance.WGQueryWXMyInfo();
            }
            else if (platform == (int)Msdk.ePlatform.ePlatform_QQ)
            {
                mPlayerRelationState = ePlayerRelationState.playerInfo;
                Msdk.WGPlatform.Instance.WGQueryQQMyInfo();
            }
            else if (platform == (int)Msdk.ePlatform.ePlatform_Guest)
            {
                loginState = "大厅登陆成功";
            }
            else if (platform == (int)Msdk.ePlatform.ePlatform_PengyouQuan)
            {

            }
        };

        //拉起微端回调
        Msdk.MsdkEvent.Instance.WakeupEvent += (Msdk.WakeupRet ret) => {
            Debug.Log("WakeupEvent = " + ret.ToString());
			// Flags 0 and 3004 are both treated as a successful wake-up and only set the status
			// text. Flag 3002 is ignored, 3003 opens the differing-account window, 3001 asks for a
			// new login, and any other flag shows flag and desc and logs out.
			if (ret.flag == 0 || ret.flag == 3004) {
				if (ret.platform == (int)Msdk.ePlatform.ePlatform_Weixin) {
					loginState = "微信登陆成功";
				} else if (ret.platform == (int)Msdk.ePlatform.ePlatform_QQ) {
					loginState = "QQ登陆成功";
				} else if (ret.platform == (int)Msdk.ePlatform.ePlatform_Guest) {
					loginState = "大厅登陆成功";
				}
			} else if (ret.flag == 3002)
            {
                return;
            } 
            else if(ret.flag == 3003){
                Debug.Log("diff account");
                isShowDiffAcount = true;
                message = "异账号！";							
			}else if (ret.flag == 3001){
				loginState = "登录失败";
				message = "请重新登录";
			}else {
				loginState = "未登录";
				message = "OnWakeupNotify    flag : " + ret.flag + "\ndesc : " + ret.desc;
				Msdk.WGPlatform.Instance.WGLogout();
			}
        };

        //收集额外崩溃信息回调
        Msdk.MsdkEvent.Instance.CrashReportMessageEvent += () =>
        {
            // The returned text is what MSDK receives when it collects extra crash information,
            // and it includes the SDK version.
            return "Report extra message when crash happened. MSDK version : " + Msdk.WGPlatform.Version;
        };

        //收集额外崩溃信息回调
        Msdk.MsdkEvent.Instance.CrashReportDataEvent += () =>
        {
            string message = "Report extra data when crash happened. MSDK version : " + Msdk.WGPlatform.Version;
            // The data variant turns a similar message into bytes using Encoding.Default.
            byte[] msg = System.Text.Encoding.Default.GetBytes(message);
            return msg;
        };


        //实名防沉迷成功回调
        Msdk.MsdkEvent.Instance.RealNameAuthEvent += (Msdk.RealNameAuthRet authRet) => {
            Debug.Log(authRet.ToString());
            if (authRet.flag == 0)
            {
                //实名防沉迷验证通过，可根据游戏里面的纪录查询是否成年

            }
            else
            {
                switch (authRet.errorCode)
                {  
                    case (int)Msdk.eEXCEPTION.eExceptionIDInvalidity:
                        //验证失败，玩家无法进入游戏，游戏引导玩家退出
                        break;
                    case (int)Msdk.eEXCEPTION.eExceptionIDIdentityExpire:
                        //验证失败，玩家无法进入游戏，游戏引导玩家通过渠道重新验证
                        break;
                    case (int)Msdk.eEXCEPTION.eExceptionIDinfoIncomplete:
                        //验证失败，玩家无法进入游戏，游戏引导玩家退出
                        break;
                    default:
                        break;
                }
            }
        };

        //分享回调
        Msdk.MsdkEvent.Instance.ShareEvent += (Msdk.ShareRet ret) => {
            message = ret.ToString();
			// The game receives the share result only as the string "true" or "false", while the
			// full ShareRet text goes to message.
			if(ret.flag == 0){
				SkyNetSDKController.SharedInstance().ShareCallBack("true");
			}else{
				SkyNetSDKController.SharedInstance().ShareCallBack("false");
			}
        };

        //关系链回调
        Msdk.MsdkEvent.Instance.RelationEvent += (Msdk.RelationRet ret) => {

            // Own-profile and friend replies both come through this one event, so
            // HandlePlayerLoginInfo relies on mPlayerRelationState to tell them apart.
            HandlePlayerLoginInfo(ret);           
        };

        //附近的人回调
        Msdk.MsdkEvent.Instance.NearbyEvent += (Msdk.RelationRet ret) => {
            // This handler and the following ones, up to the QQ group-key query, only log the
            // reply and copy it into message.
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0) {

            }
        };

        //LBS回调
        Msdk.MsdkEvent.Instance.LocateEvent += (Msdk.LocationRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }					
        };

        //反馈回调
        Msdk.MsdkEvent.Instance.FeedbackEvent += (int flag, string desc) => {
            Debug.Log ("flag : " + flag + "; desc : " + desc);
            message = "flag : " + flag + "; desc : " + desc;
        };
        
        //创建微信群回调
        Msdk.MsdkEvent.Instance.CreateWXGroupEvent += (Msdk.GroupRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }					
        };

        //查询分组信息
        Msdk.MsdkEvent.Instance.QueryGroupEvent += (Msdk.GroupRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }				
        };

        //加入微信群
        Msdk.MsdkEvent.Instance.JoinWXGroupEvent += (Msdk.GroupRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }				
        };

        //添加卡券回调
        Msdk.MsdkEvent.Instance.AddWXCardEvent += (Msdk.CardRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }				
        };
        
        //绑定QQ群回调
        Msdk.MsdkEvent.Instance.BindGroupEvent += (Msdk.GroupRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }				
        };

        //取消绑定QQ群回调
        Msdk.MsdkEvent.Instance.UnbindGroupEvent += (Msdk.GroupRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0){

            }				
        };

        //查询Q群密钥支持
        Msdk.MsdkEvent.Instance.QueryQQGroupKeyEvent += (Msdk.GroupRet ret) => {
            Debug.Log (ret.ToString ());
            message = ret.ToString ();
            if (ret.flag == 0) {

            }				
        };

		//检查更新
		Msdk.MsdkEvent.Instance.CheckUpdateEvent += (long newApkSize, string newFeature, long patchSize, int status, string updateDownloadUrl, int updateMethod) => {
			Debug.Log("newApkSize : " + newApkSize + "; newFeature : " + newFeature + "; patchSize : " + patchSize + "; updateDownloadUrl : " + updateDownloadUrl);
			// updateMethod is read only on a successful status; a method other than the three
			// listed leaves message unchanged.
			if (status == (int)Msdk.eUpdateStatus.eUpdateStatusSuccess)
			{
				if (updateMethod == (int)Msdk.eUpdateMethod.eUpdateMethodNone)
				{
					//无更新包，不显示更新提示
					message = "无更新包";
				}
				else if (updateMethod == (int)Msdk.eUpdateMethod.eUpdateMethodFullDownload)
				{
					message = "可进行全量更新, url=" + updateDownloadUrl + ", newApkSize=" + newApkSize + ", patchSize=" + patchSize;
				}
				else if (updateMethod == (int)Msdk.eUpdateMethod.eUpdateMethodPatchDownload)
				{
					message = "可进行增量更新, url=" + updateDownloadUrl + ", newApkSize=" + newApkSize + ", patchSize=" + patchSize;
				}
			}
			else
			{
				message = status + " : 查询失败";
			}
		};
		
		//下载apk包的进度
		Msdk.MsdkEvent.Instance.DownloadAppProgressEvent += (long receiveDataLen, long totalDataLen) => {
			Debug.Log("receiveDataLen : " + receiveDataLen + "; totalDataLen : " + totalDataLen);
			// Multiplies before dividing so that integer division yields a whole percent;
			// 3,500,000 of 10,000,000 bytes gives 350,000,000 / 10,000,000 = 35.
			long progress = (receiveDataLen * 100 / totalDataLen);
			message = "下载中，已完成 " + progress + "%";
		};
		
		//下载apk包的状态回调
		Msdk.MsdkEvent.Instance.DownloadAppStateEvent += (int state, int errorCode, string errorMsg) => {
			Debug.Log("state : " + state + "; errorCode : " + errorCode + "; errorMsg : " + errorMsg);
			// Success is judged by errorCode alone; state is only logged.
			if (errorCode == 0)
			{
				message = "下载完成";
			}
			else
			{
				message = "下载失败";
			}
		};

		//下载apk包的进度【由于应用宝7.5.3以下插件不支持显示进度，因此下载应用宝时只通过状态回调来看是否下载成功】
		Msdk.MsdkEvent.Instance.DownloadYYBProgressEvent += (string url, long receiveDataLen, long totalDataLen) => {
			Debug.Log("Download YYB url is " + url);
			Debug.Log("receiveDataLen : " + receiveDataLen + "; totalDataLen : " + totalDataLen);
			// Same whole-percent calculation as the app download progress.
			long progress = (receiveDataLen * 100 / totalDataLen);
			message = "下载中，已完成 " + progress + "%";
		};

		//下载apk包的状态回调【由于应用宝7.5.3以下插件不支持显示进度，因此下载应用宝时只通过状态回调来看是否下载成功】
		Msdk.MsdkEvent.Instance.DownloadYYBStateEvent += (string url, int state, int errorCode, string errorMsg) => {
			Debug.Log("Download YYB url is " + url);
			Debug.Log("state : " + state + "; errorCode : " + errorCode + "; errorMsg : " + errorMsg);
			// As with the app download, only errorCode decides which message is shown.
			if (errorCode == 0)
			{
				message = "下载完成";
			}
			else
			{
				message = "下载失败";
			}
		};
    }
	

	//注销登录
	public void LoginOut(){		
		// Only asks MSDK to log out; loginState and mPlayerRelationState are not changed here.
		Msdk.WGPlatform.Instance.WGLogout();		
	}
    /// <summary>
    /// Registers the handlers before MSDK initialises, so events raised during or right after
    /// initialisation already find them.
    /// </summary>
    public void Init(){
        RegisteredEvent();
        Msdk.WGPlatform.SetPCDebug (false);     
		Msdk.WGPlatform.Instance.Init();    

		// Records whether the cached QQ image exists and stores its full path; ShareUrl writes the
		// file on the first QQ share if it was missing.
		isExistQQ_Image = TraceUtil.IsExistsFile (Application.persistentDataPath + "/" + sdkQQ_Floder + "/", sdkQQ_fileName);
		imgNetUrl = Application.persistentDataPath + "/" + sdkQQ_Floder + "/" + sdkQQ_fileName;     
	}
		
	/// <summary>
	/// Checks whichever platform is passed in, not only WeChat.
	/// </summary>
	public bool IsWXPlatformInstalled(Msdk.ePlatform platform)
    {
        return Msdk.WGPlatform.Instance.WGIsPlatformInstalled(platform);
    }
    
	public void WGQrCodeLogin(Msdk.ePlatform platform)
    {
        Msdk.WGPlatform.Instance.WGQrCodeLogin(platform);
    }
    
	/// <summary>
	/// Chooses the MSDK login call for the mode; results arrive later through LoginEvent. Any other
	/// mode, such as nor, qaZone or pyq, starts nothing.
	/// </summary>
	public void Login(LoginMode mode){
      
		Debug.LogError("Loginmode = "+mode);
        switch(mode)
        {
	        case LoginMode.auto:
				Msdk.WGPlatform.Instance.WGLoginWithLocalInfo();
				break;
	        case LoginMode.qq:
				Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_QQ);
				break;
	        case LoginMode.wx:
				// When the WeChat app is not installed, this falls back to a QR-code login.
				if(!Instance.IsWXPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin)){
					Instance.WGQrCodeLogin(Msdk.ePlatform.ePlatform_Weixin);	
				}else{
					Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_Weixin);
				}
				break;
	        case LoginMode.yk:
				Msdk.WGPlatform.Instance.WGLogin(Msdk.ePlatform.ePlatform_Guest);
				break;
        }
	}
	
	//信息分享
	public void ShareUrl(LoginMode shareMode, string title, string desc, string targetUrl,byte[] imgData)
	{	
		// qq and qaZone share to QQ, as a chat session or QZone; pyq and wx share to WeChat, as
		// timeline or session; any other mode sends nothing.
		if (shareMode == LoginMode.qq || shareMode == LoginMode.qaZone)
		{
			Msdk.eQQScene scene = Msdk.eQQScene.QQScene_None;
			if (shareMode == LoginMode.qaZone){
				scene = Msdk.eQQScene.QQScene_QZone;
			}else{
				scene = Msdk.eQQScene.QQScene_Session;
			}
			// The first QQ share writes imgData to the cache file; later QQ shares reuse that file
			// and ignore their own imgData.
			if(!isExistQQ_Image){
				TraceUtil.SaveLocalFile(Application.persistentDataPath + "/" + sdkQQ_Floder + "/",sdkQQ_fileName, imgData);
				isExistQQ_Image = true;
			}		
			// QQ receives the cached image's path and the path's character count, not the image
			// bytes.
			Msdk.WGPlatform.Instance.WGSendToQQ(scene, title, desc, targetUrl, imgNetUrl, imgNetUrl.Length);
		}
		
		if(shareMode == LoginMode.pyq || shareMode == LoginMode.wx)
		{
			Msdk.eWechatScene scene = Msdk.eWechatScene.WechatScene_Session;
			if (shareMode == LoginMode.pyq){
				scene = Msdk.eWechatScene.WechatScene_Timeline;
			}else{
				scene = Msdk.eWechatScene.WechatScene_Session;
			}
			// WeChat receives the raw bytes and their length directly, along with a fixed media
			// tag string.
			Msdk.WGPlatform.Instance.WGSendToWeixinWithUrl(scene, title, desc, targetUrl, "MSG_SHARE_MOMENT_BEST_SCORE", imgData, imgData.Length, string.Empty);
		}
	}
	
	
}
