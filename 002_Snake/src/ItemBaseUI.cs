/*
 * Drives the character-item collection window. Four tab toggles pick an item category, and for
 * that category the window builds a list of entries from ItemManager config, can sort it, and
 * opens one pooled CharacterItemContent per visible slot inside a grid. Open reads the currency
 * labels, the player's equipped item per category and the preview skin, then opens the preview
 * window. JumpTab then either switches to a requested tab, which rebuilds through that tab's
 * toggle handler, or rebuilds the current tab when isReset is set. Registered events update the
 * currency labels and the stored selection, and show a purchase or fragment-exchange result. After
 * a sorted rebuild, the grid height is recomputed one frame later and the list scrolls so the
 * equipped item's row is in view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

public class ItemBaseUI : MyWndBase 
{
    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_diamondTxt;
    [SerializeField]
    private Text m_coinTxt;
    [SerializeField]
    private Button m_closeButton;

    [SerializeField] /*设置tooggle按钮和文本*/
    private Toggle m_toggleBody;
    [SerializeField]
    private Toggle m_toggleHead;
    [SerializeField]
    private Toggle m_toggleFoot;
    [SerializeField]
    private Toggle m_toggleLight;

    [SerializeField]
    private Text m_toggleBodyTxt;
    [SerializeField]
    private Text m_toggleHeadTxt;
    [SerializeField]
    private Text m_toggleFootTxt;
    [SerializeField]
    private Text m_toggleLightTxt;

	[SerializeField]
	private GameObject m_toggleBodyCircle;
	[SerializeField]
	private GameObject m_toggleHeadCircle;
	[SerializeField]
	private GameObject m_toggleFootCircle;
	[SerializeField]
	private GameObject m_toggleLightCircle;

    [SerializeField]
    private RectTransform m_layoutRT;
    [SerializeField]
    private GridLayoutGroup m_layoutGrid;
    [SerializeField]
    private MaskParticlesCutting m_maskParticlesCutting;
    [SerializeField]
    private BuySuccessItemShow m_buyItemShow;
    [SerializeField]
    private Button m_diamondAddButton;
    [SerializeField]
    private Button m_coinAddButton;

    /// <summary>
    /// Public so other windows can read it; Open copies the player's current color ID here for the
    /// preview window.
    /// </summary>
    public int m_currentSelectColorID = -1;

    private GameObject contentGo;
    private PlayerData m_playerData;
    /// <summary>
    /// Set from Open's first parameter or from SetIsReset; JumpTab rebuilds the current tab only
    /// when it is true.
    /// </summary>
    private bool isReset = false;
    /// <summary>
    /// Pooled item cells keyed by their slot index in the sorted list, not by item id; cells are
    /// created on demand, reused across tabs, and only opened or closed.
    /// </summary>
    private Dictionary<int, CharacterItemContent> m_listContent = new Dictionary<int, CharacterItemContent>();
    //eSeviceItemType,CharacterItemEntry 当前选中的类型，展示数据容器
    private Dictionary<eSeviceItemType, Dictionary<int, CharacterItemEntry>> m_dic =
        new Dictionary<eSeviceItemType, Dictionary<int, CharacterItemEntry>>();
    /// <summary>
    /// Built once per category on first use; SortData sorts this cached list in place, so a later
    /// Reset(false) keeps the last sorted order.
    /// </summary>
    private Dictionary<eSeviceItemType, List<CharacterItemEntry>> m_sortList =
        new Dictionary<eSeviceItemType, List<CharacterItemEntry>>();  //id排序之后的数据
    public eSeviceItemType m_itemType = eSeviceItemType.head;
    /// <summary>
    /// Item id selected in each category, seeded in Open from the player's equipped items and
    /// updated by selection events; Reset reads the current category's entry, so Open must have run
    /// first.
    /// </summary>
    private Dictionary<eSeviceItemType, int> mSelectItemID = new Dictionary<eSeviceItemType, int>();
    private List<int> timeLimitItem = new List<int>();

    public override void Init()
    {
        base.Init();

        // Head is the default tab, so its label starts in the selected color.
        m_itemType = eSeviceItemType.head;
        m_toggleHeadTxt.color = ColorConfig.COMMON_DEEP_BLUE;
        // Category to (item id to entry); Reset builds its per-category lists from these values.
        m_dic = ItemManager.Instance.GetItemConfig();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, CloseButtonClick);
        MyUIEventListener.AddEventLister(m_diamondAddButton, my_UiEventType.click, AddDiamondButtonClick);
        MyUIEventListener.AddEventLister(m_coinAddButton, my_UiEventType.click, AddCoinButtonClick);
        MyWidgetEvent.RegisterUIEvent(m_toggleBody, my_WidgetEvent.toggle, OnToggleBody);
        MyWidgetEvent.RegisterUIEvent(m_toggleHead, my_WidgetEvent.toggle, OnToggleHead);
        MyWidgetEvent.RegisterUIEvent(m_toggleFoot, my_WidgetEvent.toggle, OnToggleFoot);
        MyWidgetEvent.RegisterUIEvent(m_toggleLight, my_WidgetEvent.toggle, OnToggleLight);
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateCurrencyEvent, UpdateCurrency);
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterItemEvent, UpdateCharacterItem);
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterItemSelectEvent, UpdateCharacterItemSelect);
        EventManager.Instance.RegisteEvent(EventType.BuyItemReceiveEvent, BuyItemReceive);
        EventManager.Instance.RegisteEvent(EventType.ExchangeFrangmentResult, ExchangeFrangment);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCurrencyEvent, UpdateCurrency);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterItemEvent, UpdateCharacterItem);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterItemSelectEvent, UpdateCharacterItemSelect);
        EventManager.Instance.RemoveEventHandel(EventType.BuyItemReceiveEvent, BuyItemReceive);
        EventManager.Instance.RemoveEventHandel(EventType.ExchangeFrangmentResult, ExchangeFrangment);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
        Dictionary<int, LanguageTextEntry> entry = ConfigContainer.Instance.GetScriptableObject<LanguageDataBase>(eConfigType.language).Get();
        //获取对应的本地数据
        m_playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        // The prefab that GetOneContent clones; it must be loaded before any Reset.
        contentGo = Resources.Load(UIContentPathConfig.ITEM_CHARACTER_CONTENT, typeof(GameObject)) as GameObject;
    }

    //如果当前的index没有content，则在此生成一个，将其加入字典中
    public CharacterItemContent GetOneContent(int index)
    {
        // A new cell is named after its slot index so that Sibling can order it among the existing
        // children by parsing their names.
        if (!m_listContent.ContainsKey(index))
        {
            GameObject go = GameObject.Instantiate(contentGo);
            CharacterItemContent content = go.GetComponent<CharacterItemContent>();
            content.transform.name = index.ToString();
            m_listContent.Add(index, content);
            content.Init(m_layoutRT);
            Sibling(index, content);// 调整位置
            return content;
        }
        else
        {
            return m_listContent[index];
        }
    }

    /// <summary>
    /// Moves the new cell before the first child whose name, parsed as an int, is larger than
    /// index, so children stay in slot order even when slots are created out of order; every child
    /// of m_layoutRT must have an integer name or int.Parse throws. Example: children 0, 1, 4 and
    /// index 2 → placed at position 2, before 4. If no child is larger, the position left by Init
    /// is kept.
    /// </summary>
    private void Sibling(int index, CharacterItemContent cic)
    {
        for (int i = 0; i < m_layoutRT.childCount; i++) 
        {
            int sibID = int.Parse(m_layoutRT.GetChild(i).name);
            if (index < sibID)
            {
                cic.transform.SetSiblingIndex(i);//根据ID调整每个位置
                break;
            }
        }
    }

    //通过拿数据，设置数据----查找对应的本地资源库固定格式，执行生成；
    public void Reset(bool isSort)
    {
        //对该面板持有的数据存储按id进行排序
        List<CharacterItemEntry> list;
        // The list is created once per category from the config values and reused afterwards.
        if (!m_sortList.TryGetValue(m_itemType, out list))
        {
            list = new List<CharacterItemEntry>(m_dic[m_itemType].Values);
            m_sortList.Add(m_itemType, list);
        }
        //将数据按碎片的排序方式进行第二次排序
        if (isSort)
        {
            // Sorts the cached list itself, so its order persists for later resets that do not
            // sort.
            SortData(ref list);
        }

        // Closes every open cell first; cells for slots skipped below stay closed.
        HideAllContent();
        //排序之后的数据进行处理初始化
        for (int i = 0; i < list.Count; i++)
        {
            // A time-limited item is hidden unless its time window is active, the player owns it,
            // or its fragments can be composed. A skipped item leaves its slot unused: with five
            // entries and entry 2 skipped, cells 0, 1, 3 and 4 open.
            if (list[i].timeLimit && !ItemManager.Instance.IsTimeLimitItem(list[i].id) && !m_playerData.IsOwnCharacterItem(list[i].id, m_itemType)
				&& !m_playerData.GetFragmentComposable(list[i].fragmentID))
            {
                continue;
            }
            // Slot index i, not item id, keys the cell, so the same cell shows different items on
            // different tabs.
            CharacterItemContent content = GetOneContent(i);//生成一个新的或者返回已经生成的
            content.Open(list[i], m_itemType);//初始化事件监听
        }

        if (isSort)
        {
            // Grid size and scroll position are recomputed only after a sort.
            SetContentSizeNextFlame();
        }

        m_maskParticlesCutting.SetParticlesCutting();
        // Broadcasts the stored selection for this category; this window's own
        // UpdateCharacterItemSelect handler receives it too.
        EventManager.Instance.TriggerEvent(EventType.UpdateCharacterItemSelectEvent, mSelectItemID[m_itemType]);
    }

    public void HideAllContent()
    {
        foreach (var data in m_listContent)
        {
            // Only active cells are closed, so an already closed cell is not closed again.
            if (data.Value.gameObject.activeInHierarchy)
            {
                data.Value.Close();
            }
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        //是否排序
        isReset = (bool)param[0];
        // Refreshes the time-limit config before Reset checks IsTimeLimitItem.
        ItemManager.Instance.GetTimeLimitConfig();
        m_diamondTxt.text = m_playerData.GetCurrency(ePriceType.diamond).ToString();
        m_coinTxt.text = m_playerData.GetCurrency(ePriceType.coin).ToString();
        // Casts 1 to 4 to eSeviceItemType to fill the selection map; Reset throws
        // KeyNotFoundException for any category not filled here.
        for (int i = 1; i <= 4; i++)
        {
            mSelectItemID[(eSeviceItemType)i] = m_playerData.GetCurrentCharacterItem((eSeviceItemType)i);
        }
        //用于预览界面需求设置皮肤，传入当前界面的预览皮肤id
        m_currentSelectColorID = m_playerData.mCurrentColorID;
        MyWndManager.Instance.Open(MyWndID.PreviewUI);
        FrontUI frontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        frontUI.SetAnimActive(false);
        m_buyItemShow.Close();
        CloseLoadingImg();
        MiroToActivityData xfActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // The diamond add button is shown only when this activity is available.
        bool showGetCoinByAds = xfActivityData.isActivityAvaible(10033.ToString());
        m_diamondAddButton.gameObject.SetActive(showGetCoinByAds);

        ResetToggleCircle();
        // Paired with RemoveListener in Close, so each open adds one listener; when the tween
        // finishes, the particle mask is reapplied to the final layout.
        tween.onFinished.AddListener(OnTweenFinished);
    }

    private void OnTweenFinished()
    {
        m_maskParticlesCutting.SetParticlesCutting();
    }

    public override void JumpTab(MyWndJumpTemple jumpTemple = null)
    {
        if (jumpTemple != null)
        {
            eSeviceItemType tabType;
            // A requested tab is applied through ToggleClick, whose toggle handlers call
            // Reset(true); returning here avoids a second rebuild.
            if (jumpTemple.tab1.HasValue)
            {
                tabType = (eSeviceItemType)jumpTemple.tab1;
                ToggleClick(tabType);
                return;
            }
        }

        if (isReset)
        {
            Reset(true);
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // The body tab's label is not set here.
        m_title.text = LanguageTextManager.GetString("IDS_ITEMUI_MYCOLLECTION");
        m_toggleHeadTxt.text = LanguageTextManager.GetString("IDS_ITEMUI_HEADPAGE");
        m_toggleFootTxt.text = LanguageTextManager.GetString("IDS_ITEMUI_FOOT");
        m_toggleLightTxt.text = LanguageTextManager.GetString("IDS_ITEMUI_SFX");
    }

    public void SetIsReset(bool reset)
    {
        isReset = reset;
    }

    private void UpdateCharacterItem(object mess)
    {
        if (mess == null)
        {
            return;
        }
        // The message carries the category as a boxed int.
        eSeviceItemType type = (eSeviceItemType)(int)mess;
        mSelectItemID[type] = m_playerData.GetCurrentCharacterItem(type);
        // Rebuilds without sorting: cells reopen with current data in the previous order, and the
        // grid size and scroll position are not recomputed.
        Reset(false);
        ResetToggleCircle();
    }

    private void UpdateCharacterItemSelect(object mess = null)
    {
        // Stores the id under the current tab's category; mess must be a boxed int.
        mSelectItemID[m_itemType] = (int)mess;
    }

    private void BuyItemReceive(object mess)
    {
        BuyItem_STC d = mess as BuyItem_STC;
        // Code 0 is treated as success; only then is the bought item shown, as a single item with
        // count 1.
        if (d.code == 0)
        {
            List<SingleItem> list = new List<SingleItem>();
            SingleItem item = new SingleItem();
            item.id_ = d.id;
            item.type_ = d.type;
            item.count = 1;
            list.Add(item);
            m_buyItemShow.Open(list, (eSeviceItemType)d.type);
        }
    }

    private void ExchangeFrangment(object mess)
    {
        ExchangeFrangmentResult_STC data = mess as ExchangeFrangmentResult_STC;
        // Any non-zero code is logged and nothing is shown.
        if (data.code != 0)
        {
            TraceUtil.LogError(SystemModel.Item, "ItemBaseUI ExchangeFrangment Error,code = " + data.code, null);
            return;
        }
        List<SingleItem> list = new List<SingleItem>();
        SingleItem item = new SingleItem();
        item.id_ = data.itemId;
        item.type_ = data.type;
        item.count = 1;
        list.Add(item);
        m_buyItemShow.Open(list, (eSeviceItemType)data.type);
    }

    private void SortData(ref List<CharacterItemEntry> list)
    {
        // Sort order: owned items first, then items whose fragments can be composed, then
        // ascending displayPriority, then price, then id; the final id compare gives a total order
        // whenever ids differ.
        list.Sort((c1, c2) =>
        {
            // Comparing c2's ownership to c1's puts owned items first: if c1 is owned and c2 is
            // not, false.CompareTo(true) is -1, so c1 comes first.
            int value1 = m_playerData.IsOwnCharacterItem(c2.id, m_itemType).CompareTo(m_playerData.IsOwnCharacterItem(c1.id, m_itemType));
            if (value1 != 0)
            {
                return value1;
            }
            // Composable maps to 0 and everything else to 1, so composable items sort ahead.
            int b1 = m_playerData.GetFragmentComposable(c1.fragmentID) ? 0 : 1;
            int b2 = m_playerData.GetFragmentComposable(c2.fragmentID) ? 0 : 1;
            int value2 = b1.CompareTo(b2);
            if (value2 != 0)
            {
                return value2;
            }
            int value3 = c1.displayPriority.CompareTo(c2.displayPriority);
            if (value3 != 0)
            {
                return value3;
            }
            int value4 = c1.price.CompareTo(c2.price);
            if (value4 != 0)
            {
                return value4;
            }
            return c1.id.CompareTo(c2.id);
        });
    }

    public override void Close()
    {
        // Undoes what Open did: closes the preview window, restores the front UI animation and
        // detaches the tween listener.
        MyWndManager.Instance.Close(MyWndID.PreviewUI);

        FrontUI frontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        frontUI.SetAnimActive(true);

        tween.onFinished.RemoveListener(OnTweenFinished);
        base.Close();
    }

    public void CloseButtonClick(GameObject go)
    {
        Close();
        // The front window is reopened after this one closes.
        MyWndManager.Instance.Open(MyWndID.FrontUI);
    }

    public void AddDiamondButtonClick(GameObject go)
    {
        Close();
        // This window closes before ItemManager shows its popup.
        ItemManager.Instance.OnSharePopupClick(true);
    }

    public void AddCoinButtonClick(GameObject go)
    {
        string title = LanguageTextManager.GetString("IDS_POPUP_EVENTTITLE");
        string content = LanguageTextManager.GetString("IDS_POPUP_GETMONEY");
        string confirm = LanguageTextManager.GetString("IDS_POPUP_GETMONEYCONFIRM");
        // Arguments are passed in the order content, confirm text, title.
        MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, content, confirm, title);
    }

    public void UpdateCurrency(object mess)
    {
        ePriceType type = (ePriceType)(int)mess;
        switch (type)
        {
            case ePriceType.diamond: m_diamondTxt.text = m_playerData.GetCurrency(ePriceType.diamond).ToString(); break;
            // Any currency type other than diamond refreshes the coin label.
            default: m_coinTxt.text = m_playerData.GetCurrency(ePriceType.coin).ToString(); break;
        }
    }

    public void OnToggleBody(object[] arr)
    {
        // arr[0] holds the toggle's new state. Both the deselected and the selected tab recolor
        // their label, but only selection switches the category and rebuilds.
        bool isSelect = (bool)arr[0];
        Color32 color = isSelect ? ColorConfig.COMMON_DEEP_BLUE : ColorConfig.COMMON_SHALLOW_BLUE;
        m_toggleBodyTxt.color = color;
        if (!isSelect)
        {
            return;
        }
        m_itemType = eSeviceItemType.body;
        HideAllContent();//隐藏上一次点击的content
		Reset(true);
    }

    public void OnToggleHead(object[] arr)
    {
        bool isSelect = (bool)arr[0];
        Color32 color = isSelect ? ColorConfig.COMMON_DEEP_BLUE : ColorConfig.COMMON_SHALLOW_BLUE;
        m_toggleHeadTxt.color = color;
        if (!isSelect)
        {
            return;
        }

        // Records a custom event for this tab; the body tab records none.
        MySkyNet.OnDlogCustomEvent("characterimage-click", string.Empty, string.Empty, string.Empty);
        m_itemType = eSeviceItemType.head;
        HideAllContent();
        Reset(true);
    }

    public void OnToggleFoot(object[] arr)
    {
        bool isSelect = (bool)arr[0];
        Color32 color = isSelect ? ColorConfig.COMMON_DEEP_BLUE : ColorConfig.COMMON_SHALLOW_BLUE;
        m_toggleFootTxt.color = color;
        if (!isSelect)
        {
            return;
        }
        MySkyNet.OnDlogCustomEvent("persontrack-click", string.Empty, string.Empty, string.Empty);
        m_itemType = eSeviceItemType.foot;
        HideAllContent();
        Reset(true);
    }

    public void OnToggleLight(object[] arr)
    {
        bool isSelect = (bool)arr[0];
        Color32 color = isSelect ? ColorConfig.COMMON_DEEP_BLUE : ColorConfig.COMMON_SHALLOW_BLUE;
        m_toggleLightTxt.color = color;
        if (!isSelect)
        {
            return;
        }
        MySkyNet.OnDlogCustomEvent("aureole-click", string.Empty, string.Empty, string.Empty);
        m_itemType = eSeviceItemType.light;
        HideAllContent();
        Reset(true);
    }

    private void ToggleClick(eSeviceItemType type)
    {
        // All four toggles are switched off and their handlers invoked explicitly, because setting
        // isOn to the value it already has does not raise onValueChanged. This way every label is
        // recolored and the target tab's handler always runs Reset(true).
        m_toggleBody.isOn = false;
        m_toggleHead.isOn = false;
        m_toggleFoot.isOn = false;
        m_toggleLight.isOn = false;
        m_toggleBody.onValueChanged.Invoke(false);
        m_toggleHead.onValueChanged.Invoke(false);
        m_toggleFoot.onValueChanged.Invoke(false);
        m_toggleLight.onValueChanged.Invoke(false);
        // A type with no matching case leaves all tabs off and nothing rebuilt.
        switch (type)
        {
            case eSeviceItemType.head: { m_toggleHead.isOn = true; m_toggleHead.onValueChanged.Invoke(true); break; }
            case eSeviceItemType.foot: { m_toggleFoot.isOn = true; m_toggleFoot.onValueChanged.Invoke(true); break; }
            case eSeviceItemType.light: { m_toggleLight.isOn = true; m_toggleLight.onValueChanged.Invoke(true); break; }
            case eSeviceItemType.body: { m_toggleBody.isOn = true; m_toggleBody.onValueChanged.Invoke(true); break; }
            default: break;
        }
    }

    private void SetContentSizeNextFlame()
    {
        StartCoroutine(SetContentSizeNextFlameCoroutine()); // 排序之后进行坐标的计算
    }

    private IEnumerator SetContentSizeNextFlameCoroutine()
    {
        // Waits one frame so the GridLayoutGroup has laid out the reopened cells before
        // preferredHeight is read; 15 units of padding are added to the height.
        yield return null;
        m_layoutRT.sizeDelta = new Vector2(m_layoutRT.sizeDelta.x, m_layoutGrid.preferredHeight + 15f);
        FixPosition();
    }

    public void FixPosition()
    {
        // The equipped item id for this category, matched against each active cell's m_id.
        int index = m_playerData.GetCurrentCharacterItem(m_itemType);
        CharacterItemContent cic = null;
        int count = 0;
        foreach (var data in m_listContent)
        {
            if (data.Value.gameObject.activeInHierarchy)
            {
                if (index == data.Value.m_id)
                {
                    cic = data.Value;
                }
                count++;
            }
        }
        Vector3 pos = m_layoutRT.anchoredPosition3D;
        float y = 0;
        // If the equipped item is not shown, the scroll position is left unchanged.
        if (cic != null)
        {
            // Row = sibling index / 3 with integer division (three cells per row), times row
            // height, minus 100 so the row sits below the top. Example: sibling 7, cell height
            // 200, spacing 20 → 7/3 = 2 → 2*220-100 = 340.
            y = cic.transform.GetSiblingIndex() / 3 * (m_layoutGrid.cellSize.y + m_layoutGrid.spacing.y) - 100f;
            // The clamp's upper limit is the height of all full rows of active cells: 10 active
            // cells → 3*220 = 660, while sibling 1 gives -100, which clamps to 0.
            float maxHeight = count / 3 * (m_layoutGrid.cellSize.y + m_layoutGrid.spacing.y);

            y = Mathf.Clamp(y, 0f, maxHeight);
            m_layoutRT.anchoredPosition3D = new Vector3(pos.x, y, pos.z);
        }
    }

    private void ResetToggleCircle()
    {
        // Each tab's badge is shown when the player's composable dictionary has an entry for that
        // category, whatever the current list contains.
        Dictionary<eSeviceItemType, List<int>> dict = m_playerData.GetComposableDict();
        if (dict.ContainsKey(eSeviceItemType.body))
        {
            m_toggleBodyCircle.SetActive(true);
        }
        else
        {
            m_toggleBodyCircle.SetActive(false);
        }
        if (dict.ContainsKey(eSeviceItemType.head))
        {
            m_toggleHeadCircle.SetActive(true);
        }
        else
        {
            m_toggleHeadCircle.SetActive(false);
        }
        if (dict.ContainsKey(eSeviceItemType.foot))
        {
            m_toggleFootCircle.SetActive(true);
        }
        else
        {
            m_toggleFootCircle.SetActive(false);
        }
        if (dict.ContainsKey(eSeviceItemType.light))
        {
            m_toggleLightCircle.SetActive(true);
        }
        else
        {
            m_toggleLightCircle.SetActive(false);
        }
    }
}
