/*
 * One row of a friend list panel shows a player's avatar, sex, name and rank, plus two text
 * columns whose meaning depends on the list type. The owning panel calls Open with the list type,
 * then Refresh with the player's data; Close hides the row and Clear releases a downloaded avatar.
 * Links in the first column are handled by JoinGame, which raises a join request. The row's button
 * opens the player info window for mPlayerId.
 */
using Snake.Friend;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemContent : MonoBehaviour
{
    public DynamicIcon mIcon;
    public GameObject mMan;
    public GameObject mWoman;
    public Text mNameText;
	public InlieSpriteText mText1;
	public Text mText2;
    public RankInfoContent mGradingContent;
	public Button mCheckPlayerInfoBtn;

    //记录好友自己的玩家id，方便CheckPlayerInfo面板信息，不用事件中心了
    public ulong mPlayerId;

    private string mIconImageUrl;
    private eFriendType mFriendType;
    public RefreshRelationIcon mRelationIcon;

    public void Start()
    {
        // Listeners are attached once, when the component starts.
        MyUIEventListener.AddEventLister(mCheckPlayerInfoBtn, my_UiEventType.click, OnCheckPlayerInfo);
		mText1.onHrefClick.AddListener (JoinGame);
    }

	/// <summary>
	/// Handles a link in the first column, given either as an id or as a prefix, a bar and an id.
	/// For example "bang|123" asks to join player 123 with helpHim true, while "456" joins player
	/// 456 with helpHim false.
	/// </summary>
	private void JoinGame(string strPlayerId)
	{
		var arr = strPlayerId.Split ('|');
		// ulong.Parse throws if the id part is not a number.
		var playerId = arr.Length <= 1 ? ulong.Parse(arr[0]) : ulong.Parse(arr[1]);
        var helpHim = arr.Length <= 1 ? false : arr[0]=="bang"?true:false;

        JoinGame_CTS cts = new JoinGame_CTS();
        cts.bePlayerId = playerId;
        cts.helpHim = helpHim;
        EventManager.Instance.TriggerEvent (EventType.AskJoinGame, cts);
        SoundManager.Instance.PlaySoundEffect("Click");
	}

    /// <summary>
    /// Picks the info view from the list type set in Open; msdkFriend and any other type fall back
    /// to the care view.
    /// </summary>
    public virtual void OnCheckPlayerInfo(GameObject go)
    {
        ePlayerInfoShowType type = ePlayerInfoShowType.care;
        if (mFriendType == eFriendType.care || mFriendType == eFriendType.eachOtherCare)
        {
            type = ePlayerInfoShowType.care;
        }
        else if (mFriendType == eFriendType.fans)
        {
            type = ePlayerInfoShowType.fans;
        }
        else if (mFriendType == eFriendType.rival)
        {
            type = ePlayerInfoShowType.rival;
        }
        MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, new object[] { mPlayerId, type });
    }

    /// <summary>
    /// Fills the row's widgets; the two text columns depend on the list type passed in.
    /// </summary>
    private void RefreshState(FriendBaseData data, eFriendType state)
    {
        mPlayerId = data.playerId;

        // An avatarType of 0 means a downloaded image, and its URL is recorded so that Clear can
        // release it; any other value selects a built-in icon.
        if (data.avatarType == 0)
        {
            mIconImageUrl = data.avatarUrl;
            DynamicIconMgr.Instance.DownImage(data.avatarUrl, mIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)data.avatarType, mIcon.SetIcon);
        }
        // sex 1 shows the man icon, 2 the woman icon, and any other value shows neither.
        mMan.SetActive(data.sex == 1);
        mWoman.SetActive(data.sex == 2);
        mNameText.text = data.name;
        mGradingContent.OnRefresh(data.grade, data.gradeLevel, data.gradeStart);
        // For followed and msdkFriend lists: column one shows the online state and column two the
        // latest game record.
        if (state == eFriendType.care || state == eFriendType.eachOtherCare || state == eFriendType.msdkFriend)
        {
            if (data.type == (int)eFriendOnlineType.offline)
            {
                mText1.text = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_OFFLINE");
            }
            else if (data.type == (int)eFriendOnlineType.leisure)
            {
                mText1.text = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_LEISURE");
            }
            else if (data.type == (int)eFriendOnlineType.freedomFight)
            {
				mText1.text = string.Format(LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_FREEMODE"), data.playerId);
            }
            else if (data.type == (int)eFriendOnlineType.tameFight)
            {
                mText1.text = string.Format(LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_TEAMMODE"), data.playerId);
            }
            else if (data.type == (int)eFriendOnlineType.inTeam)
            {
                mText1.text = LanguageTextManager.GetString("IDS_TEAMUI_INTEAM");
            }
            mText2.text = GetRecordDes((eCareGameRecord)data.historyStandings, data.historyStandingsTime);
        }
        else if (state == eFriendType.fans)
        {
            // For fans: column one shows the player's follow count and column two their fan count.
            mText1.text = string.Empty + data.careNum;
            mText2.text = string.Empty + data.fansNum;
        }
        else if (state == eFriendType.rival)
        {
            if (data.type == (int)eFriendOnlineType.offline)
            {
                mText1.text = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_OFFLINE");
            }
            else if (data.type == (int)eFriendOnlineType.leisure)
            {
                mText1.text = LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_LEISURE");
            }
            else if (data.type == (int)eFriendOnlineType.freedomFight)
            {
				mText1.text = string.Format(LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_FREEMODE"), data.playerId);
            }
            else if (data.type == (int)eFriendOnlineType.tameFight)
            {
                mText1.text = string.Format(LanguageTextManager.GetString("IDS_FRIEND_PLAYERSTATE_TEAMMODE"), data.playerId);
            }
            else if (data.type == (int)eFriendOnlineType.inTeam)
            {
                mText1.text = LanguageTextManager.GetString("IDS_TEAMUI_INTEAM");
            }
            // For rivals: column two shows the beat count.
            mText2.text = string.Empty + data.beatNum;
        }
    }

    public virtual void Refresh(FriendBaseData itemData,eFriendType state)
    {
        RefreshState(itemData, state);
        // The relation icon is optional on the row prefab and is refreshed only when present.
        if (mRelationIcon != null)
        {
            mRelationIcon.Open(itemData.playerId);
        }
    }

    public void Open(eFriendType type)
    {
        // mIconImageUrl is cleared here and recorded when a downloaded avatar is shown.
        mIconImageUrl = string.Empty;
        base.gameObject.SetActive(true);
        mFriendType = type;
    }

    public void Close()
    {
        base.gameObject.SetActive(false);
    }

    public void Clear()
    {
        // Only a downloaded avatar has a recorded URL, so rows showing built-in icons release
        // nothing.
        if (!string.IsNullOrEmpty(mIconImageUrl))
        {
            DynamicIconMgr.Instance.RemoveImage(mIconImageUrl);
        }
    }

    public void SetIsFocus(bool isFocus)
    {
        // Only the rank widget is hidden while unfocused; the rest of the row stays visible.
        mGradingContent.gameObject.SetActive(isFocus);
    }

    /// <summary>
    /// Formats the record text with the elapsed time; a record state not listed here gives an empty
    /// string.
    /// </summary>
    private string GetRecordDes(eCareGameRecord state, uint historyStandingsTime)
    {
        if (state == eCareGameRecord.nor)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGEVENT_STARTGAME"), GetFightingTimeDes((int)historyStandingsTime));
        }
        else if (state == eCareGameRecord.first)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGEVENT_FIRST"), GetFightingTimeDes((int)historyStandingsTime));
        }
        else if (state == eCareGameRecord.legendary)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGEVENT_HOLYSHIT"), GetFightingTimeDes((int)historyStandingsTime));
        }
        else if (state == eCareGameRecord.fiveKill)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGEVENT_PENTAKILL"), GetFightingTimeDes((int)historyStandingsTime));
        }
        return string.Empty;
    }

    private string GetFightingTimeDes(int timeSpan)
    {
        // The value is treated as seconds. For example, 90000 s is 1 day and 1 hour, which gives
        // the day text with 1; 3700 s gives the hour text with 1; and 59 s gives the just-now
        // text.
        TimeSpan span = new TimeSpan(0, 0, timeSpan);
        if (span.Days > 0)
        {
            // Any span of 30 days or more shares one fixed text instead of a day count.
            if (span.Days >= 30)
            {
                return LanguageTextManager.GetString("IDS_FRIEND_LOGTIME_30D");
            }
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGTIME_D"), span.Days);
        }
        else if (span.Hours > 0)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGTIME_H"), span.Hours);
        }
        else if (span.Minutes > 0)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_LOGTIME_M"), span.Minutes);
        }
        return LanguageTextManager.GetString("IDS_FRIEND_LOGTIME_JUSTNOW");
    }
}
