/*
 * An icon group on a friend row shows the relation markers for a player, looked up in FriendData
 * by id. An unknown player hides the whole group. A player found in FriendData gets the
 * mutual-follow icon for eachOtherCare, plus a qqFriend or wxFriend icon for their platform type.
 */
using Snake.Friend;
using UnityEngine;
using UnityEngine.UI;
public class RefreshRelationIcon : MonoBehaviour
{
    public GameObject mWxIcon;
    public GameObject mQQIcon;
    public GameObject mEachOhterIcon;

    public void Open(ulong playerId)
    {
        base.gameObject.SetActive(true);
        FriendData _friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        FriendBaseData _data = _friendData.GetFriendBaseData(playerId);
        // An id not found in FriendData hides the group and skips the icon updates.
        if (_data == null)
        {
            Close();
            return;
        }
        // The mutual-follow icon is optional on the prefab.
        if (mEachOhterIcon != null)
        {
            mEachOhterIcon.SetActive(_data.friendType == (int)eFriendType.eachOtherCare);
        }

        if (_data.msdkFriendType == (byte)eMsdkFriendType.qqFriend)
        {
            mWxIcon.SetActive(false);
            mQQIcon.SetActive(true);
        }
        else if (_data.msdkFriendType == (byte)eMsdkFriendType.wxFriend)
        {
            mWxIcon.SetActive(true);
            mQQIcon.SetActive(false);
        }
        else
        {
            mWxIcon.SetActive(false);
            mQQIcon.SetActive(false);
        }
    }

    private void Close()
    {
        base.gameObject.SetActive(false);
    }
}
