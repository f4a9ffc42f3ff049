/*
 * A base panel holds a fixed pool of ItemContent rows and shows one page of one FriendData list in
 * them. Init builds the pool and closes the panel; subclasses then set mFriendState. Refresh
 * chooses between the empty tip and the list and fills the rows from the page data. Focus, Clear
 * and RefreshLanguage pass on to the rows or to the subclasses.
 */
using Snake.Friend;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlaneContenBase : MonoBehaviour
{
	public GameObject mPrefabe;
	public GameObject mContentRoot;
	public int mLoadNum;
	[HideInInspector]
	public ItemContent[] mItemArr;

    public GameObject mNoDateTipObj;
    public GameObject mHaveDataObj;

    [HideInInspector]
    public eFriendType mFriendState;

	public Text mTitle1_text;
	public Text mTitle2_text;
	public Text mTitle3_text;
	public Text mTitle4_text;
	public Text mNotData_text;

	public virtual void Init()
	{
		// mLoadNum rows are created once; this count caps how many entries a page can show, since
		// entry i always goes into row i.
		mItemArr = new ItemContent[mLoadNum];
		for (int i = 0; i < mLoadNum; i++)
		{
			GameObject itemgo = Instantiate(mPrefabe);
			itemgo.transform.SetParent(mContentRoot.transform, false);
			mItemArr[i] = itemgo.GetComponent<ItemContent>();
		}
		// The template is hidden after cloning so it does not appear as an extra row.
		mPrefabe.SetActive(false);
		Close();
	}

	public virtual void Open()
	{
		base.gameObject.SetActive(true);
        // Both the empty tip and the list stay hidden until Refresh decides which one to show.
        mNoDateTipObj.SetActive(false);
        mHaveDataObj.SetActive(false);
    }

	public virtual void Refresh(uint page)
	{
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        // A total of zero for the list shows the empty tip instead of the rows.
        if (friendData.GetFriendTotleNum(mFriendState) <= 0)
        {
            mNoDateTipObj.SetActive(true);
            mHaveDataObj.SetActive(false);
        }
        else
        {
            mNoDateTipObj.SetActive(false);
            mHaveDataObj.SetActive(true);
        }
        List<FriendBaseData> pageDatas = friendData.GetPageFriendDatas(mFriendState, page);
        int i = 0;
        // The page data must hold no more than mLoadNum entries, since each entry indexes the row
        // pool directly.
        for (; i < pageDatas.Count; i++)
        {
            mItemArr[i].Open(mFriendState);
            mItemArr[i].Refresh(pageDatas[i], mFriendState);
        }
        // Leftover rows are closed; for example 3 entries with mLoadNum 5 hides rows 3 and 4.
        for (; i < mItemArr.Length; i++)
        {
            mItemArr[i].Close();
        }
	}

	public virtual void Close()
	{
		base.gameObject.SetActive(false);
	}

	public virtual void SetIsFocus(bool isFocus)
	{
		for (int i = 0; i < mItemArr.Length; i++)
		{
			mItemArr[i].SetIsFocus(isFocus);
		}
	}

	public virtual void Clear()
	{
		for (int i = 0; i < mItemArr.Length; i++)
		{
			mItemArr[i].Clear();
		}
	}

	/// <summary>
	/// Empty here; subclasses fill in their own title and empty-list texts.
	/// </summary>
	public virtual void RefreshLanguage()
	{
		
	}
}
