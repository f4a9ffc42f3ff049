/*
 * Swaps a button's background sprite whenever its style type is set through the property.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用按钮：按type切换底图（m_typeSprites按ComminButtonType的数值排列）
/// </summary>
public class CommonButton : MonoBehaviour
{
    [SerializeField]
    private ComminButtonType m_type;
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private Sprite[] m_typeSprites;

    public ComminButtonType type
    {
        get { return m_type; }
        set
        {
            m_type = value;
            // Setting only the serialized field does not change the image; a type past the sprite
            // array's end, or a missing image or array, keeps the current sprite.
            if (m_image != null && m_typeSprites != null && (int)m_type < m_typeSprites.Length)
            {
                m_image.sprite = m_typeSprites[(int)m_type];
            }
        }
    }
}
