/*
 * Stand-in for the app's Java activity (the one UnityPlayer.currentActivity gives), with a method
 * for each Java method name the game calls on it (MySkyNet, SkyNetSDKController). It answers the
 * way the activity does, through UnityPlayer.UnitySendMessage to the callbacks of the
 * SkyNetSDKController object. Its accounts and bound phone are kept in a file under
 * Application.persistentDataPath; the photo service's albums, which every player of this machine sees,
 * under EngineHost.SharedDataPath; verify codes ("sent" by SMS, i.e. logged) in memory. Nothing is
 * ever paid: a purchase answers unpaid. A call that only opens native UI logs and returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using com.unity3d.player;

namespace com.skynet.sdk
{
    /// <summary>
    /// A photo of an album, as the photo service lists it.
    /// </summary>
    public class AlbumPhoto
    {
        public string albumid;
        public string imgurl;
        public string pre_imgurl;
        public string avatar_status;
    }

    /// <summary>
    /// What the activity keeps between starts.
    /// </summary>
    public class ActivityState
    {
        public string installId;
        public string boundPhone;
        /// <summary>
        /// The phone accounts registered on the account service: the MD5 of the password by phone.
        /// </summary>
        public Dictionary<string, string> accounts = new Dictionary<string, string>();
        /// <summary>
        /// The activity's own login (Login): its mode, open id and session; no open id when logged out.
        /// </summary>
        public int loginType;
        public string loginOpenId;
        public string loginSessionId;
    }

    /// <summary>
    /// What the photo service keeps: the photo album of each open id.
    /// </summary>
    public class PhotoStore
    {
        public int lastAlbumId;
        public Dictionary<string, List<AlbumPhoto>> albums = new Dictionary<string, List<AlbumPhoto>>();
    }

    public class SkyNetActivity
    {
        private const string Callbacks = "SkyNetSDKController";
        private const string StateFile = "SkyNetActivity.json";
        private const string PhotoFile = "SkyNetPhotos.json";
        /// <summary>
        /// The app's key (the game's own default for it).
        /// </summary>
        private const string AppKey = "1133";
        /// <summary>
        /// The game's id on the account service (the game's own value for it, MySkyNet.GameId).
        /// </summary>
        private const string GameId = "11412";
        /// <summary>
        /// LoginMode.auto: sign in again with the last login.
        /// </summary>
        private const int AutoLoginType = 5;
        /// <summary>
        /// LoginMode.account: a phone account of the account service.
        /// </summary>
        private const int AccountLoginType = 6;

        private static SkyNetActivity m_instance;

        private Dictionary<string, string> m_verifyCodes = new Dictionary<string, string>();
        private System.Random m_random = new System.Random();
        private string m_clipboard = string.Empty;
        // The video ad SDK is set up with the app's key when the activity starts, as the Java side does
        // (the game never calls InitVideoAdSDK); its ads play to the end.
        private string m_videoAdKey = AppKey;
        private string m_intetAdKey;
        private string m_gamePage = string.Empty;
        private int m_gamePlayCount = 0;

        public static SkyNetActivity Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SkyNetActivity();
                }
                return m_instance;
            }
        }

        public void init()
        {
            Debug.Log("SkyNetActivity init");
        }

        #region login
        /// <summary>
        /// Signs in an account of this install for the login mode, or again with the last login
        /// (auto).
        /// </summary>
        public void Login(int type)
        {
            ActivityState state = ReadState();
            if (type == AutoLoginType)
            {
                if (string.IsNullOrEmpty(state.loginOpenId))
                {
                    Send("LoginFaile", "no login record");
                    return;
                }
            }
            else
            {
                state.loginType = type;
                state.loginOpenId = Md5(type + ":" + state.installId);
                state.loginSessionId = Guid.NewGuid().ToString("N").ToUpper();
                WriteState(state);
            }
            JsonData login = new JsonData();
            login["mCurrentType"] = state.loginType;
            login["myOpenId"] = state.loginOpenId;
            login["mySessionId"] = state.loginSessionId;
            Send("LoginCallback", login.ToJson());
            Send("LoginSuccess", state.loginType.ToString());
        }

        public void logout()
        {
            ActivityState state = ReadState();
            state.loginOpenId = null;
            state.loginSessionId = null;
            WriteState(state);
        }
        #endregion

        #region phone
        /// <summary>
        /// Sends a verify code to the phone by SMS (here: the log).
        /// </summary>
        public void GetCellPhoneVerifyCode(string phoneNum)
        {
            string code = m_random.Next(0, 1000000).ToString("D6");
            m_verifyCodes[phoneNum] = code;
            Debug.Log("SMS to " + phoneNum + ": verify code " + code);
            Send("GetMessageVerifyCode", "true");
        }

        public void BindingPhone(string phoneNum, string verifyCode)
        {
            string code;
            if (!m_verifyCodes.TryGetValue(phoneNum, out code) || code != verifyCode)
            {
                Send("BindPhoneNumber", "验证码错误");
                return;
            }
            m_verifyCodes.Remove(phoneNum);
            ActivityState state = ReadState();
            state.boundPhone = phoneNum;
            WriteState(state);
            Send("BindPhoneNumber", "true");
        }

        public bool IsBindingPhone()
        {
            return !string.IsNullOrEmpty(ReadState().boundPhone);
        }

        /// <summary>
        /// Registers a phone account with the verify code sent to that phone.
        /// </summary>
        public void PhoneRegister(string phoneNum, string password, string verifyCode)
        {
            ActivityState state = ReadState();
            if (!UseVerifyCode(phoneNum, verifyCode))
            {
                Send("PhoneRegister", "验证码错误");
                return;
            }
            if (state.accounts.ContainsKey(phoneNum))
            {
                Send("PhoneRegister", "该手机号已注册");
                return;
            }
            state.accounts[phoneNum] = Md5(password);
            WriteState(state);
            Send("PhoneRegister", "true");
        }

        /// <summary>
        /// Sets a new password for the phone account, with the verify code sent to that phone.
        /// </summary>
        public void FindPhonePassword(string phoneNum, string newPassword, string verifyCode)
        {
            ActivityState state = ReadState();
            if (!UseVerifyCode(phoneNum, verifyCode))
            {
                Send("FindPhonePassword", "验证码错误");
                return;
            }
            if (!state.accounts.ContainsKey(phoneNum))
            {
                Send("FindPhonePassword", "该手机号未注册");
                return;
            }
            state.accounts[phoneNum] = Md5(newPassword);
            WriteState(state);
            Send("FindPhonePassword", "true");
        }

        /// <summary>
        /// Signs in the phone account with its password, as the activity's own login.
        /// </summary>
        public void AccountLogin(string phoneNum, string password)
        {
            ActivityState state = ReadState();
            string stored;
            if (!state.accounts.TryGetValue(phoneNum, out stored) || stored != Md5(password))
            {
                Send("LoginFaile", "账号或密码错误");
                return;
            }
            state.loginType = AccountLoginType;
            state.loginOpenId = Md5("account:" + phoneNum);
            state.loginSessionId = Guid.NewGuid().ToString("N").ToUpper();
            WriteState(state);
            JsonData login = new JsonData();
            login["mCurrentType"] = state.loginType;
            login["myOpenId"] = state.loginOpenId;
            login["myGameId"] = GameId;
            login["mySessionId"] = state.loginSessionId;
            Send("LoginCallback", login.ToJson());
            Send("LoginSuccess", state.loginType.ToString());
        }

        private bool UseVerifyCode(string phoneNum, string verifyCode)
        {
            string code;
            if (!m_verifyCodes.TryGetValue(phoneNum, out code) || code != verifyCode)
            {
                return false;
            }
            m_verifyCodes.Remove(phoneNum);
            return true;
        }
        #endregion

        #region photo
        /// <summary>
        /// The photo album of the player with that open id.
        /// </summary>
        public void DownloadPhoto(string openId)
        {
            List<AlbumPhoto> album;
            if (!UpdatePhotos(photos => false).albums.TryGetValue(openId, out album))
            {
                album = new List<AlbumPhoto>();
            }
            JsonData list = new JsonData();
            list["status"] = "success";
            list["data"] = JsonMapper.ToObject(JsonMapper.ToJson(album));
            list["error_code"] = 0;
            Send("DownloadPhoto", list.ToJson());
        }

        /// <summary>
        /// Uploads the photo the player picks from the device's album (the newest one there) to the
        /// signed-in player's album; "false" when there is none or no one is signed in.
        /// </summary>
        public void UpPhotoGDS()
        {
            string openId = SignedInOpenId();
            string albumPath = Path.Combine(Application.persistentDataPath, "Album");
            string picked = null;
            if (Directory.Exists(albumPath))
            {
                foreach (string file in Directory.GetFiles(albumPath))
                {
                    if (picked == null || File.GetLastWriteTimeUtc(file) > File.GetLastWriteTimeUtc(picked))
                    {
                        picked = file;
                    }
                }
            }
            if (openId == null || picked == null)
            {
                Send("AddPhoto", "false");
                return;
            }
            AlbumPhoto photo = new AlbumPhoto();
            PhotoStore state = UpdatePhotos(photos =>
            {
                photos.lastAlbumId++;
                string serverPath = Path.Combine(EngineHost.SharedDataPath, "PhotoServer");
                Directory.CreateDirectory(serverPath);
                string stored = Path.Combine(serverPath, photos.lastAlbumId + Path.GetExtension(picked));
                File.Copy(picked, stored, true);

                photo.albumid = photos.lastAlbumId.ToString();
                photo.imgurl = "file://" + stored;
                photo.pre_imgurl = photo.imgurl;
                photo.avatar_status = "0";
                if (!photos.albums.ContainsKey(openId))
                {
                    photos.albums[openId] = new List<AlbumPhoto>();
                }
                photos.albums[openId].Add(photo);
                return true;
            });

            JsonData data = new JsonData();
            data["albumId"] = state.lastAlbumId;
            data["address"] = photo.imgurl;
            data["smalladdress"] = photo.pre_imgurl;
            data["avatar_status"] = photo.avatar_status;
            JsonData added = new JsonData();
            added["status"] = "success";
            added["data"] = data;
            added["error_code"] = 0;
            Send("AddPhoto", added.ToJson());
        }

        public void DeleteAlbum(string albumId)
        {
            string openId = SignedInOpenId();
            AlbumPhoto photo = null;
            UpdatePhotos(state =>
            {
                List<AlbumPhoto> album;
                if (openId != null && state.albums.TryGetValue(openId, out album))
                {
                    photo = album.Find(p => p.albumid == albumId);
                    album.Remove(photo);
                }
                return photo != null;
            });
            if (photo == null)
            {
                Send("DeletePhoto", "false");
                return;
            }
            string stored = photo.imgurl.Substring("file://".Length);
            if (File.Exists(stored))
            {
                File.Delete(stored);
            }
            JsonData deleted = new JsonData();
            deleted["status"] = "success";
            deleted["error_code"] = 0;
            Send("DeletePhoto", deleted.ToJson());
        }

        /// <summary>
        /// Saves the image file to the device's album.
        /// </summary>
        public bool addBitmapToAlbum(string imageName)
        {
            if (!File.Exists(imageName))
            {
                Send("SaveLoaclPhono", "false");
                return false;
            }
            string albumPath = Path.Combine(Application.persistentDataPath, "Album");
            Directory.CreateDirectory(albumPath);
            File.Copy(imageName, Path.Combine(albumPath, DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(imageName)), true);
            Send("SaveLoaclPhono", "true");
            return true;
        }

        public void OpenLocalPhoto()
        {
            Debug.Log("SkyNetActivity OpenLocalPhoto: opens the photo picker");
        }

        public void StartCaputre()
        {
            Debug.Log("SkyNetActivity StartCaputre: starts the screen capture");
        }
        #endregion

        #region share
        public void share(string title, string message, byte[] image, string url, int type, byte[] icon)
        {
            Debug.Log("SkyNetActivity share " + type + ": " + title + " " + url);
            Send("ShareCallBack", "true");
        }

        public void WXShare(int shareType, string title, string filedText, string description, string url)
        {
            Debug.Log("SkyNetActivity WXShare " + shareType + ": " + title + " " + url);
            Send("ShareCallBack", "true");
        }

        public void QQShare(int shareTo, string appName, string title, string summary, string url)
        {
            Debug.Log("SkyNetActivity QQShare " + shareTo + ": " + title + " " + url);
            Send("ShareCallBack", "true");
        }

        /// <summary>
        /// Opens the intent's activity (the system share sheet).
        /// </summary>
        public void startActivity(android.content.Intent intent)
        {
            Debug.Log("SkyNetActivity startActivity " + intent);
        }
        #endregion

        #region deep link
        /// <summary>
        /// The app is opened by a deep link (the system hands the activity the link's intent): the
        /// link's data, a key and its parameter, goes to the game.
        /// </summary>
        public void OpenDeepLink(string key, string param)
        {
            JsonData data = new JsonData();
            data["key"] = key;
            data["param"] = param;
            Send("GetDeepLinkJsonData", data.ToJson());
        }
        #endregion

        #region ads
        public void InitVideoAdSDK(string appkey)
        {
            m_videoAdKey = appkey;
        }

        public bool isAdPlayable(string blockId)
        {
            return m_videoAdKey != null;
        }

        /// <summary>
        /// Plays the block's video to the end; a block of an ad SDK that isn't set up plays nothing.
        /// </summary>
        public void showVideoAdForBlockId(string blockId)
        {
            Send("VideoAdCallBack", blockId + "|" + (isAdPlayable(blockId) ? "true" : "false"));
        }

        public void InitIntetSDK(string appkey)
        {
            m_intetAdKey = appkey;
        }

        public bool IsIntetAdPlayable(string blockID)
        {
            return m_intetAdKey != null;
        }

        public void ShowIntetAd(string blockID)
        {
            Debug.Log("SkyNetActivity ShowIntetAd " + blockID);
        }

        public void baiduPause()
        {
            Debug.Log("SkyNetActivity baiduPause");
        }
        #endregion

        #region purchase
        public void purchaseProduct(string productID)
        {
            Debug.Log("SkyNetActivity purchaseProduct " + productID + ": not paid");
        }

        public void purchaseProduct(string productID, int payMethodID, float discount)
        {
            Debug.Log("SkyNetActivity purchaseProduct " + productID + " (" + payMethodID + ", " + discount + "): not paid");
        }

        public bool isProductPurchased(string productID)
        {
            return false;
        }

        public void getPredictPaymen()
        {
            Debug.Log("SkyNetActivity getPredictPaymen");
        }

        public void showRedeemView()
        {
            Debug.Log("SkyNetActivity showRedeemView: opens the redeem view");
        }

        public void Redeem(string code)
        {
            Debug.Log("SkyNetActivity Redeem " + code);
        }
        #endregion

        #region community
        public void ShowBBS()
        {
            Debug.Log("SkyNetActivity ShowBBS: opens the community");
        }

        public void ShowBBS_PopView()
        {
            Debug.Log("SkyNetActivity ShowBBS_PopView: opens the community pop view");
        }

        public void CloseBBS_PopView()
        {
            Debug.Log("SkyNetActivity CloseBBS_PopView");
        }

        public void showCommunityWithTabIndex(int index)
        {
            Debug.Log("SkyNetActivity showCommunityWithTabIndex " + index);
        }

        public void nearByPeople()
        {
            Debug.Log("SkyNetActivity nearByPeople: opens the nearby people view");
        }

        public void showAchievements()
        {
            Debug.Log("SkyNetActivity showAchievements: opens the achievements view");
        }

        public void updateAchievement(float percentage, string achievementIdentifier)
        {
            Debug.Log("SkyNetActivity updateAchievement " + achievementIdentifier + " " + percentage);
        }
        #endregion

        #region device
        public string gameKey()
        {
            return AppKey;
        }

        public string GetChannelId()
        {
            return string.Empty;
        }

        public string getChannelNumber()
        {
            return string.Empty;
        }

        public string GetDataConfig(string key)
        {
            return null;
        }

        public string GetFileText(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>
        /// The MD5 of the device id (here: this install's id).
        /// </summary>
        public string getDeviceIMEIMD5()
        {
            return Md5(ReadState().installId);
        }

        public string getDeviceIMEIMD5Ex(string str)
        {
            return Md5(ReadState().installId + str);
        }

        /// <summary>
        /// The network type: 1 for a connected network (this machine's), 0 for none.
        /// </summary>
        public int getNetworkInfo()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? 1 : 0;
        }

        public bool isMusicEnable()
        {
            return true;
        }

        public bool isAppInstalled(string packageName)
        {
            return false;
        }

        public void startApplicationWithPackageName(string packageName)
        {
            Debug.Log("SkyNetActivity startApplicationWithPackageName " + packageName);
        }

        public void copyTextToClipboard(string str)
        {
            m_clipboard = str;
        }

        public void showToast(string toastInfo)
        {
            Debug.Log("Toast: " + toastInfo);
        }

        public void hideProgressDialog()
        {
        }

        public void ShowExit()
        {
            Debug.Log("SkyNetActivity ShowExit: opens the exit dialog");
        }

        public void restartApplication()
        {
            Debug.Log("SkyNetActivity restartApplication");
        }

        public void SetGamePageString(string page, string info)
        {
            m_gamePage = page + " " + info;
        }

        public void AddGamePlayCount()
        {
            m_gamePlayCount++;
        }
        #endregion

        /// <summary>
        /// The signed-in player: the activity's own login, else the MSDK one; null when none.
        /// </summary>
        private string SignedInOpenId()
        {
            ActivityState state = ReadState();
            if (!string.IsNullOrEmpty(state.loginOpenId))
            {
                return state.loginOpenId;
            }
            Msdk.LoginRet login = Msdk.WGPlatform.Instance.WGGetLoginRecord();
            return login.flag == (int)Msdk.eFlag.eFlag_Succ ? login.open_id : null;
        }

        private void Send(string method, string message)
        {
            UnityPlayer.UnitySendMessage(Callbacks, method, message);
        }

        private ActivityState ReadState()
        {
            string path = Path.Combine(Application.persistentDataPath, StateFile);
            ActivityState state = File.Exists(path) ? JsonMapper.ToObject<ActivityState>(File.ReadAllText(path)) : new ActivityState();
            if (string.IsNullOrEmpty(state.installId))
            {
                state.installId = Guid.NewGuid().ToString("N");
                WriteState(state);
            }
            return state;
        }

        private void WriteState(ActivityState state)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, StateFile), JsonMapper.ToJson(state));
        }

        /// <summary>
        /// The photo albums of the shared folder, after change (true: they are written back changed) ran on them
        /// in one step with their reading.
        /// </summary>
        private PhotoStore UpdatePhotos(Func<PhotoStore, bool> change)
        {
            PhotoStore photos = null;
            EngineHost.UpdateSharedFile(PhotoFile, text =>
            {
                photos = JsonMapper.ToObject<PhotoStore>(text) ?? new PhotoStore();
                return change(photos) ? JsonMapper.ToJson(photos) : null;
            });
            return photos;
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }
        }
    }
}
