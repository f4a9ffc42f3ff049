/*
 * Drives the leaderboard window. Two groups of toggles pick a period (day, week, month, all-time)
 * and a ranking kind (area, kill, score, grading), and both choices are held in m_temple. Every
 * change runs OnToggle, which sets the header labels and calls GetData. GetData shows whatever
 * list RankData already holds through UpdateRankListEvent, then asks RankData for the first
 * m_requestCount entries once per selection. UpdateRankListEvent fills the looping scroll list,
 * whose RefreshContent callback opens one RankContent per row, plus a separate row for the player.
 */
using System;
using System.Collections.Generic;
using Snake;
using SkyNet;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using uTools;
using ZXing;
using ZXing.QrCode;
using Snake.GameData;

public class RankUI : MyWndBase
{
    [SerializeField]
    private Toggle m_dayToggle;
    [SerializeField]
    private Toggle m_weekToggle;
    [SerializeField]
    private Toggle m_monthToggle;
    [SerializeField]
    private Toggle m_historyToggle;
    [SerializeField]
    private Toggle m_groundToggle;
    [SerializeField]
    private Toggle m_killToggle;
    [SerializeField]
    private Toggle m_scoreToggle;
    [SerializeField]
    private Toggle m_gradingToggle;
    /// <summary>
    /// Parent of the period toggles. It is hidden while grading is shown, because grading always
    /// uses the all-time period.
    /// </summary>
    [SerializeField]
    private GameObject m_rankTypeToogleRoot;
    [SerializeField]
    private MyVerticalLoopScrollRect m_scrollRect;
    [SerializeField]
    private Button m_closeButton;
    [SerializeField]
    private Button m_helpButton;
    /// <summary>
    /// Slides the window in on open and out on close. Its onFinished calls Close only while
    /// OnClickCloseButton's listener is attached.
    /// </summary>
    [SerializeField]
    private uTweenPosition m_tweenPos;

    /// <summary>
    /// Row for the local player. FirstOpen builds it from the same prefab as the list rows and
    /// parents it under m_selfContentRoot.
    /// </summary>
    private RankContent m_selfContent;
    [SerializeField]
    private GameObject m_selfContentRoot;

    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_dayTxt;
    [SerializeField]
    private Text m_weekTxt;
    [SerializeField]
    private Text m_monthTxt;
    [SerializeField]
    private Text m_dayTxt_disActive;
    [SerializeField]
    private Text m_weekTxt_disActive;
    [SerializeField]
    private Text m_monthTxt_disActive;
    [SerializeField]
    private Text m_areaTxt;
    [SerializeField]
    private Text m_killTxt;
    [SerializeField]
    private Text m_scoreTxt;
    [SerializeField]
    private Text m_gradingTxt;
    [SerializeField]
    private Text m_rankTxt;
    [SerializeField]
    private Text m_areaTxt_disActive;
    [SerializeField]
    private Text m_killTxt_disActive;
    [SerializeField]
    private Text m_scoreTxt_disActive;
    [SerializeField]
    private Text m_gradingTxt_disActive;
    [SerializeField]
    private Text m_rankDataTxt1;
    [SerializeField]
    private Text m_rankDataTxt2;
    [SerializeField]
    private Text m_rankDataTxt3;
    [SerializeField]
    private Text m_rankButtonTxt;
    [SerializeField]
    private Text m_noRankTipsTxt;
    [SerializeField]
    private Text m_noYetTipsTxt;

    /// <summary>
    /// End index of the one request GetData makes per selection, so that request asks for the range
    /// 0 to 100.
    /// </summary>
    private int m_requestCount = 100;
    /// <summary>
    /// Row prefab loaded from Resources in FirstOpen. It is used for the player row and handed to
    /// the scroll list for its rows.
    /// </summary>
    private GameObject rankGO;
    private RankData m_rankData;

    /// <summary>
    /// Records, for each m_temple.ToString() value, whether its first page was requested during
    /// this opening. Reading a missing key adds it as false. Writing to a missing key also stores
    /// false; only a write to an existing key keeps the given value. GetData therefore reads before
    /// it writes.
    /// </summary>
    Dictionary<string, bool> m_isLoadedData = new Dictionary<string, bool>();
    bool isLoadedData { get {
            bool value = false;
            if (!m_isLoadedData.TryGetValue(m_temple.ToString(), out value))
                m_isLoadedData.Add(m_temple.ToString(), value);
            return value;
        } set {
            bool oldvalue = false;
            if (!m_isLoadedData.ContainsKey(m_temple.ToString())) {
                m_isLoadedData.Add(m_temple.ToString(), oldvalue);
            }
            else {
                m_isLoadedData[m_temple.ToString()] = value;
            }

        }
    }

    /// <summary>
    /// Same keyed scheme and write rule as isLoadedData, tracking whether a selection's rows
    /// already played their entry animation in this opening.
    /// </summary>
    Dictionary<string, bool> m_hasShawAnim = new Dictionary<string, bool>();
    bool hasShawAnim
    {
        get
        {
            bool value = false;
            if (!m_hasShawAnim.TryGetValue(m_temple.ToString(), out value))
                m_hasShawAnim.Add(m_temple.ToString(), value);
            return value;
        }
        set
        {
            bool oldvalue = false;
            if (!m_hasShawAnim.ContainsKey(m_temple.ToString()))
            {
                m_hasShawAnim.Add(m_temple.ToString(), oldvalue);
            }
            else
            {
                m_hasShawAnim[m_temple.ToString()] = value;
            }

        }
    }

    /// <summary>
    /// Last period other than all-time, starting at day. When area, kill or score is chosen while
    /// the period is all-time, they return to this period.
    /// </summary>
    eRankType preRankType = eRankType.day;

    RankServerTemple m_temple;

    /// <summary>
    /// Close sets this to false, so the first OnToggle after opening is silent. OnToggle sets it,
    /// so later switches play the click sound.
    /// </summary>
    bool needPlayerSoung = false;

    /// <summary>
    /// Kind that was showing when the window last closed. JumpTab restores it when no tab is
    /// requested.
    /// </summary>
    eRankScoreType preRankScoreType;

    /// <summary>
    /// Hooks every toggle and button. Both parts of m_temple start as nor, which keeps OnToggle
    /// idle until a kind has been chosen.
    /// </summary>
    public override void Init()
    {
        base.Init();
        MyWidgetEvent.RegisterUIEvent(m_dayToggle, my_WidgetEvent.toggle, DayToggle);
        MyWidgetEvent.RegisterUIEvent(m_weekToggle, my_WidgetEvent.toggle, WeekToggle);
        MyWidgetEvent.RegisterUIEvent(m_monthToggle, my_WidgetEvent.toggle, MonthToggle);
        MyWidgetEvent.RegisterUIEvent(m_historyToggle, my_WidgetEvent.toggle, HistoryToggle);
        MyWidgetEvent.RegisterUIEvent(m_groundToggle, my_WidgetEvent.toggle, AreaToggle);
        MyWidgetEvent.RegisterUIEvent(m_killToggle, my_WidgetEvent.toggle, KillToggle);
        MyWidgetEvent.RegisterUIEvent(m_scoreToggle, my_WidgetEvent.toggle, ScoreToggle);
        MyWidgetEvent.RegisterUIEvent(m_gradingToggle, my_WidgetEvent.toggle, GradingToggle);
        MyUIEventListener.AddEventLister(m_closeButton,my_UiEventType.click,OnClickCloseButton);
        MyUIEventListener.AddEventLister(m_helpButton,my_UiEventType.click,OnClickHelpButton);
        m_temple.rankType = eRankType.nor;
        m_temple.rankScoreType = eRankScoreType.nor;
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateRankListEvent, UpdateRankListEvent);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateRankListEvent, UpdateRankListEvent);
    }

    /// <summary>
    /// Rebuilds the list for the current selection. mess is either a boxed row count or null. For
    /// example, a count of 3 creates three scroll entries, which RefreshContent fills from index 0
    /// to 2. A count of zero shows the no-ranking tip. Null only hides the player row.
    /// </summary>
    public void UpdateRankListEvent(object mess)
    {
        if (mess != null)
        {
            int count = (int)mess;
            m_scrollRect.Init(RefreshContent, null, 0, rankGO);
            m_scrollRect.AddPrefab(count);
            var selfInfo = m_rankData.GetSelfRankInfo(m_temple);
            ulong playerId = m_rankData.GetSelfRankInfo(m_temple).playerId;

            // The player row is hidden before RankContent.Open refills it from the current
            // selection.
            m_selfContent.gameObject.SetActive(false);

            m_selfContent.Open(selfInfo, playerId, m_temple, true);
            m_noRankTipsTxt.gameObject.SetActive(count <= 0);

            // After this, rebuilds of the same selection place rows directly instead of replaying
            // the staggered entry, as long as the key was read earlier.
            hasShawAnim = true;
            
        }
        else
        {
            m_selfContent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs before the first Open. It loads the row prefab, looks up RankData and builds the player
    /// row.
    /// </summary>
    public override void FirstOpen()
    {
        base.FirstOpen();
        rankGO = Resources.Load(UIContentPathConfig.RANK_CONTENT, typeof(GameObject)) as GameObject;
        m_rankData = (RankData)GameDataMgr.Instance.GetGameData<RankData>(eGameDataType.rank);

        GameObject selfOb = GameObject.Instantiate(rankGO);
        m_selfContent = selfOb.GetComponent<RankContent>();
        m_selfContent.transform.SetParent(m_selfContentRoot.transform, false);

        // Turning the all-time toggle on sets the period to history. With no kind chosen yet,
        // OnToggle returns before loading anything.
        m_historyToggle.isOn = true;
    }

    /// <summary>
    /// Scroll list callback for one row. index selects the entry in RankData's list for the current
    /// selection.
    /// </summary>
    void RefreshContent(GameObject contentObj,int index,bool isInit)
    {
        var contentsc = contentObj.GetComponent<RankContent>();

        ulong playerId = m_rankData.GetSelfRankInfo(m_temple).playerId;
        contentsc.Open(m_rankData.GetRankListInfo(m_temple)[index], playerId, m_temple, false);
        // Only the first build of a selection animates, each row delayed by 0.1 times its index:
        // row 0 at once, row 5 after 0.5. Calls with isInit false, or after the selection has
        // animated, reset the row position instead.
        if (!hasShawAnim && isInit)
            contentsc.PlayAnim(0.1f * index);
        else
            contentsc.ResetPosition();
    }

    /// <summary>
    /// Plays the popup sound, pauses the front screen's animation and hides the no-ranking tip
    /// until a list arrives. Then it slides the window in.
    /// </summary>
    public override void Open(params object[] param)
    {
        base.Open(param);

        SoundManager.Instance.PlaySoundEffect("Popup");

        var frontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        frontUI.SetAnimActive(false);

        m_noRankTipsTxt.gameObject.SetActive(false);

        PlayerAnim();
    }

    /// <summary>
    /// Chooses the kind to show. A requested tab1 is read as an eRankScoreType: grading pairs with
    /// all-time, and any other kind starts on day. The period is set first, so the period toggle's
    /// own handler returns early when the kind handler turns it on, and OnToggle runs once. With no
    /// request, the kind saved in Close is reused, with grading used instead when that kind is nor.
    /// </summary>
    public override void JumpTab(MyWndJumpTemple jumpTemple = null)
    {
        if(jumpTemple != null)
        {
            if(jumpTemple.tab1 != null)
            {
                eRankScoreType rankScoreType = (eRankScoreType)jumpTemple.tab1;
                if (rankScoreType == eRankScoreType.gradiong)
                {
                    m_temple.rankType = eRankType.history;
                }
                else
                {
                    m_temple.rankType = eRankType.day;
                }

                ToggleClick(rankScoreType);
                return;
            }
        }

        if (preRankScoreType == eRankScoreType.nor)
        {
            ToggleClick(eRankScoreType.gradiong);
        }
        else
        {
            ToggleClick(preRankScoreType);
        }
    }

    /// <summary>
    /// Fills every static label from localized strings. The active and inactive labels of each
    /// toggle get the same text.
    /// </summary>
    public override void RefreshView()
    {
        base.RefreshView();

        m_title.text = LanguageTextManager.GetString("IDS_TITLEUI_RANK");
        m_dayTxt.text = LanguageTextManager.GetString("IDS_RANKUI_DAY");
        m_monthTxt.text = LanguageTextManager.GetString("IDS_RANKUI_MONTH");
        m_weekTxt.text = LanguageTextManager.GetString("IDS_RANKUI_WEEK");
        m_dayTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_DAY");
        m_monthTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_MONTH");
        m_weekTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_WEEK");
        m_areaTxt.text = LanguageTextManager.GetString("IDS_RANKUI_AREARANK");
        m_killTxt.text = LanguageTextManager.GetString("IDS_RANKUI_KILLRANK");
        m_scoreTxt.text = LanguageTextManager.GetString("IDS_RANKUI_SCORERANK");
        m_gradingTxt.text = LanguageTextManager.GetString("IDS_RANKUI_TIERRANK");
        m_rankTxt.text = LanguageTextManager.GetString("IDS_RANKUI_RANK");
        m_areaTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_AREARANK");
        m_killTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_KILLRANK");
        m_scoreTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_SCORERANK");
        m_gradingTxt_disActive.text = LanguageTextManager.GetString("IDS_RANKUI_TIERRANK");
        m_noRankTipsTxt.text = LanguageTextManager.GetString("IDS_RANKUI_TIP2");
        m_noYetTipsTxt.text = LanguageTextManager.GetString("IDS_RANKUI_TIP1");
        m_rankDataTxt3.text = LanguageTextManager.GetString("IDS_RANKUI_PLAYERTIER");
    }

    public override void Close()
    {
        base.Close();
        var frontUI = MyWndManager.Instance.Get<FrontUI>(MyWndID.FrontUI);
        frontUI.SetAnimActive(true);

        m_rankData.ClearDynamicIcon();
        // Clearing both maps makes the next opening request each selection again and replay its
        // row animation.
        m_isLoadedData.Clear();
        m_hasShawAnim.Clear();
        // Drops the listener added by OnClickCloseButton so it does not stay attached for the
        // tween's next run.
        m_tweenPos.onFinished.RemoveListener(Close);

        // The kind is saved for JumpTab. It is then reset to nor, so choosing the same kind next
        // time is not stopped by its handler's same-kind check, and OnToggle stays idle until a
        // kind is chosen.
        preRankScoreType = m_temple.rankScoreType;
        m_temple.rankScoreType = eRankScoreType.nor;

        needPlayerSoung = false;
    }

    #region handle toggle
    /// <summary>
    /// Period handlers ignore off events and repeats of the current period; arr[0] carries the
    /// toggle's new value. Each handler reloads through OnToggle and then reports the click through
    /// Delog.
    /// </summary>
    public void DayToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankType == eRankType.day)
            return;

        m_temple.rankType = eRankType.day;
        OnToggle();
        Delog();
    }

    public void WeekToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankType == eRankType.week)
            return;

        m_temple.rankType = eRankType.week;
        OnToggle();
        Delog();
    }

    public void MonthToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankType == eRankType.month)
            return;

        m_temple.rankType = eRankType.month;
        OnToggle();
        Delog();
    }

    public void HistoryToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankType == eRankType.history)
            return;
        m_temple.rankType = eRankType.history;
        OnToggle();
        // Delog has no case for the all-time period, so nothing is sent here.
        Delog();

    }

    /// <summary>
    /// Area, kill and score share this pattern: send the tab event, restore preRankType if the
    /// period is all-time, turn that period's toggle on, show the period toggles and hide help.
    /// Example: on grading after last viewing week, choosing area gives area with week. WeekToggle
    /// then returns early because the period already matches.
    /// </summary>
    public void AreaToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankScoreType == eRankScoreType.area)
            return;
        MySkyNet.OnDlogCustomEvent("enclosure-clickt", string.Empty, string.Empty, string.Empty);

        m_temple.rankScoreType = eRankScoreType.area;
        if (m_temple.rankType == eRankType.history)
        {
            m_temple.rankType = preRankType;
        }
        SetToggleOn(m_temple.rankType, true);

        m_rankTypeToogleRoot.SetActive(true);
        m_helpButton.gameObject.SetActive(false);
        OnToggle();
    }

    public void KillToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankScoreType == eRankScoreType.kill)
            return;
        MySkyNet.OnDlogCustomEvent("killrank-click", string.Empty, string.Empty, string.Empty);

        m_temple.rankScoreType = eRankScoreType.kill;
        if (m_temple.rankType == eRankType.history)
        {
            m_temple.rankType = preRankType;
        }
        SetToggleOn(m_temple.rankType, true);

        m_rankTypeToogleRoot.SetActive(true);
        m_helpButton.gameObject.SetActive(false);
        OnToggle();
    }

    public void ScoreToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankScoreType == eRankScoreType.score)
            return;
        MySkyNet.OnDlogCustomEvent("scorerank-click", string.Empty, string.Empty, string.Empty);
        m_temple.rankScoreType = eRankScoreType.score;
        if (m_temple.rankType == eRankType.history)
        {
            m_temple.rankType = preRankType;
        }
        SetToggleOn(m_temple.rankType, true);

        m_rankTypeToogleRoot.SetActive(true);
        m_helpButton.gameObject.SetActive(false);
        OnToggle();
    }

    /// <summary>
    /// Grading uses only the all-time period, so the period toggles are hidden and the help button
    /// is shown.
    /// </summary>
    public void GradingToggle(object[] arr)
    {
        bool value = (bool)arr[0];
        if (!value)
            return;
        if (m_temple.rankScoreType == eRankScoreType.gradiong)
            return;
        m_temple.rankScoreType = eRankScoreType.gradiong;
        // The period is set first, so turning the all-time toggle on calls HistoryToggle, which
        // returns early.
        m_temple.rankType = eRankType.history;
        SetToggleOn(eRankType.history, true);

        m_rankTypeToogleRoot.SetActive(false);
        m_helpButton.gameObject.SetActive(true);
        OnToggle();
    }

    /// <summary>
    /// Selects a kind from code. In Unity UI, setting isOn to a value it already has raises no
    /// onValueChanged, so the listeners are invoked directly with true. If setting isOn already ran
    /// the handler, the second call stops at the same-kind check. The false invokes reach the other
    /// kind handlers, which return at once on false.
    /// </summary>
    public void ToggleClick(eRankScoreType type)
    {
        switch (type)
        {
            case eRankScoreType.area:
                m_groundToggle.isOn = true;
                m_groundToggle.onValueChanged.Invoke(true);
                m_killToggle.onValueChanged.Invoke(false);
                m_scoreToggle.onValueChanged.Invoke(false);
                m_gradingToggle.onValueChanged.Invoke(false);
                break;
            case eRankScoreType.gradiong:
                m_gradingToggle.isOn = true;
                m_gradingToggle.onValueChanged.Invoke(true);
                m_groundToggle.onValueChanged.Invoke(false);
                m_killToggle.onValueChanged.Invoke(false);
                m_scoreToggle.onValueChanged.Invoke(false);
                break;
            case eRankScoreType.kill:
                m_killToggle.isOn = true;
                m_killToggle.onValueChanged.Invoke(true);
                m_groundToggle.onValueChanged.Invoke(false);
                m_scoreToggle.onValueChanged.Invoke(false);
                m_gradingToggle.onValueChanged.Invoke(false);
                break;
            case eRankScoreType.score:
                m_scoreToggle.isOn = true;
                m_scoreToggle.onValueChanged.Invoke(true);
                m_groundToggle.onValueChanged.Invoke(false);
                m_killToggle.onValueChanged.Invoke(false);
                m_gradingToggle.onValueChanged.Invoke(false);
                break;
        }
    }

    /// <summary>
    /// Sends one custom event through MySkyNet for the current kind and period. Grading and the
    /// all-time period have no case, so nothing is sent for them.
    /// </summary>
    private void Delog()
    {
        if(m_temple.rankScoreType == eRankScoreType.area)
        {
            if (m_temple.rankType == eRankType.day)
                MySkyNet.OnDlogCustomEvent("enclosure-day-click", string.Empty, string.Empty, string.Empty);
            if (m_temple.rankType == eRankType.week)
                MySkyNet.OnDlogCustomEvent("enclosure-week-click", string.Empty, string.Empty, string.Empty);
            if (m_temple.rankType == eRankType.month)
                MySkyNet.OnDlogCustomEvent("enclosure-month-click", string.Empty, string.Empty, string.Empty);
        }
        if (m_temple.rankScoreType == eRankScoreType.kill)
        {
            if (m_temple.rankType == eRankType.day)
                MySkyNet.OnDlogCustomEvent("killrank-day-click", string.Empty, string.Empty, string.Empty);
            if (m_temple.rankType == eRankType.week)
                MySkyNet.OnDlogCustomEvent("killrnak-week-click", string.Empty, string.Empty, string.Empty);
            if (m_temple.rankType == eRankType.month)
                MySkyNet.OnDlogCustomEvent("killrnak-month-click", string.Empty, string.Empty, string.Empty);
        }
        if (m_temple.rankScoreType == eRankScoreType.score)
        {
            if (m_temple.rankType == eRankType.day)
                MySkyNet.OnDlogCustomEvent("scorerank-day-click", string.Empty, string.Empty, string.Empty);
            if (m_temple.rankType == eRankType.week)
                MySkyNet.OnDlogCustomEvent("scorerank-week-click", string.Empty, string.Empty, string.Empty);
            if (m_temple.rankType == eRankType.month)
                MySkyNet.OnDlogCustomEvent("scorerank-month-click", string.Empty, string.Empty, string.Empty);
        }
    }
    #endregion

    /// <summary>
    /// Refresh after any selection change. It returns while either part is nor, which covers the
    /// time between Close and the next kind choice.
    /// </summary>
    public void OnToggle()
    {

        if (m_temple.rankScoreType == eRankScoreType.nor || m_temple.rankType == eRankType.nor)
            return;

        // The first call after Close is silent; every later one plays the click sound.
        if (needPlayerSoung)
            SoundManager.Instance.PlaySoundEffect("Click");
        needPlayerSoung = true;

        if (m_temple.rankType != eRankType.history)
        {
            // Remembered so area, kill and score can return to this period after all-time.
            preRankType = m_temple.rankType;
            m_rankDataTxt1.gameObject.SetActive(true);
            m_rankDataTxt2.gameObject.SetActive(true);
            m_rankDataTxt3.gameObject.SetActive(false);
            m_rankDataTxt1.text = LanguageTextManager.GetString("IDS_RANKUI_" + m_temple.ToString().ToUpper());
            // Header keys are built from the selection. For kill, this key becomes
            // IDS_RANKUI_HIGHEST plus KILL, giving IDS_RANKUI_HIGHESTKILL.
            m_rankDataTxt2.text = LanguageTextManager.GetString("IDS_RANKUI_HIGHEST" + m_temple.rankScoreType.ToString().ToUpper());
        }
        else
        {
            m_rankDataTxt1.gameObject.SetActive(false);
            m_rankDataTxt2.gameObject.SetActive(false);
            m_rankDataTxt3.gameObject.SetActive(true);
        }
        GetData();

        // The headers are set again after GetData for every period, including all-time, where both
        // are hidden.
        m_rankDataTxt1.text = LanguageTextManager.GetString("IDS_RANKUI_" + m_temple.ToString().ToUpper());
        m_rankDataTxt2.text = LanguageTextManager.GetString("IDS_RANKUI_HIGHEST" + m_temple.rankScoreType.ToString().ToUpper());
    }

    /// <summary>
    /// Shows the cached list first. Any non-null list, even an empty one, goes to
    /// UpdateRankListEvent with its count, and null only hides the player row. Then, once per
    /// selection per opening, it requests entries 0 to m_requestCount. UpdateRankListEvent is also
    /// registered for EventType.UpdateRankListEvent in RegisteEvent.
    /// </summary>
    public void GetData()
    {
        var rankInfoList = m_rankData.GetRankListInfo(m_temple);
        if (rankInfoList != null && rankInfoList.Count >= 0)
        {
            UpdateRankListEvent(rankInfoList.Count);
        }
        else
        {
            UpdateRankListEvent(null);
        }

        // The read adds the key as false first, so the write below stores true.
        if (!isLoadedData) {

            isLoadedData = true;
            RequestData(0, m_requestCount);
        }
    }

    /// <summary>
    /// Asks RankData for the given index range of the current selection.
    /// </summary>
    public void RequestData(int startindex, int endindex)
    {
        m_rankData.RequestData(startindex, endindex, m_temple);
    }

    /// <summary>
    /// Slides the window out and closes it when the reverse tween finishes; Close then removes this
    /// listener.
    /// </summary>
    public void OnClickCloseButton(GameObject go)
    {
        m_tweenPos.ResetToReverse();
        m_tweenPos.PlayReverse();
        m_tweenPos.onFinished.AddListener(Close);
    }

    /// <summary>
    /// Opens RankInfoUI with the player's grading group, level and star.
    /// </summary>
    public void OnClickHelpButton(GameObject go)
    {
        GradingData data = (GradingData)GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);

        MyWndManager.Instance.Open(MyWndID.RankInfoUI, data.group, data.level, data.star,true);
    }

    /// <summary>
    /// Resets the tween and plays it forward to slide the window in.
    /// </summary>
    public void PlayerAnim()
    {
        m_tweenPos.ResetToReverse();
        m_tweenPos.PlayForward();
    }

    /// <summary>
    /// Turns on the toggle for a period; nor and any other value are ignored.
    /// </summary>
    private void SetToggleOn(eRankType type, bool isOn)
    {
        switch (type)
        {
            case eRankType.day:
                m_dayToggle.isOn = isOn;
                break;
            case eRankType.week:
                m_weekToggle.isOn = isOn;
                break;
            case eRankType.month:
                m_monthToggle.isOn = isOn;
                break;
            case eRankType.history:
                m_historyToggle.isOn = isOn;
                break;
            default:
                break;
        }
    }

    private void SetToggleOn(eRankScoreType type, bool isOn)
    {
        switch (type)
        {
            case eRankScoreType.area:
                m_groundToggle.isOn = isOn;
                break;
            case eRankScoreType.kill:
                m_killToggle.isOn = isOn;
                break;
            case eRankScoreType.score:
                m_scoreToggle.isOn = isOn;
                break;
            case eRankScoreType.gradiong:
                m_gradingToggle.isOn = isOn;
                break;
            default:
                break;
        }
    }
}
