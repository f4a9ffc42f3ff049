/*
 * Draws one swatch in a color picker. Init runs once: it stores the color id and entry, sets the
 * parent, binds the click and shows either the swatch image or the random-color marker. A click
 * saves the id as the player's current color, writes it to local data and broadcasts
 * UpdateCharacterColorEvent. Each enabled swatch then lights only if the broadcast id equals its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

/// <summary>
/// 角色变色块
/// </summary>
public class ColorContent : MonoBehaviour {

    [SerializeField]
    private GameObject m_light;
    [SerializeField]
    private GameObject m_randomColor;
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private Button m_button;

    private int m_colorID;
    private ColorEntry m_data;

    private bool m_hadInit;

    PlayerData m_playerData;

    /// <summary>
    /// When true, the plain image is hidden and the random marker is shown. The entry's color is
    /// still copied to the hidden image if data exists.
    /// </summary>
    bool m_isRandomColor;

    public void Init(int id, ColorEntry data, Transform parent, bool isRandomColor = false)
    {
        if (m_hadInit)
        {
            return;
        }
        m_hadInit = true;

        m_playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);

        m_colorID = id;
        m_data = data;
        m_isRandomColor = isRandomColor;
        transform.SetParent(parent, false);

        MyUIEventListener.AddEventLister(m_button, my_UiEventType.click, OnSelectButton);

        InitColor();
    }

    void OnEnable()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterColorEvent, UpdateCharacterColor);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterColorEvent, UpdateCharacterColor);
    }

    private void InitColor()
    {
        m_randomColor.SetActive(m_isRandomColor);
        m_image.gameObject.SetActive(!m_isRandomColor);

        // Null data is allowed; the image then keeps whatever color it already had.
        if (m_data != null)
        {
            m_image.color = m_data.color;
        }
    }

    private void OnSelectButton(GameObject go)
    {
        MySkyNet.OnDlogCustomEvent("colourchange-click" , m_colorID.ToString());

        m_playerData.mCurrentColorID = m_colorID;
        // The choice is written to local data before the event fires.
        m_playerData.WriteLocalData();
        EventManager.Instance.TriggerEvent(EventType.UpdateCharacterColorEvent, m_colorID);
    }

    public void UpdateCharacterColor(object mess)
    {
        // The payload is the boxed int sent by OnSelectButton.
        int colorID = (int)mess;
        m_light.SetActive(m_colorID == colorID);
    }
}
