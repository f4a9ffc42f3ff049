/*
 * Keeps a UI Text in step with the current language: it registers with the language manager on
 * Awake, fills the text from its key, and reapplies the language font each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挂在含有IDS文本的Text上：向LanguageTextManager注册，切换语言时由它调用Reset()重取文本、
/// SetTextFont()换字体；未激活时错过的字体在再次激活时补上
/// </summary>
public class TextExpand : MonoBehaviour
{
    /// <summary>
    /// 文本的IDS key
    /// </summary>
    [SerializeField]
    private string m_key;

    private Text m_text;

    void Awake()
    {
        m_text = GetComponent<Text>();
        LanguageTextManager.AddTextExpand(gameObject, this);
        // Runs after m_text is fetched, since Reset does nothing while m_text is null.
        Reset();
    }

    void OnEnable()
    {
        SetTextFont(LanguageTextManager.LanguageType);
    }

    void OnDestroy()
    {
        LanguageTextManager.RemoveTextExpand(gameObject);
    }

    /// <summary>
    /// 按当前语言重取文本
    /// </summary>
    public void Reset()
    {
        // An empty key leaves the Text as the prefab set it.
        if (m_text != null && !string.IsNullOrEmpty(m_key))
        {
            m_text.text = LanguageTextManager.GetString(m_key);
        }
    }

    public void SetTextFont(eLanguageType type)
    {
        if (m_text != null)
        {
            m_text.font = LanguageTextManager.GetFont(type);
        }
    }
}
