/*
 * Drives the "care" (followed players) tab of the friend panel on top of the shared
 * PlaneContenBase list. A toggle switches the tab between all followed players and mutual follows
 * only. The choice is saved in FriendData.mIsOnlyShowCare, and a RefreshFriendPlaneMessage event
 * triggers a reload. Refresh then picks the empty-list text that matches the active filter.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using Snake.Friend;

public class CarePlaneContent : PlaneContenBase {
    public Toggle mOnlyShowCareToggle;
    public Text mOnlyShowCareToggle_text;

    public override void Init()
    {
        base.Init();

        MyWidgetEvent.RegisterUIEvent(mOnlyShowCareToggle.gameObject, my_WidgetEvent.toggle, OnOnlyShowCareToggle);
        // Start in the unfiltered state; Open restores the saved toggle afterwards.
        mFriendState = eFriendType.care;
        mOnlyShowCareToggle_text.text = LanguageTextManager.GetString("IDS_CARE_FRIEND_ONLYSHOWCARE");
    }

    void OnOnlyShowCareToggle(object[] arr)
    {
        // The toggle event passes its new on/off value as the first array element.
        bool isOn = (bool)arr[0];
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        data.mIsOnlyShowCare = isOn;
        // The saved flag and mFriendState must agree, because Refresh picks its empty-list text
        // from mFriendState.
        mFriendState = data.mIsOnlyShowCare ? eFriendType.eachOtherCare : eFriendType.care;
        // Changing the filter changes the list contents, so the reload starts over from page 1
        // rather than the current page.
        uint pageIndex = 1;
        EventManager.Instance.TriggerEvent(EventType.RefreshFriendPlaneMessage, pageIndex);
    }

    public override void Open()
    {
        base.Open();
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        mOnlyShowCareToggle.isOn = data.mIsOnlyShowCare;
        mOnlyShowCareToggle.gameObject.SetActive(true);
    }

    public override void Refresh(uint page)
    {
        base.Refresh(page);
        FriendData data = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        // Only the two care states set text here; any other state leaves whatever mNotData_text
        // already held.
        if( mFriendState == eFriendType.care )
        {
            mNotData_text.text = LanguageTextManager.GetString("IDS_FRIEND_NOFOLLOW");
        }
        else if( mFriendState == eFriendType.eachOtherCare )
        {
            mNotData_text.text = LanguageTextManager.GetString("IDS_FRIEND_NOFOLLOWEACH");
        }
        
    }

    public override void RefreshLanguage()
    {
        mTitle1_text.text = LanguageTextManager.GetString("IDS_CARE_FRIEND_LISTTITLE_NAME");
        mTitle2_text.text = LanguageTextManager.GetString("IDS_CARE_FRIEND_LISTTITLE_TIER");
        mTitle3_text.text = LanguageTextManager.GetString("IDS_CARE_FRIEND_LISTTITLE_STATE");
        mTitle4_text.text = LanguageTextManager.GetString("IDS_CARE_FRIEND_LISTTITLE_LOG");
    }
}
