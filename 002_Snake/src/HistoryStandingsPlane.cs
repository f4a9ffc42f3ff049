/*
 * Shows a player's history standings as a paged list, one record per slot in mItems. Open either
 * reuses the cached reply for the same player or hides the content and requests it through
 * EventManager. The reply reaches RefreshUI, which is registered for
 * RefreshHistoryStandingsMessage in Open, removed in Close, and also handed to mLoadimage.Open.
 * RefreshUI caches the reply, computes the page count and draws the view. The page buttons move
 * mCurrentPage within 1..mMaxPage and redraw through RefreshTurnPageBtn and RefreshPage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Snake.Friend; 

public class HistoryStandingsPlane : MonoBehaviour {
    public GameObject mPrePageBtn;
    public GameObject mNextPageBtn;
    public Text mPageText;
    
    public HistoryItem[] mItems;

    public LoadingImgContent mLoadimage; 
	int mCurrentPage;
    int mMaxPage;
    /// <summary>
    /// Page size, set in Start to the number of item slots; the page math in RefreshUI and
    /// RefreshPage divides by it.
    /// </summary>
    int mPrePageNum;

    /// <summary>
    /// Last reply received; Open compares its playerId with the requested player to decide whether
    /// to request again.
    /// </summary>
    CheckPlayerHistoryStandings_STC mCheckPlayerHistoryStandings;

    public GameObject mRoot;
    public InlieSpriteText mNoDataTip_Text;

    public Text mTitle1_text;
    public Text mTitle2_text;
    public Text mTitle3_text;
    public Text mTitle4_text;
    public Text mTitle5_text;
    public Text mTitle6_text;

    void Start()
    {
        MyUIEventListener.AddEventLister(mPrePageBtn, my_UiEventType.click, OnPrePageBtn);
        MyUIEventListener.AddEventLister(mNextPageBtn, my_UiEventType.click, OnNextPageBtn);
        mPrePageNum = mItems.Length;
        // A link click in the no-data tip retries the request, with the link's string parsed as
        // the player id.
        mNoDataTip_Text.onHrefClick.AddListener(AskHistoryStandingsInfo);
    }

    void OnPrePageBtn(GameObject go)
    {
        mCurrentPage--;
        // E.g. on page 1 the decrement gives 0, which the clamp raises back to 1.
        mCurrentPage = Mathf.Clamp(mCurrentPage, 1, mMaxPage);
        RefreshTurnPageBtn();
        RefreshPage();
    }

    void OnNextPageBtn(GameObject go)
    {
        mCurrentPage++;
        mCurrentPage = Mathf.Clamp(mCurrentPage, 1, mMaxPage);
        RefreshTurnPageBtn();
        RefreshPage();
    }


    void AskHistoryStandingsInfo(string playerId)
    {
        mNoDataTip_Text.gameObject.SetActive(false);
        mLoadimage.Open(RefreshUI);
        // ulong.Parse throws a FormatException if the string is not a number.
        EventManager.Instance.TriggerEvent(EventType.AskCheckHistoryStandingsInfo, ulong.Parse(playerId));
    }

    public void Open(ulong playerID)
    {
        gameObject.SetActive(true);
        EventManager.Instance.RegisteEvent(EventType.RefreshHistoryStandingsMessage, RefreshUI);
        // Every Open starts on page 1, including when cached data is reused.
        mCurrentPage = 1;

        if (mCheckPlayerHistoryStandings == null || mCheckPlayerHistoryStandings.playerId != playerID)
        {
            AskHistoryStandingsInfo(playerID.ToString());
            mRoot.SetActive(false);
        }
        else
        {
            mLoadimage.Close();
            mRoot.SetActive(true);
            RefreshTurnPageBtn();
            RefreshPage();
        }
        mNoDataTip_Text.gameObject.SetActive(false);
        // The retry tip is prepared while hidden; RefreshUI shows it only for a null reply.
        mNoDataTip_Text.text = string.Format(LanguageTextManager.GetString("IDS_PLAYERINFO_REFRESHFAIL"), playerID);
    }

    void RefreshTurnPageBtn()
    {
        mPrePageBtn.SetActive((mCurrentPage > 1));
        mNextPageBtn.SetActive((mCurrentPage < mMaxPage));
        mPageText.text = mCurrentPage + "/" + mMaxPage;

    }

    int Compare(PlayerHistoryStandingsData src, PlayerHistoryStandingsData dest)
    {
        // Ascending by time, so older records come first.
        return src.time.CompareTo(dest.time);
    }

    void RefreshPage()
    {
        // Sorts the cached list in place on every redraw.
        mCheckPlayerHistoryStandings.playerHistoryStandings.Sort(Compare);

        // E.g. page 2 with 5 slots covers records 5..9; slots past the record count are closed.
        int mStartIndex = (mCurrentPage - 1) * mPrePageNum;
        int mItemCount = mCheckPlayerHistoryStandings.playerHistoryStandings.Count;
        for (int i = 0; i < mPrePageNum; i++)
        {
            int index = mStartIndex + i;
            if (index < mItemCount)
            {
                mItems[i].Open(mCheckPlayerHistoryStandings.playerHistoryStandings[index]);
            }
            else
            {
                mItems[i].Close();
            }

        }
    }

    void RefreshUI(object obj)
    {
        // A null reply shows only the retry tip and leaves the content, loading image and cached
        // data as they were.
        if (obj == null)
        {
            mNoDataTip_Text.gameObject.SetActive(true);
            return;
        }
        mNoDataTip_Text.gameObject.SetActive(false);
        mRoot.SetActive(true);
        mLoadimage.Close();
        mCheckPlayerHistoryStandings = (CheckPlayerHistoryStandings_STC)obj;
        int mHistoryCount = mCheckPlayerHistoryStandings.playerHistoryStandings.Count;
        // Ceiling division: 7 records over 5 slots gives 1 + 1 = 2 pages, 10 records give 2.
        mMaxPage = mHistoryCount % mPrePageNum == 0 ? (mHistoryCount / mPrePageNum) : (mHistoryCount / mPrePageNum) + 1;
        // With no records the count is 0 and the clamp raises it to 1, so an empty list still
        // shows one page.
        mMaxPage = Mathf.Clamp(mMaxPage, 1, mMaxPage);
        RefreshTurnPageBtn();
        RefreshPage();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshHistoryStandingsMessage, RefreshUI);
    }

    public void Clear()
    {
        // The next Open then finds no cache and requests again.
        mCheckPlayerHistoryStandings = null;
    }

    public void RefreshLanguage()
    {
        mTitle1_text.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_TAB_MODE");
        mTitle2_text.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_TAB_TIME");
        mTitle3_text.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_RANK");
        mTitle4_text.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_MAXIMUMAREA");
        mTitle5_text.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_DEFEAT");
        mTitle6_text.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_FINALAREA");
    }

}
