/*
 * Wraps the Android activity that hosts Unity so game code can reach native features through
 * static calls. Awake must run first: it creates productCallBackList and caches currentActivity,
 * and most other methods then invoke Java methods on that activity by name through
 * AndroidJavaObject.Call, passing their arguments straight through. Each method first checks
 * IsEnabled, which is true only on Android or iPhone players; otherwise it returns a fixed
 * fallback value or does nothing. A few calls go through Msdk.WGPlatform or SkyNetSDKController
 * instead of the activity. A product list parsed from JSON is kept in hwProductList so later code
 * can test whether it is ready or look up products by id.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.IO;
using System;

public class MySkyNet
{
    public static string API_KEY = "YOUR_API_KEY";
    public static string API_SECRET = "YOUR_API_SECRET";
    public static int checkingData = 17529;

    private static bool isDebugMode = true;
    private static string appkeyID = "YOUR_APP_KEY_ID";
    //产品名
    private const string gameName = "MusicDash";

    /// <summary>
    /// Created in Awake only on an enabled platform, so it stays null in the editor and on desktop
    /// players.
    /// </summary>
    public static ArrayList productCallBackList;

    //control current director
    private static AndroidJavaObject currentActivity;

    public static bool isPurchaseComplete = false;
    public static bool isPlayerCheat = false;

    /// <summary>
    /// Null until SetupHuaweiProductList parses a list; IsHuaweiProductListReady and GetProductByID
    /// both treat null as no list loaded yet.
    /// </summary>
    public static HuaweiProductList hwProductList;

    //External
    public static void Awake() {
        //if not enable, return
        if (!IsEnabled()) {
            return;
        }

        // Reached only on an enabled platform, so this list and currentActivity stay null
        // elsewhere. That is why every bridge method below checks IsEnabled before touching them.
        productCallBackList = new ArrayList();

        //load the classs first
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (null == player) {
            Debug.LogError("class null");
        }
        Debug.Log(player.ToString());

        //load the activity then
        currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        // Fetched once here and reused by every later Call in this class, so on device Awake must
        // run before any other bridge method or those calls hit a null field.
        if (null == currentActivity) {
            Debug.LogError("activity null");
        }
        Debug.Log(currentActivity.ToString());
    }

    public static void Init() {
        //if not enable, return
        if (!IsEnabled()) {
            return;
        }
        // Forwards to the activity's init method with no arguments; it depends on Awake having
        // cached currentActivity first.
        currentActivity.Call("init");
        Debug.Log("skynet initend");
    }

    /// <summary>
    /// Returns only China or None, so callers that compare the result against other values, such as
    /// HuaweiOverSea in IsHuaweiProductListReady, never match with this code.
    /// </summary>
    public static SDKPlatformType GetSDKPlatformType() {
        //use platform name to represent type, distinguish the category in c#
        if (!IsEnabled()) {
            return SDKPlatformType.None;
        }
        return SDKPlatformType.China;
    }

    public static void Login(int type, bool isDelete = false) {
        //type =0 -> normal
        //type = 8 -> admin account
        //type = 9 -> change account
        //if not enable, return
        if (!IsEnabled()) {
            return;
        }
        // The int type is passed through unchanged as a Java int, so the codes listed above go to
        // the activity's Login method as-is.
        currentActivity.Call("Login", type);
    }

    public static void OpenLocalPhono() {
        //if not enable, return
        if (!IsEnabled()) {
            return;
        }
        // Nothing is returned here; any result of the OpenLocalPhoto call has to come back through
        // the activity.
        currentActivity.Call("OpenLocalPhoto");
    }

	//Share
	public static void Share(string message, string title, Texture2D tex, string url, int type, byte[] iconArr){
        if (!IsEnabled()) {
            return;
        }
        // A supplied texture is encoded to JPEG bytes here, so the Java side receives a byte array
        // rather than a Unity object. Without one, null fills that slot. The activity receives
        // title before message, the reverse of this method's parameter order.
        if (null != tex)
        {
            currentActivity.Call("share", title, message, tex.EncodeToJPG(), url, type, iconArr);
        }
        else
        {
            currentActivity.Call("share", title, message, null, url, type, iconArr);
        }
	}

	public static bool AddImageViewTolocal(string imageName)
	{
        if (!IsEnabled()) {
            return false;
        }
        // Returns the activity's addBitmapToAlbum result. Off-device it reports false, so callers
        // treat the save as not done.
        return currentActivity.Call<bool>("addBitmapToAlbum", imageName);

	}

    public static bool isInstalledWeChat()
    {
        if (!IsEnabled())
        {
            return false;
        }
        bool isInstalled = false;
        // Asks the Msdk platform layer, not the activity, whether the Weixin client is present.
        isInstalled = Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin);
        return isInstalled;
    }

    public static bool isInstalledQQ()
    {
        if (!IsEnabled())
        {
            return false;
        }
        bool isInstalled = false;
        // Same check as isInstalledWeChat, but against the QQ platform enum value.
        isInstalled = Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ);
        return isInstalled;
    }

    /// <summary>
    /// Both branches return the same fixed id, so the result does not depend on the platform.
    /// </summary>
    public static string GameId() {
        //if not enable, return
        if (!IsEnabled()) {
            return "11412";
        }
        return "11412";
    }

    public static string GetAppKey()
    {
        if (!IsEnabled())
        {
            return "1133";
        }
        // On device the key comes from the activity's gameKey method; in the editor a fixed
        // fallback string is returned instead.
        return currentActivity.Call<string>("gameKey");
    }

    public static int GetSDKPlatformTypeIntValue() {
        // Casts the enum to its underlying int, so reordering or renumbering SDKPlatformType
        // changes the value callers receive.
        return (int)MySkyNet.GetSDKPlatformType();
    }

    public static bool IsHuaweiProductListReady() {
        // True only when the platform type is HuaweiOverSea and a list has been parsed. Because
        // GetSDKPlatformType returns only China or None, this currently returns false.
        if (MySkyNet.GetSDKPlatformType() == SDKPlatformType.HuaweiOverSea) {
            return !(null == hwProductList);
        }
        return false;
    }

    public static void GetHuaweiProductList() {
        if (!IsEnabled()) {
            return;
        }
        //Do nothing in android
    }

    public static void QueryPayment() {
        //if not enable, return
        if (!IsEnabled()) {
            return;
        }

        return;
    }

    public static void OpenQuestion() {
        if (!IsEnabled()) {
            return;
        }

        return;
    }

    public static void OpenBBS_PopView()
    {
        if (!IsEnabled()) {
            return;
        }
        // Pairs with CloseBBS_PopView. Both go straight to the activity, and no open or closed
        // state is kept on the C# side.
        currentActivity.Call("ShowBBS_PopView");
    }

    public static void CloseBBS_PopView() {
        if (!IsEnabled()) {
            return;
        }
        currentActivity.Call("CloseBBS_PopView");
    }

    [System.Obsolete("This method is deprecated, please use the native plugin to show this UI.")]
    public static void ShowAchievements() {
        //if not enable, return
        if (IsEnabled()) {
            currentActivity.Call("showAchievements");
        } else {
            // Off-device the message goes to SkyNetDebugLog, so nothing reaches the activity.
            SkyNetDebugLog("MySkyNet.ShowAchievements called: method will be ignored in simulator");
        }
    }

    public static void OnDlogCustomEvent(string actionid, string key = "", string value = "", string extStr = "")
    {
        // Not guarded by IsEnabled, so it calls Msdk on every platform. The dictionary always
        // holds exactly one pair, key to value, even when both keep their defaults. extStr is not
        // sent, and the final true is passed through to WGReportEvent as-is.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(key, value);
        Msdk.WGPlatform.Instance.WGReportEvent(actionid, dic, true);
    }
    //资金流失上报
    public static void OnDlogMoneyFlow(int iMoneyType, int iMoney, int afterMoney, int addOrReduce, int reason, int subReason, int level, string extStr1)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnDlogMoneyFlow called: method will be ignored in simulator");
            return;
        }
    }


    //道具变动接口
    public static void OnDlogItemMoneyFlow(int AddOrReduce, int iGoodsType, int iGoodsId, int afterCount, int count, int reason, int subReason)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnDlogItemMoneyFlow called: method will be ignored in simulator");
            return;
        }
    }


    //一局游戏的流程化调用
    public static void OnDlogRoundFlow(int roundScore, int roundTime, int result, int gold, string extStr1)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnDlogRoundFlow called: method will be ignored in simulator");
            return;
        }
    }


    /// 游戏加载完成接口
    public static void OnDlogLoadingCompleted(int loadingTime)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnDlogLoadingCompleted called: method will be ignored in simulator");
            return;
        }
    }

    /// 离开游戏接口
    public static void OnDlogPause()
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnDlogPause called: method will be ignored in simulator");
            return;
        }
    }

    public static void OnDlogResume()
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnDlogResume called: method will be ignored in simulator");
            return;
        }
    }
    public static void SetGamePageString(string page, string info = "")
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.SetGamePageString called: method will be ignored in simulator");
            return;
        }
        // page and info are forwarded as two Java strings; info defaults to empty when the caller
        // has no detail to add.
        currentActivity.Call("SetGamePageString", page, info);
    }

    public static void AddGamePlayCount()
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.AddGamePlayCount called: method will be ignored in simulator");
            return;
        }
        // No count is held in this class; each call just forwards to the activity's
        // AddGamePlayCount.
        currentActivity.Call("AddGamePlayCount");
    }

    public static void showCommunityWithTabIndex(int index) {
        
        if (!IsEnabled()) {
            return;
        }
        // index reaches the activity as a Java int, unchanged.
        currentActivity.Call("showCommunityWithTabIndex", index);
    }

    public static void Logout() {
        //if not enable, return
        if (IsEnabled()) {
            currentActivity.Call("logout");
        } else {
            SkyNetDebugLog("MySkyNet.Logout called: method will be ignored in simulator");
        }
    }

    [System.Obsolete("This method is deprecated, please use the native plugin to update achievements.")]
    public static void UpdateAchievement(float percentage, string achievementIdentifier) {
        //if not enable, return
        if (IsEnabled()) {
            // AndroidJavaObject.Call picks the Java method by argument types, so updateAchievement
            // is looked up as taking a float and a String in that order.
            currentActivity.Call("updateAchievement", percentage, achievementIdentifier);
        } else {
            SkyNetDebugLog("MySkyNet.UpdateAchievement called: method will be ignored in simulator");
        }
    }

    public static void SetupHuaweiProductList(string productList) {
        // Cleared before parsing so that, if ToObject throws on malformed input,
        // IsHuaweiProductListReady and GetProductByID see no list rather than an older one.
        hwProductList = null;

        //Because JsonMapper can't load JSON ARRAY. So needed to wrap the JSON ARRAY into a JSON object first.
        string wrappedJson = "{\"productList\":" + productList + "}";
        // For input text [{"productId":"a"}], the mapper receives
        // {"productList":[{"productId":"a"}]} and fills hwProductList.productList with one entry
        // per array element.
        hwProductList = JsonMapper.ToObject<HuaweiProductList>(wrappedJson);

        //Test
        Debug.LogError("---------Product List Start!!!!!!!");
        // Logs every field of each parsed product between the start and end markers, one line per
        // field.
        for (int i = 0; i < hwProductList.productList.Count; i++) {
            HuaweiProduct temp = hwProductList.productList[i];
            Debug.Log ("product Title:" + temp.title);
            Debug.Log ("product price:" + temp.price);
            Debug.Log ("product description:" + temp.description);
            Debug.Log ("product priceCurrencyCode:" + temp.priceCurrencyCode);
            Debug.Log ("product priceDesc:" + temp.priceDesc);
            Debug.Log ("product productId:" + temp.productId);
        }
        Debug.LogError("---------Product List End!!!!!!!");
    }

    /// <summary>
    /// Linear search using string Equals on productId. It returns the first match, so duplicate ids
    /// resolve to the earliest entry. It returns null when no list is loaded or no id matches.
    /// </summary>
    private static HuaweiProduct GetProductByID(string productID) {
        if (null != hwProductList) {
            int count = hwProductList.productList.Count;
            for (int i = 0; i < count; i++) {
                HuaweiProduct temp = hwProductList.productList [i];
                if (temp.productId.Equals(productID)) {
                    return temp;
                }
            }
        }
        return null;
    }

    public static string GetProductPriceString(string productID, string rawText) {
        //if not enable, return
        if (!IsEnabled()) {
            // Both branches return rawText unchanged, so callers always get back the text they
            // passed in.
            return rawText;
        }
        return rawText;
    }

    public static void PurchaseProduct(string productID) {
        if (IsEnabled()) {
            SkyNetDebugLog("purchase:" + productID);
            // Resolves to a Java purchaseProduct taking a single String. The overload below
            // reaches a different Java signature through the same method name.
            currentActivity.Call("purchaseProduct", productID);
        } else {
            SkyNetDebugLog("MySkyNet.PurchaseProduct called: method will be ignored in simulator");
        }
    }

    public static void PurchaseProduct(string productID, int payMethodID, float discount) {
        if (IsEnabled()) {
            SkyNetDebugLog("PurchaseProduct:" + productID+", payMethodID:"+payMethodID+", discount:" + discount);
            // Here purchaseProduct is looked up with a String, an int and a float, matching the C#
            // argument types productID, payMethodID and discount.
            currentActivity.Call("purchaseProduct", productID, payMethodID, discount);
        } else
        {
            SkyNetDebugLog("MySkyNet.PurchaseProduct called: method will be ignored in simulator");
        }
    }

    public static void RestartApplication() {
        //if not enable, return
        if (IsEnabled()) {
            currentActivity.Call("restartApplication");
        } else {
            SkyNetDebugLog("MySkyNet.RestartApplication called: method will be ignored in simulator");
        }
    }

    //Internal
    public static bool IsEnabled() {
        // Every guard in this class rests on this test. Android and iPhone players count as
        // enabled, while the editor and desktop players do not, so the fallback branches run
        // there.
        if (Application.platform == RuntimePlatform.Android)
        {
            return true;
        }else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }
        return false;
    }

    public static string GetFileText(string file) {
        if (IsEnabled()) {
            // Returns the activity's GetFileText result for the given name. Off-device it returns
            // null, so callers must handle a null string.
            return currentActivity.Call<string>("GetFileText", file);
        } else {
            return null;
        }
    }

    /// <summary>
    /// The body is empty, so the "ignored in simulator" messages passed in by the other methods
    /// produce no output.
    /// </summary>
    public static void SkyNetDebugLog(string debugInfo) {
    }

    public static bool IsMusicEnable()
    {
        if (IsEnabled())
        {
            // Off-device this reports true, so music stays on by default in the editor.
            return currentActivity.Call<bool>("isMusicEnable");
        }
        SkyNetDebugLog("MySkyNet.IsMusicEnable called: method will be ignored in simulator");
        return true;
    }

    public static void ShowExit()
    {
        //if not enable, return
        if (IsEnabled()) {
            // Forwards to the activity's ShowExit method; nothing is returned to the caller.
            currentActivity.Call("ShowExit");
        } else {
            SkyNetDebugLog("SkyNetSshowExit called: method will be ignored in simulator");
        }
    }


    public static void ShowToast(string toastInfo)
    {
        //if not enable, return
        if (IsEnabled()) {
            // The toast text is passed as one Java string.
            currentActivity.Call("showToast", toastInfo);
        } else {
            SkyNetDebugLog("MySkyNet.ShowToast called: method will be ignored in simulator");
        }
    }


    public static string GetDeviceIMEIMD5() {
        if (IsEnabled()) {
            return currentActivity.Call<string>("getDeviceIMEIMD5");
        } else {
            SkyNetDebugLog("MySkyNet.GetDeviceIMEIMD5 called: method will be ignored in simulator");
            // Off-device this returns the four-letter text "null", not a null reference, so a
            // plain null check does not detect the fallback.
            return "null";
        }
    }

    public static string GetDeviceIMEIMD5(string str) {
        if (IsEnabled()) {
            // This overload calls a separately named Java method, getDeviceIMEIMD5Ex, with the
            // given string. It has the same "null" text fallback as the overload above.
            return currentActivity.Call<string>("getDeviceIMEIMD5Ex", str);
        } else {
            SkyNetDebugLog("MySkyNet.GetDeviceIMEIMD5Ex called: method will be ignored in simulator");
            return "null";
        }
    }

    public static void ShowSkyNetRedeemView() {
        if (IsEnabled()) {
            currentActivity.Call("showRedeemView");
        } else {
            SkyNetDebugLog("MySkyNet.showRedeemView called: method will be ignored in simulator");
        }
    }
    
    public static void RedeemWithCode(string code) {
        //if not enable, return
        if (!IsEnabled()) {
            SkyNetDebugLog("MySkyNet.RedeemWithCode called: method will be ignored in simulator");
            return;
        }
        // The code is forwarded as-is to the activity's Redeem method; any result comes back
        // through the activity.
        currentActivity.Call("Redeem", code);
    }

    public static string GetDataConfig(string key) {
        //if not enable, return
        if (IsEnabled()) {
            // On device the value is looked up by key in the activity. Off-device every key yields
            // the same fixed text "2", whatever key is asked for.
            return currentActivity.Call<string>("GetDataConfig", key);
        }
        SkyNetDebugLog("MySkyNet.GetDataConfig called: method will be ignored in simulator");
        return "2";
    }

    public static bool IsProductPurchased(string productID)
    {
        if (IsEnabled())
        {
            // Asks the activity per product id. Off-device every product reports not purchased.
            return currentActivity.Call<bool>("isProductPurchased", productID);
        }
        else
        {
            SkyNetDebugLog("MySkyNet.IsProductPurchased called: method will be ignored in simulator");
            return false;
        }
    }

    public static void checkPurchasedItems() {
    }

    public static int GetNetWorkInfo() {
        //if not enable, return
        if (IsEnabled()) {
            // The activity's int is returned unchanged. Off-device the result is -1.
            return (int) (currentActivity.Call<int>("getNetworkInfo"));
        } else {
            SkyNetDebugLog("MySkyNet.GetNetWorkInfo called: method will be ignored in simulator");
            return -1;
        }
    }

    public static string GetChannelNumber() {
        if (IsEnabled()) {
            return currentActivity.Call<string>("getChannelNumber");
        } else {
            // Off-device a fixed channel string is returned, so editor builds always report the
            // same channel.
            return "TEST0000000";
        }
    }

    public static string GetVersionName() {
        // Not guarded, because Application.version works on every platform; the editor gets the
        // project's version string too.
        string clientVerion = Application.version;
        return clientVerion;
    }

    public static void CopyToClipBoard(string str)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("Skynet.clipboardSet called: method will be ignored in simulator");
            return;
        }
        // str is forwarded to the activity's copyTextToClipboard method unchanged.
        currentActivity.Call("copyTextToClipboard", str);
    }

    public static void ShowProgressDialog(string title, string description, int position) {
        if (IsEnabled()) {
        } else {
            SkyNetDebugLog("MySkyNet.ShowProgressDialog called: method will be ignored in simulator");
        }
    }

    public static void HideProgressDialog() {
        //if not enable, return
        if (IsEnabled()) {
            // Forwards to the activity's hideProgressDialog method with no arguments.
            currentActivity.Call("hideProgressDialog");
        } else {
            SkyNetDebugLog("MySkyNet.HideProgressDialog called: method will be ignored in simulator");
        }
    }

    public static void GetPredictPayment()
    {
        //if not enable, return
        if (IsEnabled())
        {
            currentActivity.Call("getPredictPaymen");
            return;
        }
        else
        {
            SkyNetDebugLog("MySkyNet.HideProgressDialog called: method will be ignored in simulator");
        }
    }



    //新的分享实现，走封装后的平台分享接口
    public static void OnWeChatShare(int shareType, string title, string filedText, string description, string url)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.SetGamePageString called: method will be ignored in simulator");
            return;
        }
        // Unlike Share, this goes through SkyNetSDKController, handing it the cached
        // currentActivity along with the share fields in the order received.
        SkyNetSDKController.SharedInstance().WXShare(currentActivity, shareType, title, filedText, description, url);
    }

    public static void OnQQShare(int shareTo, string appName, string title, string summary, string url)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.OnQQShare called: method will be ignored in simulator");
            return;
        }
        // Same route as OnWeChatShare, through SkyNetSDKController with the cached activity and
        // the QQ share fields.
        SkyNetSDKController.SharedInstance().QQShare(currentActivity, shareTo, appName, title, summary, url);
        
    }

    public static void NearBy() {
        // Off-device this does nothing and logs nothing.
        if (IsEnabled()) {
            currentActivity.Call("nearByPeople");
        }
    }

    public static void showBBS()
    {
        if (!IsEnabled())
        {
            return;
        }
        currentActivity.Call("ShowBBS");
    }

    public static void BaiDuPause() {
        if (IsEnabled())
        {
            // Forwards to the activity's baiduPause method with no arguments.
            currentActivity.Call("baiduPause");
        }
        else {
            SkyNetDebugLog("MySkyNet.GetActivityList called: method will be ignored in simulator");
        }
    }

    public static void InitVideoSDK(string appkey, string blockid1, string blockid2, string blockid3, string blockid4) {
        if (!IsEnabled()) {
            SkyNetDebugLog("MySkyNet.InitVideoSDK called: method will be ignored in simulator");
            return;
        }
        // The activity's InitVideoAdSDK receives appkey alone.
        currentActivity.Call("InitVideoAdSDK", appkey);
    }

    public static void showVideoAdForBlockId(string blockId) {
        if (!IsEnabled()) {
            SkyNetDebugLog("MySkyNet.showVideoAdForBlockId called: method will be ignored in simulator");
            return;
        }
        // blockId is forwarded unchanged to select which ad to show.
        currentActivity.Call("showVideoAdForBlockId", blockId);
    }

    public static bool isAdPlayable(string blockId) {
        if (!IsEnabled()) {
            SkyNetDebugLog("MySkyNet.isAdPlayable called: method will be ignored in simulator");
            return false;
        }
        // Off-device this reports false, so callers that check first do not try to show an ad in
        // the editor.
        return currentActivity.Call<bool>("isAdPlayable", blockId);
    }


    public static void InitIntetSDK(string appkey)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.InitIntetSDK called: method will be ignored in simulator");
            return;
        }
        // appkey is forwarded to the activity's InitIntetSDK unchanged.
        currentActivity.Call("InitIntetSDK", appkey);
    }

    public static void IsIntetAdPlayable(string blockID)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.ShowIntetAd called: method will be ignored in simulator");
            return;
        }
        // Calls the activity's IsIntetAdPlayable but returns nothing. The instance method
        // isIntetAdPlayable below calls the same Java method and returns its bool.
        currentActivity.Call("IsIntetAdPlayable",blockID);
    }



    public static void ShowIntetAd(string blockID)
    {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.ShowIntetAd called: method will be ignored in simulator");
            return;
        }
        currentActivity.Call("ShowIntetAd", blockID);
    }



    public static void PreloadIntetAd(string blockID) {
        if (!IsEnabled())
        {
            SkyNetDebugLog("MySkyNet.PreloadIntetAd called: method will be ignored in simulator");
            return;
        }
    }

    /// <summary>
    /// This is an instance method, so calling it needs a MySkyNet object, unlike every other member
    /// of the class.
    /// </summary>
    public bool isIntetAdPlayable(string blockID)
    {
        if (!IsEnabled()) {
            SkyNetDebugLog("MySkyNet.isIntetAdPlayable called: method will be ignored in simulator");
            return false;
        }
        return currentActivity.Call<bool>("IsIntetAdPlayable", blockID);
    }


    public static byte[] CaptureFullScreenshot()
    {
        // Covers the whole screen in pixels; for example, a 1080 by 1920 screen gives a 1080 by
        // 1920 RGB24 texture.
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D tex = new Texture2D((int)rect.width,(int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render target, so the captured frame depends on when
        // in the frame this is called.
        tex.ReadPixels(rect, 0, 0);
        // The returned bytes are PNG-encoded from the pixels just read, before the texture is
        // compressed.
        byte[] res = tex.EncodeToPNG();
        tex.Compress(false);
        tex.Apply();
        UnityEngine.Object.Destroy(tex);
        return res;
    }

    public static void NativeShare(string imgPath, string subj, string message)
    {
        // Builds an ACTION_SEND intent from the Intent class constants; the class object is used
        // only to read those static field names.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // Intent setters return the intent itself, hence Call<AndroidJavaObject>. The returned
        // reference is dropped because intentObject already holds the change.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subj);
        // The title extra is always the fixed text shown, whatever subj and message contain.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "extra title");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        if (imgPath != null)
        {
            AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imgPath);
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
            bool isFileExists = fileObject.Call<bool>("exists") ;

            Debug.Log("Img Path:" + imgPath);
            Debug.Log("File exist : " + isFileExists);

            // The image is attached only if the file exists on disk. A missing file still opens
            // the share sheet, just without an attachment.
            if (isFileExists)
            {
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            }
            else
            {
                Debug.Log("Can't find screenshot");
            }
        }
        else
        {
            Debug.Log("'ScreenShotController.SaveScreenshot' return null");
        }

        AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Looks up the current activity again into a local variable instead of using the cached
        // field, so this method does not depend on Awake having run.
        AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }



    public static SystemLanguage GetSystemLanguage() {
        SystemLanguage lang = Application.systemLanguage;
        return lang;
    }



    public static void AccountLogin(string phoneNum, string password) {
        if (!IsEnabled()) {
            return;
        }
        currentActivity.Call("AccountLogin", phoneNum, password);
    }

    public static void PhoneRegister(string phoneNum, string password, string verifyCode) {
        if (!IsEnabled()) {
            return;
        }
        currentActivity.Call("PhoneRegister", phoneNum, password, verifyCode);
    }

    public static void FindPhonePasswordWithPhoneNum(string phoneNum, string newPassword, string verifyCode) {
        if (!IsEnabled()) {
            return;
        }
        currentActivity.Call("FindPhonePassword", phoneNum, newPassword, verifyCode);
    }

    public static void BindPhoneNumber(string phoneNum, string verifyCode) {
        if (!IsEnabled()) {
            return;
        }
        // Both the phone number and the verification code go to the activity's BindingPhone method
        // in that order.
        currentActivity.Call("BindingPhone", phoneNum, verifyCode);
    }

    public static void GetMessageVerifyCode(string phoneNum, int codeType) {
        if (!IsEnabled()) {
            return;
        }
        // Only phoneNum is passed to GetCellPhoneVerifyCode.
        currentActivity.Call("GetCellPhoneVerifyCode", phoneNum);
    }

    public static bool isBindPhoneWithBlock() {
        if (!IsEnabled()) {
            return false;
        }
        // Off-device this reports false, so the phone counts as not bound in the editor.
        return currentActivity.Call<bool>("IsBindingPhone");
    }

    public static void DownloadPhoto(string openId) {
        if (!IsEnabled()) {
            return;
        }
        // openId is forwarded unchanged to the activity's DownloadPhoto method.
        currentActivity.Call("DownloadPhoto",openId);
    }

    public static void DeleteAlbumPhoto(string albumId) {
        if (!IsEnabled()) {
            return;
        }
        // albumId is forwarded unchanged to the activity's DeleteAlbum method.
        currentActivity.Call("DeleteAlbum", albumId);
    }

    public static void UpPhotoToGDS() {
        if (!IsEnabled()) {
            return;
        }
        currentActivity.Call("UpPhotoGDS");
    }

    public static bool isAppInstalled(string packageName) {
        if (!IsEnabled()) {
            return false;
        }
        // Off-device every package is reported as not installed.
        return currentActivity.Call<bool>("isAppInstalled", packageName);
    }

    public static void startApplicationWithPackageName(string packageName) {
        if (!IsEnabled()) {
            return;
        }
        // The package name is forwarded unchanged; nothing is returned to the caller.
        currentActivity.Call("startApplicationWithPackageName", packageName);
    }

    public static string GetChannelId() {
        if (!IsEnabled()) {
            // Off-device this returns an empty string rather than null.
            return string.Empty;
        }
        return currentActivity.Call<string>("GetChannelId");
    }

    public static void StartCaputre() {
        if (!IsEnabled()) {
            return;
        }
        // The Java method name is passed exactly as written here; Call looks it up by that string.
        currentActivity.Call("StartCaputre");
    }

    public static void CreateDeepLink(string path, string data) {
        if (!IsEnabled()) {
            return;
        }
    }

    public static string GetDeepLinkDataFromPlatform() {
        if (!IsEnabled()) {
            return string.Empty;
        }
        return string.Empty;
    }

    public static void GetShowBBS_TipData() {
        if (!IsEnabled()) {
            return;
        }
    }

    public static void InitVideoAd(string appKey, string[] blockids) {
        if (!IsEnabled()) {
            return;
        }
    }

    public static bool IsVideoAdAvaible(string blockid) {
        if (!IsEnabled()) {
            return false;
        }
        return currentActivity.Call<bool>("isAdPlayable", blockid);
    }

    public static void PlayVideoAd(string blockid) {
        if (!IsEnabled()) {
            return;
        }
        currentActivity.Call("showVideoAdForBlockId", blockid);
    }

    public static void AddALocalNitify(string title, string content, int afterSecond) {
        // Adds afterSecond to GlobalData's current timestamp and converts the sum back into a
        // DateTime for scheduling.
        long timestamp = GlobalData.GetTimeStamp() + afterSecond;
        DateTime dt = GlobalData.GetDateTime(timestamp.ToString());
        // The format puts date, hour and minute between spaces, so Split gives them in slots 0 to
        // 2. For example, a target time of 09:05 yields hour "09" and minute "05", zero-padded,
        // with the date as eight digits of year, month and day. Seconds are dropped, so scheduling
        // works to the minute.
        string info = string.Format("{0:yyyyMMdd HH mm }", dt);
        string[] strs = info.Split(' ');
        
        Msdk.LocalMessageAndroid message = new Msdk.LocalMessageAndroid();
        message.type = 1;
        message.action_type = 1;
        message.content = content;
        message.title = title;

        // The trailing space in the format adds a fourth, empty slot after the split, which is
        // never read.
        message.date = strs[0];
        message.hour = strs[1];
        message.min = strs[2];

        // Not guarded by IsEnabled, so this reaches Msdk on every platform, as ClearAllLocalNotify
        // below also does.
        Msdk.WGPlatform.Instance.WGAddLocalNotification(message);
    }

    public static void ClearAllLocalNotify() {
        // Clears all local notifications through Msdk, with no per-notification selection.
        Msdk.WGPlatform.Instance.WGClearLocalNotifications();
    }
}
