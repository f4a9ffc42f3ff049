/*
 * Displays one reward row. Open shows the count as "x" plus the number, looks up the item entry
 * for its icon and name, and can resize the icon to fit a fixed box.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

public class EmailAwardContent : MonoBehaviour {
    /// <summary>
    /// The short side of the icon is set to 80, and the long side is capped at 110.
    /// </summary>
    private const float NARMAL_SIZE = 80;
    private const float MAX_SIZE = 110;

    [SerializeField]
    private Image m_awardIcon;

    [SerializeField]
    private Text m_text;

    [SerializeField]
    private Text m_des;


    
    public void Open(uint itemId, uint count, bool showText, bool isApplySize = true)
    {
        gameObject.SetActive(true);
        
        m_text.text = "x" + count.ToString();
        if (m_des != null)
        {
            m_des.gameObject.SetActive(showText);
        }
        CharacterItemEntry entry = null;
        // For an unknown item id, the row still shows the count, but the icon and name keep their
        // earlier values.
        if (ItemManager.Instance.TryGetItemEntry((int)itemId, out entry))
        {
            m_awardIcon.sprite = ResourceManager.Instance.LoadSprite(entry.spritePath);
			if (isApplySize) {
				SetImageSize(m_awardIcon.sprite);
			}
            if (m_des != null)
            {
                m_des.text = LanguageTextManager.GetString(entry.nameKey);
            }

            return;
        }

    }
    
	private void SetImageSize(Sprite sprite) {
		float width;
		float height;
		// The aspect ratio is kept. A 200×100 sprite has scale 2: height 80 gives width 160, which
		// is 50 over, so width becomes 110 and height 80 − 25 = 55. A 100×200 sprite gives width
		// 55 and height 110 by the mirrored steps.
		float scale = sprite.rect.width / sprite.rect.height;
		if(scale > 1) {
			height = NARMAL_SIZE;
			width = height * scale;
			float benyond = width - MAX_SIZE;
			if(benyond > 0) {
				width = MAX_SIZE;
				height = height - benyond / scale;
			}
		} else {
			width = NARMAL_SIZE;
			height = width / scale;
			float benyond = height - MAX_SIZE;
			if(benyond > 0) {
				height = MAX_SIZE;
				width = width - benyond * scale;
			}
		}
		m_awardIcon.rectTransform.sizeDelta = new Vector2(width, height);
	}

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
