using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Icons by address: DownImage downloads an image through WWW once, keeps the texture under its
/// address and hands it to every callback that asks for it, then and later, until RemoveImage
/// releases it. A failed download calls nobody back, so an icon keeps its loading state. Default
/// icons come from the defaultIcon table as sprites.
/// </summary>
public class DynamicIconMgr : MonoBehaviour
{
    private static DynamicIconMgr m_instance;

    /// <summary>
    /// Lazily builds a host GameObject that runs the downloads; AddComponent runs Awake at once,
    /// which assigns m_instance before it is returned.
    /// </summary>
    public static DynamicIconMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("DynamicIconMgr");
                go.AddComponent<DynamicIconMgr>();
            }
            return m_instance;
        }
    }

    private Dictionary<string, Texture2D> m_dicTextures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Callbacks waiting for a download that is running, so one address is downloaded once.
    /// </summary>
    private Dictionary<string, List<Action<UnityEngine.Object>>> m_dicWaiting = new Dictionary<string, List<Action<UnityEngine.Object>>>();

    void Awake()
    {
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void DownImage(string url, Action<UnityEngine.Object> callback)
    {
        Texture2D tex;
        if (m_dicTextures.TryGetValue(url, out tex))
        {
            callback(tex);
            return;
        }
        List<Action<UnityEngine.Object>> waiting;
        if (m_dicWaiting.TryGetValue(url, out waiting))
        {
            waiting.Add(callback);
            return;
        }
        m_dicWaiting.Add(url, new List<Action<UnityEngine.Object>> { callback });
        StartCoroutine(Download(url));
    }

    IEnumerator Download(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        List<Action<UnityEngine.Object>> waiting = m_dicWaiting[url];
        m_dicWaiting.Remove(url);
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("DynamicIconMgr: download of " + url + " failed: " + www.error);
            yield break;
        }
        Texture2D tex = www.texture;
        m_dicTextures[url] = tex;
        for (int i = 0; i < waiting.Count; i++)
        {
            waiting[i](tex);
        }
    }

    public void GetDefultIcon(int id, Action<UnityEngine.Object> callback)
    {
        DefaultIconEntry entry;
        Dictionary<int, DefaultIconEntry> icons = ConfigContainer.Instance.GetScriptableObject<DefaultHeadAddressDataBase>(eConfigType.defaultIcon).Get();
        if (!icons.TryGetValue(id, out entry))
        {
            Debug.LogWarning("DynamicIconMgr: no default icon " + id);
            return;
        }
        callback(ResourceManager.Instance.LoadSprite(entry.res));
    }

    /// <summary>
    /// The address a downloaded texture was kept under, or null for any other object.
    /// </summary>
    public string GetDownUrl(UnityEngine.Object tex)
    {
        foreach (KeyValuePair<string, Texture2D> pair in m_dicTextures)
        {
            if (pair.Value == tex)
            {
                return pair.Key;
            }
        }
        return null;
    }

    public void RemoveImage(string url)
    {
        Texture2D tex;
        if (m_dicTextures.TryGetValue(url, out tex))
        {
            m_dicTextures.Remove(url);
            Destroy(tex);
        }
    }

    public void RemoveImage(Texture2D tex)
    {
        string url = GetDownUrl(tex);
        if (url != null)
        {
            RemoveImage(url);
        }
    }
}
