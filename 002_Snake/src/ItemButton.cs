/*
 * Switches an item button between six looks chosen by its ItemButtonType. SetButton reads m_Type
 * and, per case, swaps the Button's own image sprite, toggles which child objects are shown
 * (normal or progress layout, active or inactive background, plain label or icon with text), and
 * sets label text and color. It runs when the component is enabled and when the type property gets
 * a different value. Writing m_Type directly skips the refresh until the next enable.
 */
using UnityEngine;

using UnityEngine.UI;

public class ItemButton : Button
{
    /// <summary>
    /// These serialized references must be assigned in the scene, because SetButton uses the ones
    /// its case touches without checking them.
    /// </summary>
    [SerializeField]
    public ItemButtonType m_Type;
    [SerializeField]
    public Text m_ButtonTxt;
    [SerializeField]
    public Image m_Image;
    [SerializeField]
    public Text m_ImageTxt;

    [SerializeField]
    public GameObject m_bgDisactive;
    [SerializeField]
    public GameObject m_bgActive;

    [SerializeField]
    public GameObject m_normalButton;
    [SerializeField]
    public GameObject m_progressButton;
    [SerializeField]
    public GameObject m_progressEffect;
    [SerializeField]
    public Text progressTxt;
    [SerializeField]
    public Slider m_slider;
    [SerializeField]
    public Image m_fragmentImage;


    /// <summary>
    /// Refreshes the look each time the object becomes active, so a type set in the inspector shows
    /// on first display.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        SetButton();
    }

    public ItemButtonType type
    {
        get
        {
            return m_Type;
        }
        set
        {
            // Only a changed value calls SetButton, so assigning the same type again does not
            // reload the sprite.
            if (m_Type != value)
            {
                m_Type = value;
                SetButton();
            }
        }
    }

    public void SetButton()
    {
        switch (m_Type)
        {
            case ItemButtonType.ItemGet:
                image.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.GREENBIGBTN);
                m_normalButton.SetActive(true);
                m_progressButton.SetActive(false);
                m_ButtonTxt.text = LanguageTextManager.GetString("IDS_ITEMUI_USE");
                m_ButtonTxt.color = ColorConfig.COMMON_GREEN;
                m_ButtonTxt.gameObject.SetActive(true);
                m_ImageTxt.gameObject.SetActive(false);
                m_Image.gameObject.SetActive(false);
                m_bgActive.SetActive(false);
                m_bgDisactive.SetActive(true);
                break;
            // ItemUse is the only case that shows the active background and uses brown label text.
            case ItemButtonType.ItemUse:
                image.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.YELLOWBIGBTN);
                m_normalButton.SetActive(true);
                m_progressButton.SetActive(false);
                m_ButtonTxt.text = LanguageTextManager.GetString("IDS_ITEMUI_INUSE");
                m_ButtonTxt.gameObject.SetActive(true);
                m_ButtonTxt.color = ColorConfig.COMMON_BROWN;
                m_ImageTxt.gameObject.SetActive(false);
                m_Image.gameObject.SetActive(false);
                m_bgActive.SetActive(true);
                m_bgDisactive.SetActive(false);
                break;
            // Coin purchase shows the icon with m_ImageTxt and hides m_ButtonTxt, which is still
            // set to "0" while hidden.
            case ItemButtonType.ItemCoinBuy:
                image.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.GREENBIGBTN);
                m_normalButton.SetActive(true);
                m_progressButton.SetActive(false);
                m_ButtonTxt.color = ColorConfig.COMMON_GREEN;
                m_ImageTxt.color = ColorConfig.COMMON_GREEN;
                m_ButtonTxt.text = "0";
                m_ButtonTxt.gameObject.SetActive(false);
                m_ImageTxt.gameObject.SetActive(true);
                m_Image.gameObject.SetActive(true);
                m_bgActive.SetActive(false);
                m_bgDisactive.SetActive(true);
                break;
            case ItemButtonType.ActiveOnly:
                image.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.GREENBIGBTN);
                m_normalButton.SetActive(true);
                m_progressButton.SetActive(false);
                m_ButtonTxt.text = LanguageTextManager.GetString("IDS_ITEMUI_EVENTONLY");
                m_ButtonTxt.gameObject.SetActive(true);
                m_ButtonTxt.color = ColorConfig.COMMON_GREEN;
                m_ImageTxt.gameObject.SetActive(false);
                m_Image.gameObject.SetActive(false);
                m_bgActive.SetActive(false);
                m_bgDisactive.SetActive(true);
                break;
            // The two fragment cases show the progress layout and leave the normal-layout texts as
            // they were. They differ only in sprite and in whether m_progressEffect is shown.
            // m_slider, progressTxt and m_fragmentImage are not set here.
            case ItemButtonType.FragmentCollecting:
                image.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.MERGEPROGRESS);
                m_normalButton.SetActive(false);
                m_progressButton.SetActive(true);
                m_bgActive.SetActive(false);
                m_bgDisactive.SetActive(true);
                m_progressEffect.SetActive(false);
                break;
            case ItemButtonType.FragmentCollected:
                image.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.MERGEDONE);
                m_normalButton.SetActive(false);
                m_progressButton.SetActive(true);
                m_bgActive.SetActive(false);
                m_bgDisactive.SetActive(true);
                m_progressEffect.SetActive(true);
                break;
        }
    }
}
