/*
 * Main-screen button that summarises the chest returned by GetHighesStatetTreasure and opens the
 * treasure window when pressed. Open subscribes to the countdown and chest-list events and then
 * refreshes. Close unsubscribes, so the two calls must be paired.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureBoxButton : MonoBehaviour
{
    #region field
    public GameObject mTreasureBtn;
    public Text mText;
    public GameObject mTipObj;
    #endregion
    private TreasureClientData mCurrentData;

    private void Awake()
    {
        MyUIEventListener.AddEventLister(mTreasureBtn, my_UiEventType.click, OnTreasureBtn);
    }

    private void OnTreasureBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.TreasureUI);
    }

    /// <summary>
    /// Countdown ticks arrive for any chest, but the text only changes when the payload is the same
    /// object as the chest shown. The default TimeSpan format turns 3725 seconds into 01:02:05.
    /// </summary>
    private void RefreshProcessTime(object obj)
    {
        TreasureClientData data = (TreasureClientData)obj;
        if (data == mCurrentData)
        {
            mText.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_BOX_TITLE_COUNTDOWN"), System.TimeSpan.FromSeconds(mCurrentData.processTime));
        }

    }
    private void Refresh()
    {
        // An empty result hides the tip marker and shows the no-chest text.
        if (mCurrentData == null)
        {
            mTipObj.SetActive(false);
            mText.text = LanguageTextManager.GetString("IDS_TREASURE_BOX_TITLE1_NONE");//主界面显示不出的时候的文案
            return;
        }
        // States other than the three handled below leave the tip shown with its previous text.
        TreasureChestsState state = mCurrentData.state;
        mTipObj.SetActive(true);
        if (state == TreasureChestsState.open)
        {
            mText.text = LanguageTextManager.GetString("IDS_TREASURE_BOX_TITLE4_OPEN");// [___开启___]
        }
        else if (state == TreasureChestsState.unlock)
        {
            RefreshProcessTime(mCurrentData); ;
        }
        else if (state == TreasureChestsState.waitUnlock)
        {
            mText.text = LanguageTextManager.GetString("IDS_TREASURE_BOX_TITLE2_FREE");// "可免费开启"
        }
        
    }

    private void RefreshTreasureChests(object obj)
    {
        TreasureChestsClientData clientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        mCurrentData = clientData.GetHighesStatetTreasure();
        Refresh();
    }

    public void Open()
    {
        EventManager.Instance.RegisteEvent(EventType.refreshTreasureProcessTime, RefreshProcessTime);
        EventManager.Instance.RegisteEvent(EventType.refreshTreasureChests, RefreshTreasureChests);
        gameObject.SetActive(true);
        RefreshTreasureChests(null);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        EventManager.Instance.RemoveEventHandel(EventType.refreshTreasureProcessTime, RefreshProcessTime);
        EventManager.Instance.RemoveEventHandel(EventType.refreshTreasureChests, RefreshTreasureChests);
    }
}
