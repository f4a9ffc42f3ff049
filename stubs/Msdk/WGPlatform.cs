/*
 * Stand-in for WGPlatform of the Tencent MSDK platform SDK (its Unity plug-in), the QQ / WeChat
 * sign-in, relation, share and notification service. A plain sign-in service: a login on a
 * platform signs in a user of its own for that install (open id from the platform and an id kept
 * under Application.persistentDataPath, a new access token), keeps it as the login record in a
 * file there, and answers through MsdkEvent in the next frame (MessageCenter). The accounts signed in
 * through it on this machine (a file under EngineHost.SharedDataPath) are each other's game friends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

namespace Msdk
{
    public class WGPlatform
    {
        public static string Version = "MSDK stand-in 1.0";

        private static WGPlatform m_instance;
        private static bool m_isPCDebug = false;

        private const string InstallIdFile = "MsdkInstallId.txt";
        private const string LoginRecordFile = "MsdkLoginRecord.json";
        private const string AccountsFile = "MsdkAccounts.json";

        private List<LocalMessageAndroid> m_localNotifications = new List<LocalMessageAndroid>();

        /// <summary>
        /// The local notifications waiting for their time, as the device keeps them to show.
        /// </summary>
        public List<LocalMessageAndroid> LocalNotifications
        {
            get { return m_localNotifications; }
        }

        public static WGPlatform Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new WGPlatform();
                }
                return m_instance;
            }
        }

        public static void SetPCDebug(bool isDebug)
        {
            m_isPCDebug = isDebug;
        }

        public void Init()
        {
            new WGPlatformUnity().Init();
        }

        public void WGLogin(ePlatform platform)
        {
            LoginRet ret = new LoginRet();
            ret.flag = (int)eFlag.eFlag_Succ;
            ret.desc = "success";
            ret.platform = (int)platform;
            ret.open_id = OpenIdOf(platform);
            TokenRet access = new TokenRet();
            access.type = (int)(platform == ePlatform.ePlatform_QQ ? eTokenType.eToken_QQ_Access
                : platform == ePlatform.ePlatform_Weixin ? eTokenType.eToken_WX_Access : eTokenType.eToken_Guest_Access);
            access.value = Guid.NewGuid().ToString("N").ToUpper();
            ret.token.Add(access);
            WriteLoginRecord(ret);
            RecordAccount(ret);
            Debug.Log("MSDK login " + platform + " open_id " + ret.open_id);
            MessageCenter.Instance.Post(() => MsdkEvent.Instance.OnLoginNotify(ret));
        }

        /// <summary>
        /// A QR code login is a login on the platform once the code is scanned.
        /// </summary>
        public void WGQrCodeLogin(ePlatform platform)
        {
            WGLogin(platform);
        }

        /// <summary>
        /// Signs in again with the login record; without one the login fails.
        /// </summary>
        public void WGLoginWithLocalInfo()
        {
            LoginRet ret = WGGetLoginRecord();
            MessageCenter.Instance.Post(() => MsdkEvent.Instance.OnLoginNotify(ret));
        }

        public void WGLogout()
        {
            string path = Path.Combine(Application.persistentDataPath, LoginRecordFile);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The login record; its flag says eFlag_Error when no one is signed in.
        /// </summary>
        public LoginRet WGGetLoginRecord()
        {
            string path = Path.Combine(Application.persistentDataPath, LoginRecordFile);
            if (File.Exists(path))
            {
                return JsonMapper.ToObject<LoginRet>(File.ReadAllText(path));
            }
            LoginRet none = new LoginRet();
            none.flag = (int)eFlag.eFlag_Error;
            none.desc = "no login record";
            return none;
        }

        public bool WGIsPlatformInstalled(ePlatform platform)
        {
            return true;
        }

        public void WGQueryQQMyInfo()
        {
            QueryRelation(ePlatform.ePlatform_QQ, false);
        }

        public void WGQueryWXMyInfo()
        {
            QueryRelation(ePlatform.ePlatform_Weixin, false);
        }

        /// <summary>
        /// The friends who play the game: the other accounts of the platform signed in on this machine.
        /// </summary>
        public void WGQueryQQGameFriendsInfo()
        {
            QueryRelation(ePlatform.ePlatform_QQ, true);
        }

        public void WGQueryWXGameFriendsInfo()
        {
            QueryRelation(ePlatform.ePlatform_Weixin, true);
        }

        public void WGSendToQQ(eQQScene scene, string title, string desc, string url, string imgUrl, int imgUrlLen)
        {
            Debug.Log("MSDK share to QQ " + scene + ": " + title + " " + url);
            Share(ePlatform.ePlatform_QQ);
        }

        public void WGSendToWeixinWithUrl(eWechatScene scene, string title, string desc, string url, string mediaTagName,
            byte[] thumbImgData, int thumbImgDataLen, string messageExt)
        {
            Debug.Log("MSDK share to WeChat " + scene + ": " + title + " " + url);
            Share(ePlatform.ePlatform_Weixin);
        }

        public void WGReportEvent(string name, Dictionary<string, string> eventParams, bool isRealTime)
        {
            StringBuilder sb = new StringBuilder("MSDK report " + name);
            foreach (KeyValuePair<string, string> pair in eventParams)
            {
                sb.Append(" " + pair.Key + "=" + pair.Value);
            }
            if (m_isPCDebug)
            {
                Debug.Log(sb.ToString());
            }
        }

        public void WGAddLocalNotification(LocalMessageAndroid message)
        {
            m_localNotifications.Add(message);
            Debug.Log("MSDK local notification " + message.date + " " + message.hour + ":" + message.min + " " + message.title);
        }

        public void WGClearLocalNotifications()
        {
            m_localNotifications.Clear();
        }

        public void WGBuglyLog(eBuglyLogLevel level, string log)
        {
            Debug.Log("[Bugly " + level + "] " + log);
        }

        public void WGSetPermission(int permission)
        {
        }

        /// <summary>
        /// Answers a my-info query with the signed-in person, a friends query with the platform's other
        /// accounts signed in on this machine; a query for a platform nobody is signed in on fails.
        /// </summary>
        private void QueryRelation(ePlatform platform, bool friends)
        {
            LoginRet login = WGGetLoginRecord();
            RelationRet ret = new RelationRet();
            ret.platform = (int)platform;
            if (login.flag == (int)eFlag.eFlag_Succ && login.platform == (int)platform)
            {
                ret.flag = (int)eFlag.eFlag_Succ;
                ret.desc = "success";
                List<string> accounts;
                if (!friends || !ReadAccounts().TryGetValue(login.platform.ToString(), out accounts))
                {
                    accounts = new List<string> { login.open_id };
                }
                foreach (string openId in accounts)
                {
                    // my info: the signed-in person; friends: the others
                    if (friends == (openId != login.open_id))
                    {
                        PersonInfo person = new PersonInfo();
                        person.openId = openId;
                        person.nickName = (platform == ePlatform.ePlatform_QQ ? "QQ_" : "WX_") + openId.Substring(0, 6);
                        ret.persons.Add(person);
                    }
                }
            }
            else
            {
                ret.flag = (int)eFlag.eFlag_Error;
                ret.desc = "not logged in on " + platform;
            }
            MessageCenter.Instance.Post(() => MsdkEvent.Instance.OnRelationNotify(ret));
        }

        private void Share(ePlatform platform)
        {
            ShareRet ret = new ShareRet();
            ret.flag = (int)eFlag.eFlag_Succ;
            ret.desc = "success";
            ret.platform = (int)platform;
            MessageCenter.Instance.Post(() => MsdkEvent.Instance.OnShareNotify(ret));
        }

        /// <summary>
        /// The open id of this install on the platform: the same on every start.
        /// </summary>
        private string OpenIdOf(ePlatform platform)
        {
            string path = Path.Combine(Application.persistentDataPath, InstallIdFile);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            }
            string installId = File.ReadAllText(path).Trim();
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes((int)platform + ":" + installId));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        private void WriteLoginRecord(LoginRet ret)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, LoginRecordFile), JsonMapper.ToJson(ret));
        }

        /// <summary>
        /// The open ids signed in through this machine, by platform.
        /// </summary>
        private Dictionary<string, List<string>> ReadAccounts()
        {
            return Accounts(EngineHost.UpdateSharedFile(AccountsFile, text => null));
        }

        private static Dictionary<string, List<string>> Accounts(string text)
        {
            return JsonMapper.ToObject<Dictionary<string, List<string>>>(text) ?? new Dictionary<string, List<string>>();
        }

        private void RecordAccount(LoginRet ret)
        {
            EngineHost.UpdateSharedFile(AccountsFile, text =>
            {
                Dictionary<string, List<string>> accounts = Accounts(text);
                List<string> openIds;
                if (!accounts.TryGetValue(ret.platform.ToString(), out openIds))
                {
                    openIds = accounts[ret.platform.ToString()] = new List<string>();
                }
                if (openIds.Contains(ret.open_id))
                {
                    return null;
                }
                openIds.Add(ret.open_id);
                return JsonMapper.ToJson(accounts);
            });
        }
    }
}
