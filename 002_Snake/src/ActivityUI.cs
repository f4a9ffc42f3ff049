/*
 * Window that lists the server's activities and shows the selected one's sub-activities and notes.
 * On Open it reads the activity database, keeps only activities that are coming or open, fills a
 * pooled list of ActivityItemController rows and selects the first. Selecting a row deselects the
 * previous one, rebuilds the pooled sub-activity list and shows the time and description notes.
 * While the window is open it listens for UpdateSubActivityUI and rebuilds the sub list of the
 * current selection; Open adds that listener and Close removes it, so the two calls must stay
 * paired.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Snake.Activity;

public class ActivityUI : MyWndBase
{
    [SerializeField]
    private GameObject m_activityItemPrefab;
    [SerializeField]
    private GameObject m_subActivityItemPrefab;
    [SerializeField]
    private Text m_titleText;
    [SerializeField]
    private Button m_closeBtn;
    [SerializeField]
    private Text m_activityTimeTitle;
    [SerializeField]
    private Text m_activityTimeDesc;
    [SerializeField]
    private Text m_activityInfoTitle;
    [SerializeField]
    private Text m_activityInfoDesc;
    [SerializeField]
    private Transform m_activityListRoot;
    [SerializeField]
    private Transform m_subActivityListRoot;


    /// <summary>
    /// These are pools of rows: entries are only appended or hidden, never destroyed, so each count
    /// is the largest list shown so far.
    /// </summary>
    private List<ActivityItemController> m_activityItemList = new List<ActivityItemController>();
    private List<SubActivityItemController> m_subActivityItemList = new List<SubActivityItemController>();

    /// <summary>
    /// The current selection, or null when no active row exists; the sub-list refresh handler reads
    /// it.
    /// </summary>
    ActivityItemController m_selectdItem = null;
    public override void Init()
    {
        base.Init();
        m_titleText.text = LanguageTextManager.GetString("IDS_EVENT_TITLE");
        m_closeBtn.onClick.AddListener(OnCloseBtnClick);
    }

    public override void AddWidgetListener()
    {
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        RefreshUI();

        EventManager.Instance.RegisteEvent(EventType.UpdateSubActivityUI, OnUpdateSubActivityUI);
    }

    public override void RegisteEvent()
    {
    }

    public override void RemoveEvent()
    {
    }

    public override void RefreshView()
    {
        base.RefreshView();
    }

    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.UpdateSubActivityUI, OnUpdateSubActivityUI);
    }

    void OnCloseBtnClick()
    {
        Close();
    }

    /// <summary>
    ///     刷新界面，展示服务器发送的活动列表
    /// </summary>
    void RefreshUI()
    {
        ActivityServerDataBase dataBase = GameDataMgr.Instance.GetGameData<ActivityServerDataBase>(eGameDataType.activity);
        AddSomeActivity_STC serverData = dataBase.GetServerData();

        // 进行状态判断，过滤已经失效的活动
        List<ActivityData> effectiveActivities = new List<ActivityData>();
        for(int i = 0; i < serverData.activities.Count; ++i)
        {
            ActividyState state = (ActividyState)(int)serverData.activities[i].state;
            if(state == ActividyState.Comming || 
                state == ActividyState.Open)
            {
                effectiveActivities.Add(serverData.activities[i]);
            }
        }

        // Rows must be set up before SelectDefault, because it checks whether row 0 is active.
        SetupActivityList(effectiveActivities);
        SelectDefault();
    }

    /// <summary>
    /// Existing rows are reused before new ones are made. For example, with 3 rows and 5
    /// activities, rows 0 to 2 are filled again and 2 new rows are created; with 5 rows and 2
    /// activities, rows 0 and 1 are filled again and rows 2 to 4 are hidden.
    /// </summary>
    void SetupActivityList(List<ActivityData> activities)
    {
        int itemCount = m_activityItemList.Count;
        int activityCount = activities.Count;

        // 多出的Item隐藏， 不够的新建Item
        for (int i = 0; i < Mathf.Min(itemCount, activityCount); ++i)
        {
            m_activityItemList[i].gameObject.SetActive(true);
            m_activityItemList[i].Setup(activities[i], this);
        }

        for (int i = activityCount; i < itemCount; ++i)
        {
            m_activityItemList[i].gameObject.SetActive(false);
        }

        for (int i = itemCount; i < activityCount; ++i)
        {
            GameObject go = GameObject.Instantiate(m_activityItemPrefab);
            go.transform.SetParent(m_activityListRoot, false);
            go.transform.localScale = Vector3.one;

            ActivityItemController ctr = go.GetComponent<ActivityItemController>();
            ctr.Setup(activities[i], this);
            // New rows start unselected; reused rows keep their look until OnActivitySelect clears
            // the previous selection.
            ctr.OnSelect(false);

            m_activityItemList.Add(ctr);
        }
    }

    public void OnActivitySelect(ActivityItemController item)
    {
        // 取消上一个的选择状态，然后选中自己
        if (null != m_selectdItem)
            m_selectdItem.OnSelect(false);

        item.OnSelect(true);
        m_selectdItem = item;

        // 填充子列表
        ActivityData data = m_selectdItem.GetActivityData;
        // The activity id is passed along so each sub row can build its claim request.
        SetupSubActivityList(data.subActivities, data.activityId);

        // 显示右侧活动时间和活动内容
        m_activityTimeDesc.text = data.note2;
        m_activityInfoDesc.text = data.note1;
    }

    void SelectDefault()
    {
        // Row 0 is active only when at least one activity passed the filter, so an empty list
        // falls through to the clearing branch.
        if (m_activityItemList.Count > 0 && m_activityItemList[0].gameObject.activeSelf)
        {
            OnActivitySelect(m_activityItemList[0]);
        }
        else
        {
            if (null != m_selectdItem)
                m_selectdItem.OnSelect(false);
            m_selectdItem = null;
            // An empty list hides every sub row; 0 is passed as the id because nothing is
            // selected.
            SetupSubActivityList(new List<SubActivity>(), 0);
            m_activityTimeDesc.text = string.Empty;
            m_activityInfoDesc.text = string.Empty;
        }
    }

    void SetupSubActivityList(List<SubActivity> subActivityList, uint activityId)
    {
        int cellCount = m_subActivityItemList.Count;
        int activityCount = subActivityList.Count;

        // 多出的Item隐藏， 不够的新建Item
        for (int i = 0; i < Mathf.Min(cellCount, activityCount); ++i)
        {
            m_subActivityItemList[i].gameObject.SetActive(true);
            m_subActivityItemList[i].Setup(subActivityList[i], activityId);
        }

        for (int i = activityCount; i < cellCount; ++i)
        {
            m_subActivityItemList[i].gameObject.SetActive(false);
        }

        for (int i = cellCount; i < activityCount; ++i)
        {
            GameObject go = GameObject.Instantiate(m_subActivityItemPrefab);
            go.transform.SetParent(m_subActivityListRoot);
            go.transform.localScale = Vector3.one;

            SubActivityItemController ctr = go.GetComponent<SubActivityItemController>();
            ctr.Setup(subActivityList[i], activityId);

            m_subActivityItemList.Add(ctr);
        }

        // The root's y is reset to 0 and x and z are kept, so each refill starts at the same
        // vertical offset.
        m_subActivityListRoot.localPosition = new Vector3(m_subActivityListRoot.localPosition.x, 0, m_subActivityListRoot.localPosition.z);
    }

    void OnUpdateSubActivityUI(object obj)
    {
        // Updates that arrive while nothing is selected are ignored.
        if (null == m_selectdItem)
            return;

        // 刷新子列表
        ActivityData data = m_selectdItem.GetActivityData;
        SetupSubActivityList(data.subActivities, data.activityId);
    }
}
