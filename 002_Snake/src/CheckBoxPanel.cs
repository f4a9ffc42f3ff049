/*
 * Shows what a treasure of a given quality holds: a title with the player's treasure level, a line
 * naming that quality's treasure and its debris amount, and a pooled list of item cells. Init
 * hooks up the close button, and Open(quality) activates the panel and fills it. The items listed
 * come from the treasure-level entry for the player's current level, not from the quality.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CheckBoxPanel : MonoBehaviour
{
    public GameObject mCloseBtn;
    public Transform mItemRoot;
    public GameObject mPrefabItem;
    public Text mTitle_text;
    public Text mDes_text;
    public Text mDebrisDes_text;
    private List<CommonItemEx> mItemList = new List<CommonItemEx>();
    public void Init()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn, true);
    }
    private void OnCloseBtn(GameObject go)
    {
        Close();
    }
    /// <summary>
    /// 刷新语言
    /// </summary>
    public void RefreshLanguage()
    {
        mDes_text.text = LanguageTextManager.GetString("IDS_TREASURE_CONTENT_DES_CAN_GET");
    }
    private void Refresh(int quality)
    {
        // quality is used directly as a key into the treasure dictionary, so it must match a
        // configured entry, or the dictionary indexer throws.
        Dictionary<int, TreasureEntry> datas = ConfigContainer.Instance.GetScriptableObject<TreasureDataBase>(eConfigType.treasure).Get();
        mTitle_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_CONTENT_TITLE"), GlobalData.playerData.mTreasureLevel);
        mDebrisDes_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_CONTENT_DES_NUM"), LanguageTextManager.GetString(datas[quality].name), datas[quality].getDebris);
        Dictionary<int, TreasureLevelEntry> datas1 = ConfigContainer.Instance.GetScriptableObject<TreasureLevelDataBase>(eConfigType.treasureLevel).Get();
        // mGetItems and mGetItemNums are read as parallel lists: item i is shown with the count at
        // index i. numList therefore needs at least as many entries as list.
        List<int> list = datas1[(int)GlobalData.playerData.mTreasureLevel].mGetItems;
        List<int> numList = datas1[(int)GlobalData.playerData.mTreasureLevel].mGetItemNums;
        int i = 0;
        for (; i < list.Count; i++)
        {
            CommonItemEx item = null;
            if (i >= mItemList.Count)
            {
                GameObject tempGo = GameObject.Instantiate(mPrefabItem) as GameObject;
                tempGo.transform.SetParent(mItemRoot, false);
                item = tempGo.GetComponent<CommonItemEx>();
                mItemList.Add(item);
            }
            else
            {
                item = mItemList[i];
            }
            item.Open((uint)list[i], (uint)numList[i], false, false, false, false);
        }
        // Hides pooled cells beyond the current item count. For example, 6 cells from an earlier
        // fill and 4 items now closes cells 4 and 5.
        for (; i < mItemList.Count; i++)
        {
            mItemList[i].Close();
        }
    }
    public void Open(int quality)
    {
        gameObject.SetActive(true);
        Refresh(quality);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
