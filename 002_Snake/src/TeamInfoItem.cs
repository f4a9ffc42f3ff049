/*
 * Shows one team seat: either a member's avatar, sex mark, in-team nickname, name and rank, or a
 * waiting message when the seat is empty. On the local player's own seat, a name field and a
 * random-name button replace the rank, and accepted edits are sent as a CmdGameName event. A
 * captain sees a delete button on other members' seats that sends an expel event for that member.
 * Refresh stores mInfo, which the delete button reads later.
 */
using Snake.Team;
using UnityEngine;
using UnityEngine.UI;
public class TeamInfoItem : MonoBehaviour
{
    private TeamMemberInfo mInfo;
    public DynamicIcon mDyIcon;
    public GameObject mWoman;
    public GameObject mMan;
    public Text mTeamName;
    public Text mName;
    public RankInfoContent mRankInfoContent;
    public InputField mTeamNameInput;
    public Text mDefaultNoInfoText;
    public Image mCaptainImage;
    public GameObject mRandNameBtn;
    public GameObject mDeleteBtn;
    public GameObject mHaveInfo;
    public GameObject mNoInfo;
    private MyTimer.TimerData mTimeData;
    void Awake()
    {
        MyUIEventListener.AddEventLister(mRandNameBtn, my_UiEventType.click, OnRandNameBtn, true);
        MyUIEventListener.AddEventLister(mDeleteBtn, my_UiEventType.click, OnDeleteBtn, true);
        MyWidgetEvent.RegisterUIEvent(mTeamNameInput.gameObject, my_WidgetEvent.inputField_E, TeamNameInputEnd, true);
    }
    void TeamNameInputEnd(object[] objArr)
    {
        string s = (string)objArr[0];
        // The text is cut to GlobalData.nameMaxLength through TraceUtil.GetPlaces and written back
        // before the keyword check, so the field shows exactly what gets checked.
        s = TraceUtil.GetPlaces(s, GlobalData.nameMaxLength);
        mTeamNameInput.text = s;
        eCheckStringState eResult = ConfigContainer.Instance.CheckKeywordAllow(s);
        switch (eResult)
        {
            // An empty or disallowed name restores the field to the current game name and shows a
            // tip. Only an allowed name is sent.
            case eCheckStringState.empty:
                mTeamNameInput.text = GlobalData.playerData.mGameName;
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_EMPTY"));
                break;
            case eCheckStringState.illegality:
                mTeamNameInput.text = GlobalData.playerData.mGameName;
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TITLEUI_WARNING"));
                break;
            case eCheckStringState.ok:
                EventManager.Instance.TriggerEvent(EventType.CmdGameName, s);
                break;
        }
    }

    private void OnRandNameBtn(GameObject go)
    {
        string name = GlobalData.playerData.RandomName();
        mTeamNameInput.text = name;
        // Repeated clicks reset the one pending timer instead of adding more. After a burst of
        // clicks, only one CmdGameName is sent, carrying whatever the field holds when the timer
        // fires.
        if(mTimeData == null)
        {
            mTimeData = MyTimer.Instance.AddTimer(1, () =>
            {
                EventManager.Instance.TriggerEvent(EventType.CmdGameName, mTeamNameInput.text);
                // Clearing the reference lets the next click start a new timer.
                mTimeData = null;
            });
        }
        else
        {
            mTimeData.Reset();
        }
        
    }
    void OnDisable()
    {
        // Dropping the pending timer here means a random name picked just before the seat is
        // disabled is never sent.
        if(mTimeData != null)
        {
            mTimeData.Clear();
            mTimeData = null;
        }
    }
    private void OnDeleteBtn(GameObject go)
    {
        if(mInfo != null)
        {
            EventManager.Instance.TriggerEvent(EventType.cmdTeamExpelMember, mInfo.playerId);
        }
    }
    /// <summary>
    /// 刷新成员信息
    /// </summary>
    /// <param name="info"></param>
    /// <param name="captainPlayerId"></param>
    public void Refresh(TeamMemberInfo info , ulong captainPlayerId)
    {
        mInfo = info;
        mHaveInfo.SetActive(mInfo != null);
        mNoInfo.SetActive(mInfo == null);
        if(mInfo != null)
        {
            // An avatarType of 0 downloads the avatar from avatarUrl. Any other value picks a
            // built-in icon for that type.
            if(mInfo.avatarType == 0)
            {
                DynamicIconMgr.Instance.DownImage(mInfo.avatarUrl, mDyIcon.SetIcon);
            }
            else
            {
                DynamicIconMgr.Instance.GetDefultIcon((int)mInfo.avatarType, mDyIcon.SetIcon);
            }
            // A sex value of 1 or 2 selects the male or female mark. Any other value hides both.
            mWoman.SetActive(mInfo.sex == 2);
            mMan.SetActive(mInfo.sex == 1);
            mTeamName.text = string.Format(LanguageTextManager.GetString("IDS_TEAMUI_NICKNAME"), mInfo.tempNickName);    //组内昵称 
            mName.text = mInfo.nickName;
            // The field always holds the local player's game name, but it is visible only on the
            // local player's own seat.
            mTeamNameInput.text = GlobalData.playerData.mGameName;
            mRankInfoContent.OnRefresh((int)mInfo.rankSection, (int)mInfo.rankNumber, (int)mInfo.rankStar);
            bool isCaptain = captainPlayerId == GlobalData.playerData.mAwardPlayerID;        //是否自己是队长
            bool isMe = info.playerId == GlobalData.playerData.mAwardPlayerID;              //是否是自己的信息
            mTeamNameInput.gameObject.SetActive(isMe);
            mRandNameBtn.SetActive(isMe);
            mRankInfoContent.gameObject.SetActive(!isMe);
            // Example: a captain viewing another member gets the delete button. On the captain's
            // own seat, or when a non-captain views any seat, it is hidden.
            mDeleteBtn.SetActive(isCaptain && !isMe);
            mCaptainImage.gameObject.SetActive(captainPlayerId == mInfo.playerId);
        }
        else
        {
            mDefaultNoInfoText.text = LanguageTextManager.GetString("IDS_TEAMUI_WAITPLAYER");
        }
    }

}
