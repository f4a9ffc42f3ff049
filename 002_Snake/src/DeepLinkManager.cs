/*
 * Keeps deep-link parameters keyed by their "key" and acts on one when a TriggerDeepLink event
 * names that key. The singleton is created on first access of Instance. At that point it registers
 * its handler and loads any pending platform data. AddDeepLinkData stores each JSON object's
 * "param" under its "key", replacing an earlier value, and raises OnGetDeepLinkDataForFunc.
 * TriggerData uses an entry only once.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class DeepLinkKeyConfig
{
    public const string SHOW_USER_INFO = "ShowUserInfo";
}

public class DeepLinkManager
{
    private static DeepLinkManager m_instance;

    public static DeepLinkManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new DeepLinkManager();
                m_instance.Init();
            }
            return m_instance;
        }
    }

    private Dictionary<string, string> dataDic = new Dictionary<string, string>(16);

    private void Init()
    {
        EventManager.Instance.RegisteEvent(EventType.TriggerDeepLink, TriggerData);

        string jsonStr = MySkyNet.GetDeepLinkDataFromPlatform();
        if (string.IsNullOrEmpty(jsonStr)) return;
        AddDeepLinkData(jsonStr);
    }

    private void Start()
    {

    }

    public void AddDeepLinkData(string jsonStr)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonStr);
        // Input is a JSON object with "key" and "param" fields; e.g. {"key": "ShowUserInfo",
        // "param": "123"} stores "123" under "ShowUserInfo".
        dataDic[jsonData["key"].ToString()] = jsonData["param"].ToString();
        EventManager.Instance.TriggerEvent(EventType.OnGetDeepLinkDataForFunc, jsonData["key"]);
    }

    public string GetJsonDataString(string key, string param)
    {
        // For key "ShowUserInfo" and param "42" this returns {"key": "ShowUserInfo","param":
        // "42"}, the shape AddDeepLinkData reads.
        string strFormat = "\"key\": \"{0}\",\"param\": \"{1}\"";
        string jsonstr = "{" + string.Format(strFormat, key, param) + "}";
        JsonData jsonData = JsonMapper.ToObject(jsonstr);
        return jsonstr;
    }

    public void TriggerData(System.Object key)
    {
        string str = key.ToString();
        if (dataDic.ContainsKey(str))
        {
            switch (str)
            {
                case (DeepLinkKeyConfig.SHOW_USER_INFO):
                    string param = dataDic[str];
                    // The param must be a decimal player id; any other value is dropped without
                    // opening the window.
                    ulong id;
                    if (!ulong.TryParse(param, out id)) break;
                    Debug.LogError("TriggerData = " + id);
                    MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, id);
                    break;
                default:
                    break;
            }
            // Removal runs for every stored key, including keys with no case and ids that fail to
            // parse, so each entry is acted on at most once.
            dataDic.Remove(str);
        }
    }
}
