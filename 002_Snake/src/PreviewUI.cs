/*
 * Color picker with a character preview. FirstOpen loads the player data and the color table, then
 * builds one ColorContent per color plus a random entry under id -1. Each Open raises
 * UpdateCharacterColorEvent with the current color id. UpdateCharacterColor, subscribed by
 * RegisteEvent inside base.Open, then shows the matching swatch. Each Open also instantiates a
 * preview window object, which Close destroys. The toggle slides the color list with the tween.
 */
using System.Collections.Generic;
using uTools;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class PreviewUI : MyWndBase
{
    [SerializeField]
    private Text m_colorTitle;

    [SerializeField]
    private Text m_previewTitle;

    [SerializeField]
    private Transform m_colorLayoutRoot;
    
    [SerializeField]
    private Toggle m_colorToggle;
    
    [SerializeField]
    private Image m_colorImgae;

    [SerializeField]
    private Image m_randomColorImgae;

    [SerializeField]
    private uTweenPosition m_tween;

    [SerializeField]
    private GameObject m_previewWindowPrefab;

    private GameObject m_previewWindow;

    /// <summary>
    /// Color table keyed by color id, loaded in FirstOpen. It must be set before any
    /// UpdateCharacterColorEvent arrives.
    /// </summary>
    private Dictionary<int, ColorEntry> m_dicColorEntry;

    /// <summary>
    /// Built list entries by id, where -1 is the random choice.
    /// </summary>
    private Dictionary<int, ColorContent> m_dicColorContent = new Dictionary<int, ColorContent>();

    /// <summary>
    /// The id drawn by the latest random pick.
    /// </summary>
    private int randomColorId;

    private PlayerData m_playerData;

    public override void Init()
    {
        base.Init();
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterColorEvent, UpdateCharacterColor);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterColorEvent, UpdateCharacterColor);
    }
    
    public override void RefreshView()
    {
        base.RefreshView();
        m_colorTitle.text = LanguageTextManager.GetString("IDS_ITEMUI_CHOOSECOLOR");
        m_previewTitle.text = LanguageTextManager.GetString("IDS_ITEMUI_PREVIEW");
    }

    private void UpdateCharacterColor(object mess)
    {
        int colorId = (int)mess;
        // An id of -1 means random. The random image is shown, the swatch's parent is hidden, and
        // a table entry is drawn. With 4 entries, Random.Range(0, 4) returns 0 to 3 because the
        // int overload excludes the upper bound.
        if (colorId == -1)
        {
            m_randomColorImgae.gameObject.SetActive(true);
            m_colorImgae.transform.parent.gameObject.SetActive(false);

            List<ColorEntry> colorEntryList = new List<ColorEntry>(m_dicColorEntry.Values);
            int randomIdx = Random.Range(0, colorEntryList.Count);
            randomColorId = colorEntryList[randomIdx].id;
            colorId = randomColorId;
        }
        else
        {
            m_randomColorImgae.gameObject.SetActive(false);
            m_colorImgae.transform.parent.gameObject.SetActive(true);
        }

        ColorEntry colorEntry;
        // An id missing from the table leaves the swatch color unchanged.
        if (m_dicColorEntry.TryGetValue(colorId, out colorEntry))
        {
            m_colorImgae.color = colorEntry.color;
        }
    }

    public override void AddWidgetListener()
    {
        MyWidgetEvent.RegisterUIEvent(m_colorToggle, my_WidgetEvent.toggle, OnToggle);
    }

    public void OnToggle(object[] arr)
    {
        bool val = (bool)arr[0];
        //点击 选择颜色
        if(val)
            MySkyNet.OnDlogCustomEvent("selectcolour-click");

        // Turning the toggle on or off plays the list tween in opposite directions; only turning
        // it on is logged.
        m_tween.Play(!val);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
        m_playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        m_dicColorEntry = ConfigContainer.Instance.GetScriptableObject<ColorDataBase>(eConfigType.color).Get();
        GameObject contentPrefab = Resources.Load(UIContentPathConfig.ITEM_COLOR_CONTENT, typeof(GameObject)) as GameObject;

        GameObject go_random = GameObject.Instantiate(contentPrefab) as GameObject;
        ColorContent content_random = go_random.GetComponent<ColorContent>();
        content_random.Init(-1, null, m_colorLayoutRoot, true);
        // The ContainsKey checks keep only the first content stored for an id.
        if (!m_dicColorContent.ContainsKey(-1))
        {
            m_dicColorContent.Add(-1, content_random);
        }

        foreach (var kv in m_dicColorEntry)
        {
            GameObject go = GameObject.Instantiate(contentPrefab) as GameObject;
            ColorContent content = go.GetComponent<ColorContent>();
            content.Init(kv.Key, kv.Value, m_colorLayoutRoot);
            if (!m_dicColorContent.ContainsKey(kv.Key))
            {
                m_dicColorContent.Add(kv.Key, content);
            }
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // This works because base.Open has already called RegisteEvent, and FirstOpen has already
        // loaded m_playerData.
        EventManager.Instance.TriggerEvent(EventType.UpdateCharacterColorEvent, m_playerData.mCurrentColorID);
        // A new preview object is created on every Open and kept only in this field.
        m_previewWindow = Object.Instantiate(m_previewWindowPrefab);
    }
    

    public override void Close()
    {
        base.Close();
        // Unity's object truth test skips the Destroy when no preview exists or it is already
        // destroyed.
        if (m_previewWindow) Object.Destroy(m_previewWindow);
    }
}
