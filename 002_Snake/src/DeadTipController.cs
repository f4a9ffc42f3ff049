/*
 * Fills a tip bar that appears from the top with a head icon, a name and a localized tip. Setup
 * looks up the head id among the characterHead config entries and loads that entry's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

/// <summary>
/// 死亡维护提示顶条，从顶部出现的tip
/// </summary>
public class DeadTipController : MonoBehaviour {

    [SerializeField]
    private Transform m_headAnchor;


    [SerializeField]
    private Text m_nameText;

    [SerializeField]
    private Text m_tipText;

    [SerializeField]
    private Image m_icon;

    private GameObject m_headImageObj;

    // Use this for initialization
    void Start()
    {

    }

    public void Setup(int headId, string name, string tip)
    {
        CharacterItemEntry item = ConfigContainer.Instance.GetCharacterItemEntry(headId, eConfigType.characterHead);
        // For an unknown head id, the icon keeps its previous sprite and scale.
        if (item != null)
        {
            m_icon.sprite = ResourceManager.Instance.LoadSprite(item.spritePath);
            m_icon.SetNativeSize();
            // Native size followed by a scale of 0.4, so a 200-pixel sprite displays at 80 pixels.
            m_icon.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

        }

        m_nameText.text = name;
        // The tip is a language key, while the name is shown exactly as passed.
        m_tipText.text = LanguageTextManager.GetString(tip);

        
    }
}
