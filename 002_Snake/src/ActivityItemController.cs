/*
 * Drives one entry in the activity list. Setup binds it to an ActivityData and its owning
 * ActivityUI, shows the name and at most one tag badge, and decides whether the award tip circle
 * is lit. Clicks go to the parent, which decides the selection and calls OnSelect back. The tip
 * circle is checked again against the shared activity data whenever UpdateSubActivityUI fires;
 * Start adds that listener and OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Activity;

/// <summary>
/// The numeric values must match the tab field of ActivityData, because Setup casts that number
/// straight to this enum.
/// </summary>
public enum ActivityItemTabType
{
    NoTab = 0,
    Comming,
    TimeLimit,
    Newest,
    Hot,
}

public class ActivityItemController : MonoBehaviour
{

    [SerializeField]
    private Button m_selectBtn;
    [SerializeField]
    private GameObject m_normalBG;
    [SerializeField]
    private GameObject m_selectedBG;
    [SerializeField]
    private GameObject[] m_tabBgs;
    [SerializeField]
    private Text m_tabText;
    [SerializeField]
    private Text m_nameText;
    [SerializeField]
    private Color m_normalTextColor;
    [SerializeField]
    private Color m_selectTextColor;
    [SerializeField]
    private GameObject m_tipCircle;

    /// <summary>
    /// Both are set by Setup, and OnClick and RefreshTipCircle read them, so Setup must run before
    /// either of those.
    /// </summary>
    ActivityData m_selfData;
    ActivityUI m_parent;

    bool m_selected = false;

    public ActivityData GetActivityData
    {
        get
        {
            return m_selfData;
        }
    }

	// Use this for initialization
	void Start ()
    {
        m_selectBtn.onClick.AddListener(OnClick);

        EventManager.Instance.RegisteEvent(EventType.UpdateSubActivityUI, OnSubActivityUpdate);
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup(ActivityData data, ActivityUI parent)
    {
        m_selfData = data;
        m_nameText.text = data.activityName;
        m_parent = parent;

        ActivityItemTabType type = (ActivityItemTabType)(int)data.tab;

        // Clearing every badge first means a reused item never keeps the badge of the data it
        // showed before.
        DisableAllTab();
        if ((int)ActivityItemTabType.NoTab != (int)type)
        {
            // Tabs other than NoTab map to background slots shifted by one: Comming (1) uses
            // m_tabBgs[0] and Hot (4) uses m_tabBgs[3].
            m_tabBgs[(int)type - 1].SetActive(true);
        }

        switch (type)
        {
            case ActivityItemTabType.Comming:
                m_tabText.text = LanguageTextManager.GetString("IDS_EVENT_TAG_PREVIEW");
                break;
            case ActivityItemTabType.TimeLimit:
                m_tabText.text = LanguageTextManager.GetString("IDS_EVENT_TAG_LIMIT");
                break;
            case ActivityItemTabType.Newest:
                m_tabText.text = LanguageTextManager.GetString("IDS_EVENT_TAG_NEW");
                break;
            case ActivityItemTabType.Hot:
                m_tabText.text = LanguageTextManager.GetString("IDS_EVENT_TAG_HOT");
                break;
            default:
                m_tabText.text = string.Empty;
                break;
        }

        RefreshTipCircle();
    }

    void DisableAllTab()
    {
        for (int i = 0; i < m_tabBgs.Length; ++i)
        {
            m_tabBgs[i].SetActive(false);
        }
    }

    void OnClick()
    {
        m_parent.OnActivitySelect(this);
    }

    /// <summary>
    /// Only the flag and the visuals change here; the parent keeps track of which item is the
    /// current selection.
    /// </summary>
    public void OnSelect(bool selected)
    {
        m_selected = selected;

        m_normalBG.SetActive(!m_selected);
        m_selectedBG.SetActive(m_selected);
        m_nameText.color = m_selected ? m_selectTextColor : m_normalTextColor;
    }

    void RefreshTipCircle()
    {
        ActivityServerDataBase dataBase = GameDataMgr.Instance.GetGameData<ActivityServerDataBase>(eGameDataType.activity);
        // The circle is lit when the activity database reports an award waiting for this activity
        // id.
        m_tipCircle.SetActive(dataBase.IsThisActivityContainAward(m_selfData.activityId));
    }

    void OnSubActivityUpdate(object obj)
    {
        RefreshTipCircle();
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateSubActivityUI, OnSubActivityUpdate);
    }
}
