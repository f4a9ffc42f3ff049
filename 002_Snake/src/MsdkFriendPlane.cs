/*
 * This panel shows the msdkFriend list: it uses the base paging and row filling, then sets its
 * empty-list message from the current platform friend type.
 */
using UnityEngine;
using Snake.Friend;

public class MsdkFriendPlane : PlaneContenBase
{
    public override void Init()
    {
        base.Init();
        // Set after base.Init has built the rows; mFriendState selects the list that Refresh
        // reads.
        mFriendState = eFriendType.msdkFriend;
    }

    public override void Refresh(uint page)
    {
		base.Refresh(page);
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        var msdkFriendType = data.GetCurrentMsdkFriendType();
        // The empty-list text is set here rather than in RefreshLanguage because it depends on the
        // friend type read at refresh time.
        if (msdkFriendType == (byte)eMsdkFriendType.qqFriend)
        {
            mNotData_text.text = LanguageTextManager.GetString("IDS_FRIEND_NOQQFRIEND");
        }
        else if (msdkFriendType == (byte)eMsdkFriendType.wxFriend)
        {
            mNotData_text.text = LanguageTextManager.GetString("IDS_FRIEND_NOWXFRIEND");
        }
    }

	public override void RefreshLanguage()
	{
		mTitle1_text.text = LanguageTextManager.GetString ("IDS_CARE_FRIEND_LISTTITLE_NAME");
		mTitle2_text.text = LanguageTextManager.GetString ("IDS_CARE_FRIEND_LISTTITLE_TIER");
		mTitle3_text.text = LanguageTextManager.GetString ("IDS_CARE_FRIEND_LISTTITLE_STATE");
		mTitle4_text.text = LanguageTextManager.GetString ("IDS_CARE_FRIEND_LISTTITLE_LOG");
	}
}
