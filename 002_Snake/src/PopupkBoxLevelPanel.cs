/*
 * Popup shown for the player's current treasure level. The title shows the level, and the item
 * slots show the items newly unlocked at that level, with amounts taken from the same level's
 * reward lists. Both buttons only close it, and each Open refills it from the player data.
 */
using System.Collections.Generic;
using Snake.TreasureChests;
using UnityEngine;
using UnityEngine.UI;

public class PopupkBoxLevelPanel : MonoBehaviour
{
    #region field
    public GameObject mCloseBtn;
    public GameObject mSureBtn;
    public CommonItemEx[] mItems;
    public Text mTitle_text;
    public Text mDes_text;
    public Text mSure_text;
    public GridLayoutGroup mGridLayout;
    #endregion

    public void Init()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnCloseBtn);
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
    }




    public void RefreshLanguage()
    {
        mDes_text.text = LanguageTextManager.GetString("IDS_TREASURE_LEVELUP_NEW_FRAG");//"新解锁游戏内道具";
        mSure_text.text = LanguageTextManager.GetString("IDS_TREASURE_LEVELUP_BUTTON_SUBMIT"); //"确定"
    }

    private void Refresh()
    {
        mTitle_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_LEVELUP_TITLE"), GlobalData.playerData.mTreasureLevel);
        var treasureConfig = ConfigContainer.Instance.GetScriptableObject<TreasureLevelDataBase>(eConfigType.treasureLevel);
        var dic = treasureConfig.Get();
        List<int> newItems = dic[(int)GlobalData.playerData.mTreasureLevel].mNewItems;
        
        List<int> getItems = dic[(int)GlobalData.playerData.mTreasureLevel].mGetItems;
        List<int> getItemNums = dic[(int)GlobalData.playerData.mTreasureLevel].mGetItemNums;
        // A slot is filled only when the new item also appears in the reward list, whose matching
        // index gives the amount. Other slots, and slots past the new-item count, are closed.
        for (int i = 0; i < mItems.Length;i++ )
        {
            if (i < newItems.Count)
            {
               int index = getItems.FindIndex(id => { return id == newItems[i];});
                if (index != -1)
                {
                    mItems[i].Open((uint)newItems[i], (uint)getItemNums[index], false, false, true, false);
                    continue;
                }
            }
            mItems[i].Close();
        }
        RectTransform rect = mGridLayout.transform as RectTransform;
        float width = rect.sizeDelta.x;
        // Spreads the cells across the grid's width. For example, a width of 600 with three items
        // gives each item a 200 share. With cells 120 wide, the gap is 80, which is then capped to
        // 50.
        float cellWidth = width / newItems.Count;
        float spaceWidth = cellWidth - mGridLayout.cellSize.x;
        spaceWidth = Mathf.Min(spaceWidth, 50f);
        Vector2 v2 =  mGridLayout.spacing;
        v2.x = spaceWidth;
        mGridLayout.spacing = v2;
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
