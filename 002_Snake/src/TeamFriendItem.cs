/*
 * Fills one friend row of the team invite list from a shared list and an index. The row hides
 * itself when there is no entry. Otherwise it shows the avatar, sex icon, name, rank and an
 * online-state label, then decides which invite control is visible. Pressing invite raises a
 * team-invite event for that player and marks the entry as invited, which switches the row to the
 * not-invitable marker.
 */
using Snake.Friend;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamFriendItem : MonoBehaviour {
    private ClientFriendBaseData mInfo;
    private int mIndex;
    public GameObject mNotCanInvite;
    public GameObject mInviteBtn;
    public DynamicIcon mDyIcon;
    public GameObject mWoman;
    public GameObject mMan;
    public Text mName;
    public Text mOnlineState_text;
    public RankInfoContent mRankInfoContent;
    public RefreshRelationIcon mMsdkIcon;
    public Image mBg;

    private void Awake()
    {
        MyUIEventListener.AddEventLister(mInviteBtn, my_UiEventType.click, new MyUIEventListener.VoidDelegate(OnInviteBtn), true);
    }

    private void OnInviteBtn(GameObject go)
    {
        if (mInfo != null)
        {
            List<ulong> _list = new List<ulong>();
            _list.Add(mInfo.playerId);
            EventManager.Instance.TriggerEvent(EventType.cmdTeamInviteFriend, _list);
            // Setting the flag on the local data makes RefreshInviteState swap the invite button
            // for the not-invitable marker until the row is refreshed from new data.
            mInfo.isAcceptInvite = true;
            RefreshInviteState();
        }
    }

    public void RefreshInviteState()
    {
        if (this.mInfo == null)
        {
            return;
        }

        // Only type 2 shows an invite control. For every other state, the state label is shown
        // instead and both invite objects are hidden.
        bool isInGame = this.mInfo.type == 2u;
        mOnlineState_text.gameObject.SetActive(!isInGame);

        if (!isInGame)
        {
            mInviteBtn.SetActive(false);
            mNotCanInvite.SetActive(false);
        }
        else
        {
            // isInGame is always true in this branch, so the result depends only on whether an
            // invite was already sent.
            bool isCanInvite = isInGame && !this.mInfo.isAcceptInvite;
            mInviteBtn.SetActive(isCanInvite);
            mNotCanInvite.SetActive(!isCanInvite);
        }
    }

    public void ResetRefresh(List<FriendBaseData> infos)
    {
        // Re-reads the row from a new list at the index saved by the last Refresh.
        Refresh(infos, mIndex);
    }

    public void Refresh(List<FriendBaseData> infos, int index)
    {
        // An index past the end of the list, or an entry that is not a ClientFriendBaseData,
        // leaves mInfo null and hides the row.
        this.mInfo = infos.Count <= index ? null : infos[index] as ClientFriendBaseData;
        this.mIndex = index;
        if (this.mInfo != null)
        {
            base.gameObject.SetActive(true);

            // Avatar type 0 downloads the image from avatarUrl. Any other value picks a built-in
            // icon by that number.
            if (this.mInfo.avatarType == 0)
            {
                DynamicIconMgr.Instance.DownImage(this.mInfo.avatarUrl, this.mDyIcon.SetIcon);
            }
            else
            {
                DynamicIconMgr.Instance.GetDefultIcon((int)mInfo.avatarType, this.mDyIcon.SetIcon);
            }

            this.mWoman.SetActive(this.mInfo.sex == 2);
            this.mMan.SetActive(this.mInfo.sex == 1);
            this.mName.text = this.mInfo.name;
            this.mRankInfoContent.OnRefresh(this.mInfo.grade, this.mInfo.gradeLevel, this.mInfo.gradeStart, false, null, null);

            // The background is set back to white first so a reused row does not keep an old
            // color; only type 1 turns it blue. Types 3 and 4 share one label, and unlisted types
            // keep the previous text.
            this.mBg.color = ColorConfig.INGAMEUI_WHITE;
            if (this.mInfo.type == 1u)
            {
                this.mBg.color = ColorConfig.INGAMEUI_POOLBLUE;
                mOnlineState_text.text = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_OFFLINE");
            }
            else if (this.mInfo.type == 2u)
            {
                mOnlineState_text.text = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_LEISURE");
            }
            else if (this.mInfo.type == 3u)
            {
                mOnlineState_text.text = LanguageTextManager.GetString("IDS_TEAMUI_INGAME");
            }
            else if(this.mInfo.type == 4u )
            {
                mOnlineState_text.text = LanguageTextManager.GetString("IDS_TEAMUI_INGAME");
            }
            else if (this.mInfo.type == 6u)
            {
                mOnlineState_text.text = LanguageTextManager.GetString("IDS_TEAMUI_INTEAM");
            }

            if (this.mMsdkIcon != null)
            {
                this.mMsdkIcon.Open(this.mInfo.playerId);
            }

            RefreshInviteState();
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }
}
