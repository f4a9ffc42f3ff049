/*
 * Shows one BoxLevelItem for each row of the treasure-level config table, under a title with the
 * player's current treasure level. Init must run first to hook up the close button. Open then
 * activates the panel and rebuilds the list. Rows are pooled: existing rows are reused by index,
 * and new rows are instantiated only when the table grows past the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CheckBoxLevelPanel : MonoBehaviour 
{
    public GameObject mCloseBtn;
    public GameObject mBoxLevelItem;
    public Transform mItemRoot;
    public Text mTitle_text;
    public Text mDes_text;
    private List<BoxLevelItem> mBoxLevelItems = new List<BoxLevelItem>();
    public void Init()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn, true);
    }
    /// <summary>
    /// 刷新语言
    /// </summary>
    public void RefreshLanguage()
    {
        mDes_text.text = LanguageTextManager.GetString("IDS_TREASURE_PREVIEW_DES");
    }
    private void OnCloseBtn(GameObject go)
    {
        Close();
    }
    private void Refresh()
    {
        mTitle_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_PREVIEW_TITLE"), GlobalData.playerData.mTreasureLevel);
        TreasureLevelEntry[] datas = ConfigContainer.Instance.GetScriptableObject<TreasureLevelDataBase>(eConfigType.treasureLevel).dataTable;
        int i = 0;
        for (; i < datas.Length; i++)
        {
            BoxLevelItem item = null;
            if (i >= mBoxLevelItems.Count)
            {
                // The new row is parented with worldPositionStays set to false, so it takes its
                // placement from mItemRoot's layout rather than keeping the prefab's world
                // position.
                GameObject tempGo = GameObject.Instantiate(mBoxLevelItem) as GameObject;
                tempGo.transform.SetParent(mItemRoot, false);
                item = tempGo.GetComponent<BoxLevelItem>();
                mBoxLevelItems.Add(item);
            }
            else
            {
                item = mBoxLevelItems[i];
            }
            item.Open(datas[i]);
        }
        // Here i equals the table length, so this loop closes only pooled rows left over from an
        // earlier, longer table.
        for (; i < mBoxLevelItems.Count; i++)
        {
            mBoxLevelItems[i].Close();
        }
    }
    public void Open()
    {
        gameObject.SetActive(true);
        Refresh();
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
