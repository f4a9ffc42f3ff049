/*
 * Fills one row of a treasure-level preview with a title showing the level, a fixed set of item
 * slots showing that level's new items, and grid spacing fitted to the number of items shown. A
 * level above the player's treasure level shows its items locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxLevelItem : MonoBehaviour 
{
    public Text mTitle_text;
    public CommonItemEx[] mItems;
    public GridLayoutGroup mGridLayout;
    public void Open(TreasureLevelEntry data)
    {
        gameObject.SetActive(true);
        mTitle_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_PREVIEW_LV"),data.level);
        bool bIsLock = data.level > GlobalData.playerData.mTreasureLevel;
        int newItemNum = data.mNewItems.Count;
        for (int i = 0; i < mItems.Length; i++)
        {
            if (i < newItemNum)
            {
                // Finds the new item's id in mGetItems so that its count can be read at the same
                // index of the parallel mGetItemNums list. An id that is not found leaves the slot
                // closed.
                int index = data.mGetItems.FindIndex((int id)=>{return id == data.mNewItems[i];});
                if (index != -1)
                {
                    mItems[i].Open((uint)data.mNewItems[i], (uint)data.mGetItemNums[index], bIsLock, false, false, false);
                    continue;
                }
            }
            mItems[i].Close();
        }
        RectTransform rect = mGridLayout.transform as RectTransform;
        float width = rect.sizeDelta.x;
        // Example: a width of 600, 3 items and a cell width of 150 give 200 - 150 = 50 of spacing.
        // Any larger gap is capped at 50 below.
        float tmp = width / newItemNum;
        float cound = tmp - mGridLayout.cellSize.x;
        cound = Mathf.Min(cound, 50);
        Vector2 _spaceVec = mGridLayout.spacing;
        _spaceVec.x = cound;
        mGridLayout.spacing = _spaceVec;
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
