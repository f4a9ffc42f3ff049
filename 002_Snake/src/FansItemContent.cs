/*
 * A fans list row that shows a "new fan" marker and clears it once the player's info is checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Friend;

public class FansItemContent : ItemContent
{
    public GameObject mFansTipObj;

    public override void Refresh(FriendBaseData itemData, eFriendType state)
    {
        base.Refresh(itemData, state);
        RefreshFansTip();
    }

    public override void OnCheckPlayerInfo(GameObject go)
    {
        base.OnCheckPlayerInfo(go);
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        // The flag is cleared in FriendData first, so the refresh that follows reads false and
        // hides the marker.
        data.SetIsNewFans(mPlayerId, false);
        RefreshFansTip();
    }

    void RefreshFansTip()
    {
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        var baseData = data.GetFriendBaseData(mPlayerId);
        ClientFriendBaseData clientData = baseData as ClientFriendBaseData;
        // Relies on the record being a ClientFriendBaseData, since the cast result is used
        // directly.
        mFansTipObj.SetActive(clientData.isNewFans);
    }
}
