/*
 * This panel shows the rival list and sets rival column titles and its own empty-list message.
 */
using UnityEngine;
using Snake.Friend;
using System.Collections.Generic;

public class RivalPlaneContent : PlaneContenBase
{
    public override void Init()
    {
        base.Init();
        mFriendState = eFriendType.rival;
    }

    /// <summary>
    /// It runs the same steps as PlaneContenBase.Refresh, written out here instead of calling base:
    /// empty tip or list, page entries into rows, then leftover rows closed.
    /// </summary>
    public override void Refresh(uint page)
    {
        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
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
        for (; i < pageDatas.Count; i++)
        {
            mItemArr[i].Open(mFriendState);
            mItemArr[i].Refresh(pageDatas[i], mFriendState);
        }
        for (; i < mItemArr.Length; i++)
        {
            mItemArr[i].Close();
        }
    }

	public override void RefreshLanguage()
	{
		mTitle1_text.text = LanguageTextManager.GetString ("IDS_RIVAL_FRIEND_LISTTITLE_NAME");
		mTitle2_text.text = LanguageTextManager.GetString ("IDS_RIVAL_FRIEND_LISTTITLE_TIER");
		mTitle3_text.text = LanguageTextManager.GetString ("IDS_RIVAL_FRIEND_LISTTITLE_STATE");
		mTitle4_text.text = LanguageTextManager.GetString ("IDS_RIVAL_FRIEND_LISTTITLE_BEBEAT");
		// The empty-list text is fixed here, unlike MsdkFriendPlane, which chooses it in Refresh.
		mNotData_text.text = LanguageTextManager.GetString ("IDS_FRIEND_NOBEATME");
	}
}
