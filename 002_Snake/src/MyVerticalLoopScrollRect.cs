/*
 * Init must run before AddPrefab or Reset, since it sets the row pitch and wipes earlier rows;
 * LateUpdate maps the scroll offset to the top row index and redraws the rows when it changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 竖向循环列表：只创建可见数量（+1）的行，滚动时把行挪到新位置并用新的下标刷新。
/// Init设置回调与行模板，AddPrefab(count)按数量建行并首次刷新（isInit为true），
/// Reset(count)保持滚动位置，只更新数量并刷新现有的行
/// </summary>
public class MyVerticalLoopScrollRect : ScrollRect
{
    /// <summary>
    /// 刷新一行：(行物体, 数据下标, 是否首次创建)
    /// </summary>
    private Action<GameObject, int, bool> m_onRefresh;
    /// <summary>
    /// 按行自己记住的下标重刷一行；为空时改用m_onRefresh
    /// </summary>
    private Action<GameObject> m_onReset;
    private GameObject m_prefab;
    private int m_spacing;
    private float m_itemHeight;
    private int m_count;
    private int m_firstIndex;
    private List<GameObject> m_items = new List<GameObject>();

    public void Init(Action<GameObject, int, bool> onRefresh, Action<GameObject> onReset, int spacing, GameObject prefab)
    {
        m_onRefresh = onRefresh;
        m_onReset = onReset;
        m_spacing = spacing;
        m_prefab = prefab;
        // Row pitch is the template height plus spacing, e.g. 100 + 10 gives 110.
        m_itemHeight = (prefab.transform as RectTransform).sizeDelta.y + spacing;

        for (int i = 0; i < m_items.Count; i++)
        {
            Destroy(m_items[i]);
        }
        m_items.Clear();
        m_count = 0;
        m_firstIndex = 0;
        content.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// 按数量建行，并从头刷新
    /// </summary>
    public void AddPrefab(int count)
    {
        m_count = count;
        SetContentHeight();
        CreateItems();
        for (int i = 0; i < m_items.Count; i++)
        {
            RefreshItem(i, true);
        }
    }

    /// <summary>
    /// 数量变化后刷新，不回到顶部
    /// </summary>
    public void Reset(int count)
    {
        m_count = count;
        SetContentHeight();
        int oldNum = m_items.Count;
        CreateItems();
        // Keeps the top index valid for the new count, so a shrunken list does not start past its
        // end: 20 items, 8 rows and top index 15 becomes 12.
        m_firstIndex = Math.Clamp(m_firstIndex, 0, Math.Max(0, m_count - m_items.Count));
        for (int i = 0; i < m_items.Count; i++)
        {
            int index = m_firstIndex + i;
            GameObject item = m_items[i];
            item.SetActive(index < m_count);
            if (index >= m_count)
            {
                continue;
            }
            // New rows get a first-time refresh; existing rows are only moved and redrawn through
            // m_onReset when one was given.
            if (i >= oldNum || m_onReset == null)
            {
                RefreshItem(i, i >= oldNum);
            }
            else
            {
                SetItemPos(item, index);
                m_onReset(item);
            }
        }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (m_items.Count == 0 || m_itemHeight <= 0)
        {
            return;
        }
        // Content moves up as the list scrolls down, so its y offset over the pitch gives the top
        // row: offset 350 with pitch 110 is row 3.
        int first = (int)(content.anchoredPosition.y / m_itemHeight);
        first = Math.Clamp(first, 0, Math.Max(0, m_count - m_items.Count));
        if (first == m_firstIndex)
        {
            return;
        }
        m_firstIndex = first;
        for (int i = 0; i < m_items.Count; i++)
        {
            RefreshItem(i, false);
        }
    }

    /// <summary>
    /// 可见行数：视口能放下的行数+1，不超过数据数量
    /// </summary>
    private int GetShowNum()
    {
        float viewHeight = viewRect.rect.height;
        if (m_itemHeight <= 0 || viewHeight <= 0)
        {
            return m_count;
        }
        // Two extra rows cover partly shown rows at both edges: a 500-high view with pitch 110
        // gives 4 + 2 = 6 rows, capped at the data count.
        return Math.Min(m_count, (int)(viewHeight / m_itemHeight) + 2);
    }

    private void CreateItems()
    {
        int showNum = GetShowNum();
        while (m_items.Count < showNum)
        {
            GameObject item = Instantiate(m_prefab) as GameObject;
            item.transform.SetParent(content, false);
            RectTransform rt = item.transform as RectTransform;
            // Top-centre anchor and pivot let SetItemPos place rows by a plain downward offset
            // from the content's top.
            rt.anchorMin = new Vector2(0.5f, 1);
            rt.anchorMax = new Vector2(0.5f, 1);
            rt.pivot = new Vector2(0.5f, 1);
            m_items.Add(item);
        }
    }

    private void RefreshItem(int i, bool isInit)
    {
        int index = m_firstIndex + i;
        GameObject item = m_items[i];
        item.SetActive(index < m_count);
        if (index < m_count)
        {
            SetItemPos(item, index);
            m_onRefresh(item, index, isInit);
        }
    }

    private void SetItemPos(GameObject item, int index)
    {
        (item.transform as RectTransform).anchoredPosition = new Vector2(0, -index * m_itemHeight);
    }

    private void SetContentHeight()
    {
        Vector2 size = content.sizeDelta;
        // Total of all rows without the trailing spacing: 10 rows of pitch 110 with spacing 10
        // give 1090, and an empty list gives 0.
        size.y = Math.Max(0, m_count * m_itemHeight - m_spacing);
        content.sizeDelta = size;
    }
}
