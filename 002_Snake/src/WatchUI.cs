/*
 * Shows the spectator channel list. Open clears the local lists, shows a loading image and asks
 * for recommendations through the SendGetWatchCommend event; the reply comes back as the
 * UpdateWatchUI event. UpdateWatchUI takes WatchData's sorted list, splits it into free and team
 * lists, and fills the fivePlayers slots for the mode the toggles select. A once-per-second
 * CheckRefreshInterval shows a greyed refresh button with a countdown while freshInterval is
 * positive. RegisteEvent and RemoveEvent pair the UpdateWatchUI handler.
 */
using UnityEngine;
using Snake.WatchSystem;
using System.Collections.Generic;

public class WatchUI : MyWndBase
{
    #region Components

    [SerializeField]
    private UnityEngine.UI.Text text_WatchList;

    [SerializeField]
    private UnityEngine.UI.Text text_AllMode;
    [SerializeField]
    private UnityEngine.UI.Text text_AllMode_Gray;

    [SerializeField]
    private UnityEngine.UI.Text text_FreeMode;
    [SerializeField]
    private UnityEngine.UI.Text text_FreeMode_Gray;

    [SerializeField]
    private UnityEngine.UI.Text text_TeamMode;
    [SerializeField]
    private UnityEngine.UI.Text text_TeamMode_Gray;

    [SerializeField]
    private UnityEngine.UI.Text text_Fresh;
    [SerializeField]
    private UnityEngine.UI.Text text_Fresh_Gray;

    [SerializeField]
    private UnityEngine.UI.Text noPlayerTips;

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private GameObject btnFresh;
    [SerializeField]
    private GameObject btnFreshGray;

    [SerializeField]
    private AWatchPlayerView[] fivePlayers;

    [SerializeField]
    private UnityEngine.UI.Toggle[] toggles;
    /// <summary>
    /// Mode for each toggle by index; its order must match the toggles array.
    /// </summary>
    WatchMode[] toggleMode = new WatchMode[]{WatchMode.all,WatchMode.free,WatchMode.team};

    #endregion

    private WatchData m_watchData;
    private WatchMode curWatchMode = WatchMode.all;

    /// <summary>
    /// Replaced by WatchData's sorted list on each update; the free and team lists are filled from
    /// it.
    /// </summary>
    private List<CommendItem> allModeItems = new List<CommendItem>();
    private List<CommendItem> freeModeItems = new List<CommendItem>();
    private List<CommendItem> teamModeItems = new List<CommendItem>();

    /// <summary>
    /// Seconds left before refresh is allowed; 0 or less means allowed.
    /// </summary>
    private int freshInterval = 0;
    /// <summary>
    /// Localized format for the countdown text; the remaining seconds go in as argument 0.
    /// </summary>
    private string cannot_refresh = "";

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(btnClose, my_UiEventType.click, OnClickCloseButton);
        MyUIEventListener.AddEventLister(btnFresh, my_UiEventType.click, OnClickFreshButton);

        for (int i = 0; i < toggles.Length; i++)
        {
            // Every toggle routes to OnToggled, which tells them apart by sender.
            MyWidgetEvent.RegisterUIEvent(toggles[i].gameObject, my_WidgetEvent.toggle, OnToggled);
        }
    }

    public override void FirstOpen()
    {
        m_watchData = GameDataMgr.Instance.GetGameData<WatchData>(eGameDataType.watch);
        base.FirstOpen();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        text_WatchList.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_LIST");

        text_AllMode.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_ALLMODE");
        text_AllMode_Gray.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_ALLMODE");
        text_FreeMode.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_FREEMODE");
        text_FreeMode_Gray.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_FREEMODE");
        text_TeamMode.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_TEAMMODE");
        text_TeamMode_Gray.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_TEAMMODE");

        text_Fresh.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_BUTTON_REFRESH");
        cannot_refresh = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_BUTTON_CANNOTREFRESH");

        noPlayerTips.text = LanguageTextManager.GetString("IDS_WITNESS_NOPLAYER");
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // Slots are hidden and lists emptied before the request, since UpdateWatchUI appends to
        // the free and team lists.
        HideAllPlayers();
        ShowLoadingImg();
        ClearLocalList();
        EventManager.Instance.TriggerEvent(EventType.SendGetWatchCommend, null);
        // Runs the check at once; with freshInterval already 0 or less, the first call shows the
        // normal button and cancels itself.
        InvokeRepeating("CheckRefreshInterval", 0, 1);
    }

    public override void RegisteEvent()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateWatchUI, UpdateWatchUI);
    }

    public override void RemoveEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateWatchUI, UpdateWatchUI);
    }

    public override void Close()
    {
        base.Close();

        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);

        // Resets the filter to all and turns on only toggle 0, so the next Open starts there.
        curWatchMode = WatchMode.all;
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = (i == 0);
        }
    }

    #region Widget Event

    void OnClickCloseButton(GameObject btn)
    {
        Close();
    }

    void OnClickFreshButton(GameObject btn)
    {
        ShowLoadingImg();
        ClearLocalList();
        EventManager.Instance.TriggerEvent(EventType.SendGetWatchCommend, null);

        // E.g. 3 shows the grey button with 3, then 2, then 1 at one-second steps; on the fourth
        // call the value is 0, the normal button returns and the repeat stops.
        freshInterval = 3;
        InvokeRepeating("CheckRefreshInterval", 0, 1);
    }

    void OnToggled(object[] objs)
    {
        // objs carries the new on state, then the toggle's GameObject.
        bool isOn = (bool)objs[0];
        GameObject sender = (GameObject)objs[1];

        for (int i = 0; i < toggles.Length; i++)
        {
            // Only a toggle turning on counts; reselecting the current mode redraws nothing.
            if (toggles[i].gameObject == sender && isOn)
            {
               WatchMode checkMode = toggleMode[i];

               if (curWatchMode != checkMode)
               {
                   curWatchMode = checkMode;
                   SwitchWatchPanel(checkMode);
               }
            }
        }
    }

    #endregion

    #region Watch Methods

    void UpdateWatchUI(object message)
    {
        CloseLoadingImg();
        allModeItems = m_watchData.GetSortCommendList();

        for (int i = 0; i < allModeItems.Count; i++)
        {
            CommendItem item = allModeItems[i];

            // Mode 0 goes to the free list and 1 to the team list; other values appear only under
            // all.
            switch((int)item.mode)
            {
                case 0:
                    freeModeItems.Add(item);
                    break;
                case 1:
                    teamModeItems.Add(item);
                    break;
                default:
                    break;
            }
        }

        SwitchWatchPanel(curWatchMode);
    }

    void SwitchWatchPanel(WatchMode mode)
    {
        switch (mode)
        {
            case WatchMode.all:
                SetCommendItems(allModeItems);
                break;
            case WatchMode.free:
                SetCommendItems(freeModeItems);
                break;
            case WatchMode.team:
                SetCommendItems(teamModeItems);
                break;
        }
    }
    void SetCommendItems(List<CommendItem> items)
    {
        noPlayerTips.gameObject.SetActive(items.Count <= 0);

        if (items.Count <= 0)
        {
            HideAllPlayers();
            return;
        }

        int i = 0;
        // Items beyond fivePlayers.Length are not shown; slots after the last item are hidden.
        for (; i < items.Count && i < fivePlayers.Length; i++)
        {
            fivePlayers[i].Show(true);
            fivePlayers[i].SetContent(items[i]);
        }
        for (; i < fivePlayers.Length; i++)
        {
            fivePlayers[i].Show(false);
        }
    }

    void HideAllPlayers()
    {
        for (int i = 0; i < fivePlayers.Length; i++)
        {
            fivePlayers[i].Show(false);
        }
    }

    void ClearLocalList()
    {
        allModeItems.Clear();
        freeModeItems.Clear();
        teamModeItems.Clear();
    }

    void CheckRefreshInterval()
    {
        // The button swap happens on every call, once per second.
        bool freshable = freshInterval <= 0;

        btnFresh.SetActive(freshable);
        btnFreshGray.SetActive(!freshable);

        if (!freshable)
        {
            text_Fresh_Gray.text = string.Format(cannot_refresh, freshInterval);
        }
        else
        {
            // Refresh is allowed, so the repeat stops; freshInterval is still decremented once
            // below.
            CancelInvoke("CheckRefreshInterval");
        }

        freshInterval--;
    }

    #endregion
}
