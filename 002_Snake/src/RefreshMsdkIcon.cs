/*
 * Shows one of two icons for a friend: Open activates this object, looks up the friend's base data
 * by player id, and hides the object again when no data exists or msdkFriendType is 0.
 */
using UnityEngine;

public class RefreshMsdkIcon : MonoBehaviour {

    public GameObject mWxIcon;
    public GameObject mQQIcon;

	public void Open(ulong playerId)
    {
        gameObject.SetActive(true);
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        Snake.Friend.FriendBaseData friendData = data.GetFriendBaseData(playerId);
        if (friendData == null)
        {
            Close();
            return;
        }
        //非wx 和 qq的好友 是不显示的
        if ((int)friendData.msdkFriendType == 0)
        {
            Close();
            return;
        }
        // Type 2 shows only mQQIcon and type 1 shows only mWxIcon. Any other value leaves the
        // object active with both icons unchanged.
        if ((int)friendData.msdkFriendType == 2)
        {
            mWxIcon.SetActive(false);
            mQQIcon.SetActive(true);
        }
        else if((int)friendData.msdkFriendType == 1)
        {
            mWxIcon.SetActive(true);
            mQQIcon.SetActive(false);
        }
    }

    void Close()
    {
        gameObject.SetActive(false);
    }

}
