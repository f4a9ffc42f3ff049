/*
 * Shows one character item in a list, with a title, a sprite and a multi-state button built from a
 * config entry and the player's data. Open picks the button state, and OnClickButton sends the tap
 * to an ItemManager call based on that state. Init must run first, because Open reads the player
 * data that Init caches. Tapping the background broadcasts UpdateCharacterItemSelectEvent with
 * this item's id, and each enabled item lights its highlight only when that id matches its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

/// <summary>
/// 英雄列表处理类
/// </summary>
public class CharacterItemContent : MonoBehaviour {

    /// <summary>
    /// Set by Open and reset to 0 by Close. It is both the id passed to ItemManager and the value
    /// compared against the selection event payload.
    /// </summary>
    public int m_id;

    [SerializeField]
    private ItemButton m_button;

    [SerializeField]
    private Button m_bgButton;


    [SerializeField]
    private Image m_image;



    [SerializeField]
    private Text m_title;

    [SerializeField]
    private GameObject m_light;

    [SerializeField]
    private GameObject m_tag;

	[SerializeField]

	private uTools.uTweenScale m_imageTween;


    PlayerData m_playerData;
    /// <summary>
    /// Guards Init so the parent change and the two click listeners are applied only once per
    /// object, even when the item is reused.
    /// </summary>
    bool m_hadInit;

    eSeviceItemType m_itemType;

    public void Init(Transform parent)
    {
        if (m_hadInit)
        {
            return;
        }
        m_hadInit = true;

        transform.SetParent(parent, false);
        // Cached here and dereferenced in Open, so calling Open before Init would fail on a null
        // reference.
        m_playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);

        MyUIEventListener.AddEventLister(m_button, my_UiEventType.click, OnClickButton);
        MyUIEventListener.AddEventLister(m_bgButton, my_UiEventType.click, OnSelectButton);
    }

    void OnEnable()
    {
        // The listener is active only while the object is enabled, so closed items ignore
        // selection changes.
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterItemSelectEvent, UpdateCharacterItemSelect);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterItemSelectEvent, UpdateCharacterItemSelect);
    }

    public void Open(CharacterItemEntry entry, eSeviceItemType type)
    {
        gameObject.SetActive(true);

        m_id = entry.id;
        m_itemType = type;
        m_title.text = LanguageTextManager.GetString(entry.nameKey);
        m_image.sprite = ResourceManager.Instance.LoadSprite(entry.spritePath);
        m_image.SetNativeSize();

        // The order of these checks decides the state. Equipped beats owned, and owned beats the
        // active, fragment and price cases, so an owned fragment item shows ItemGet rather than
        // progress.
        if (m_playerData.IsCurrentCharacterItem(m_id, type))
        {
            m_button.type = ItemButtonType.ItemUse;
        }
        else if (m_playerData.IsOwnCharacterItem(m_id, type))
        {
            m_button.type = ItemButtonType.ItemGet;
        }
        else if (entry.eventType == eItemEnevtType.active)
        {
            m_button.type = ItemButtonType.ActiveOnly;
        }
        else if (entry.eventType == eItemEnevtType.fragment)
        {
            CharacterItemEntry fragmentEntry = null;
            if (ItemManager.Instance.TryGetItemEntry(entry.fragmentID, out fragmentEntry))
            {
                int amount = m_playerData.GetFragmentAmount(entry.fragmentID);
                // The clamp keeps the count within the requirement. With fragmentAmount 10 and 12
                // collected, amount becomes 10, the text reads "10/10" and the state is
                // FragmentCollected.
                amount = Mathf.Clamp(amount, 0, entry.fragmentAmount);

                float value = amount / (float)entry.fragmentAmount;
                // A small nonzero ratio is raised so the bar stays visible. For 1 of 20, value is
                // 0.05 and is shown as 0.1, while 0 stays 0. The state test uses the real ratio,
                // not the shown one.
                float valueShow = value == 0 ? 0 : Mathf.Clamp(value, 0.1f, 1);

                m_button.type = value >= 1 ? ItemButtonType.FragmentCollected : ItemButtonType.FragmentCollecting;
                m_button.m_slider.value = valueShow;
                m_button.progressTxt.text = (amount + "/" + entry.fragmentAmount);
                m_button.m_fragmentImage.sprite = ResourceManager.Instance.LoadSprite(fragmentEntry.spritePath);

            }
            else
            {
                TraceUtil.LogError(SystemModel.Item, "unknow fragmentID! fragmentID = " + entry.fragmentID, null);
            }
        }
        else
        {
            m_button.type = ItemButtonType.ItemCoinBuy;
            m_button.m_ImageTxt.text = entry.price.ToString();
        }

        // The tag depends only on the entry's event type, whatever button state was chosen above.
        m_tag.gameObject.SetActive(entry.eventType == eItemEnevtType.active);
    }

    public void OnClickButton(GameObject go)
    {
        // ItemUse means the item is already equipped, so the tap does nothing. Each other state
        // maps to exactly one ItemManager action.
        switch(m_button.type)
        {
            case ItemButtonType.ItemUse:
                break;
            case ItemButtonType.ItemGet:
                ItemManager.Instance.UseItem(m_id, m_itemType);
                break;
            case ItemButtonType.ItemCoinBuy:
                ItemManager.Instance.TryBuyItem(m_id, m_itemType);
                break;
            case ItemButtonType.ActiveOnly:
                ItemManager.Instance.BuyActiveItem(m_id, m_itemType);
                break;
            case ItemButtonType.FragmentCollecting:
                ItemManager.Instance.ShowFragment(m_id, m_itemType);
                break;
            case ItemButtonType.FragmentCollected:
                ItemManager.Instance.ReedemFragment(m_id, m_itemType);
                break;
            default:
                break;

        }
    }

    private void OnSelectButton(GameObject go)
    {
		m_imageTween.PlayForward ();

        MySkyNet.OnDlogCustomEvent("everydress-select",m_id.ToString());
        // The payload is the boxed id, which UpdateCharacterItemSelect casts back to int. This
        // item receives its own event too, and that lights it.
        EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemSelectEvent, m_id);
    }

    public void Close()
    {
        // Clears the id before hiding so the pooled object carries no stale id until the next
        // Open.
        m_id = 0;
        gameObject.SetActive(false);
    }

    public void UpdateCharacterItemSelect(object mess)
    {
        // The payload must be a boxed int item id, even though the local is named type.
        int type = (int)mess;
        m_light.SetActive(m_id == type);
    }
}
