/*
 * Creates, caches, opens and closes the UI windows and tracks which one is current on each layer.
 * Windows are instantiated from MyWndConfig on first request and kept in allWnds for reuse. Init
 * builds an empty slot per layer below tips, preloads all configured windows in layer order, then
 * opens TipsUI. OpenDetail puts a window into its layer's slot, closing the previous occupant and
 * recording it for OpenPreWnd, and CalculateFocus then gives focus to the highest occupied layer.
 */
using System.Collections.Generic;
using UnityEngine;




//窗口模块
public class MyWndManager : MonoBehaviour
{
    private static MyWndManager _instance = null;

    /// <summary>
    /// Looks for an existing MyWndManager in the loaded scenes on first use instead of creating
    /// one, so it stays null until such an object exists.
    /// </summary>
    public static MyWndManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MyWndManager)) as MyWndManager;
            }
            return _instance;
        }
    }

    public RectTransform m_root = null;
    public Canvas m_canvas = null;
    public Canvas m_low_canvas = null;
    public Camera m_camera = null;
    /// <summary>
    /// Cache of every created window, so each ID is instantiated at most once.
    /// </summary>
    private Dictionary<MyWndID, MyWndBase> allWnds = new Dictionary<MyWndID, MyWndBase>();
    /// <summary>
    /// The window currently open on each layer below tips, or null when that layer is empty.
    /// </summary>
    private Dictionary<WndLevel, MyWndBase> activeWnds = new Dictionary<WndLevel, MyWndBase>();
    private Dictionary<MyWndID, MyWndBase> tipsWnds = new Dictionary<MyWndID, MyWndBase>();
    
    public void Init()
    {
        InitActiveWnds();
        PreLoad();

        //最上层的 提示框
        Open(MyWndID.TipsUI);
        EventManager.Instance.RegisteEvent(EventType.UpdateLanguegeType, UpdateLanguegeType);
    }

    private void InitActiveWnds()
    {
        // Adds a null slot for every layer below tips, botton included. OpenDetail indexes the slot
        // of the opened window's layer, and CalculateFocus reads every layer below tips.
        for (int i = (int)WndLevel.botton; i < (int)WndLevel.tips; i++)
        {
            if (!activeWnds.ContainsKey((WndLevel)i))
            {
                activeWnds.Add((WndLevel)i, null);
            }
        }
    }

    private void PreLoad()
    {
        List<MyWndConfig.MyWndTemple> temples = new List<MyWndConfig.MyWndTemple>(MyWndConfig.Instance.myWndConfig.Values);
        // Sorted by numeric layer so lower layers are created first; List.Sort is unstable, so the
        // order within one layer is not fixed.
        temples.Sort((MyWndConfig.MyWndTemple m1, MyWndConfig.MyWndTemple m2) => { return ((int)m1.level).CompareTo((int)m2.level); });
        for (int i = 0; i < temples.Count; i++)
        {
            MyWndBase wnd = GetBaseWnd(temples[i].wndID);
            // Tips-layer windows stay active from the start, and every other window is hidden
            // until opened.
            if (temples[i].level == WndLevel.tips)
            {
                wnd.gameObject.SetActive(true);
            } else
            {
                tipsWnds.Add(temples[i].wndID, wnd);
                wnd.gameObject.SetActive(false);
            }
        }
    }

    public T Get<T>(MyWndID wndID) where T : MyWndBase
    {
        // as T yields null when the cached window is not of type T.
        return GetBaseWnd(wndID) as T;
    }

    public MyWndBase GetBaseWnd(MyWndID wndID)
    {
        MyWndBase wnd = null;
        // Creates and caches on the first request; later calls with the same ID return the same
        // instance.
        if (!allWnds.TryGetValue(wndID, out wnd))
        {
            wnd = Creat(wndID);
            allWnds.Add(wndID, wnd);
        }
        return wnd;
    }

    private MyWndBase Creat(MyWndID wndID)
    {
        MyWndConfig.MyWndTemple temple = MyWndConfig.Instance.GetWndTemple(wndID);

        // Loads the prefab at temple.path; its root must carry a MyWndBase component for the lines
        // below.
        GameObject go = Instantiate(Resources.Load(temple.path)) as GameObject;
        MyWndBase local_wnd = go.GetComponent<MyWndBase>();

        local_wnd.level = temple.level;
        local_wnd.wndID = wndID;

        // Init runs before AddWidgetListener, and both run once per window when it is created, not
        // each time it is opened.
        local_wnd.Init();
        local_wnd.AddWidgetListener();

        return local_wnd;
    }

    public T Open<T>(MyWndID wndID, params object[] param) where T : MyWndBase
    {
        var wnd = Open(wndID, param);
        return wnd as T;
    }

    private void CalculateFocus()
    {
        bool isUsedFocus = false;
        // Walks layers from the one just below tips downwards. The first occupied slot keeps or
        // gets focus, and every occupied slot beneath it loses focus, so with windows on two
        // layers the higher layer value wins.
        for (int i = (int)WndLevel.tips - 1; i >= 0; i--)
        {
            MyWndBase local_base = activeWnds[(WndLevel)i];
            if (local_base != null)
            {
                if (!isUsedFocus)
                {
                    // OnFocus and LoseFocus are called only on a change, so a window already in
                    // the right state is not notified again.
                    if (!local_base.IsFocus)
                    {
                        local_base.OnFocus();
                    }
                    isUsedFocus = true;
                }
                else
                {
                    if (local_base.IsFocus)
                    {
                        local_base.LoseFocus();
                    }
                }
            }
        }
    }

    public MyWndBase Open(MyWndID wndID, params object[] param)
    {
        MyWndBase local_wnd = GetBaseWnd(wndID);
        local_wnd.Open(param);
        return local_wnd;
    }

    public void Close(MyWndID wndID)
    {
        MyWndBase local_wnd = GetBaseWnd(wndID);
        local_wnd.Close();
    }

    /// <summary>
    ///打开界面 关闭上一个界面(最后一个界面) 除了BOTTON的界面图层
    /// </summary>
    public void OpenDetail(MyWndBase wnd)
    {
        if (wnd.level == WndLevel.tips)
        {
            return;
        }

        // Any window already in this layer's slot is closed and recorded as the new window's
        // preWndID.
        MyWndBase old_wnd = activeWnds[wnd.level];
        if (old_wnd != null)
        {
            Close(old_wnd.wndID);
            wnd.preWndID = old_wnd.wndID;
        }
        // Assigned after Close, so the new window ends up in the slot even if closing the old one
        // cleared it.
        activeWnds[wnd.level] = wnd;

        CalculateFocus();
    }

    //移除最后一个界面
    public void RemoveActiveWnds(MyWndID wndID)
    {
        MyWndConfig.MyWndTemple temple = MyWndConfig.Instance.GetWndTemple(wndID);
        // Clears the slot of the ID's configured layer, whichever window is currently in it.
        if (activeWnds[temple.level] != null)
        {
            activeWnds[temple.level] = null;
        }

        CalculateFocus();
    }

    /// <summary>
    /// 打开指定界面指向的界面
    /// </summary>
    /// <param name="wnd"></param>
    public void OpenPreWnd(MyWndBase wnd, params object[] param)
    {
        MyWndConfig.MyWndTemple temple = MyWndConfig.Instance.GetWndTemple(wnd.preWndID);
        // Reopens the recorded window only when it is configured on the same layer as wnd, so
        // going back replaces wnd in its own slot.
        if (wnd.level == temple.level)
        {
            Open(wnd.preWndID, param);
        }
    }

    /// <summary>
    /// 移除所有界面
    /// </summary>
    public void CloseAllOpenWnd()
    {
        // Copies the slots first, because closing a window can change activeWnds while the loop
        // runs.
        List<MyWndBase> temples = new List<MyWndBase>(activeWnds.Values);
        for(int i=0;i< temples.Count;i++)
        {
            if (temples[i] != null)
            {
                Close(temples[i].wndID);
            }
        }
    }

    private void UpdateLanguegeType(object mess)
    {
        // Only windows that are currently active are refreshed; hidden ones are skipped.
        foreach (var temple in allWnds)
        {
            if (temple.Value.IsActice)
            {
                temple.Value.RefreshView();
            }
        }

        foreach (var temple in tipsWnds)
        {
            if (temple.Value.IsActice)
            {
                temple.Value.RefreshView();
            }
        }
    }
}
