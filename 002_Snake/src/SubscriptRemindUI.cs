/*
 * Shows friend notifications (came online, in a game, in a team game, team invitation) one at a
 * time as sliding panels. SubscriptRemindUI queues payloads from events, and Move dequeues one and
 * opens the matching panel, passing its own MoveEnd as the callback. Each panel plays a position
 * tween on Open. When the tween finishes or the close button is pressed, the panel hides itself
 * and calls that callback, which opens the next queued item. When the queue runs empty, every
 * panel is hidden and the queue is idle again.
 */
using Snake.Friend;
using Snake.Team;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Team invitation panel. Besides tween end and close, it also advances when a
/// receiveTeamInvitationConfirm event arrives; that handler is registered from Open until Close.
/// </summary>
public class InviteFriend : MonoBehaviour
{
    public GameObject mAcceptBtn;
    public GameObject mCloseBtn;
    public DynamicIcon mIcon;
    public Text mNameText;
    public RankInfoContent mRankInfoContent;

    uTools.uTweenPosition mTween;
    System.Action mMoveCallBack;


    TeamInvitation_STC mTeamInvitationData;

    void Awake()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseClickBtn);
        MyUIEventListener.AddEventLister(mAcceptBtn, my_UiEventType.click, OnAcceptBtn);

        mTween = GetComponent<uTools.uTweenPosition>();
        // The panel ends when the slide tween finishes, so the tween's duration is how long the
        // notice stays up without input.
        mTween.onFinished.AddListener(MoveEnd);
    }


    /// <summary>
    /// Hides this panel before calling back, so the next item opened by the callback does not
    /// overlap it.
    /// </summary>
    void MoveEnd()
    {
        Close();
        if (mMoveCallBack != null)
        {
            mMoveCallBack();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);

        // Removing the handler keeps a hidden panel from reacting to later confirmations; Open
        // registers it again.
        EventManager.Instance.RemoveEventHandel(EventType.receiveTeamInvitationConfirm, ReceiveTeamInvitationConfirm);
    }

    void ReceiveTeamInvitationConfirm(object obj)
    {
        MoveEnd();
    }

    public void Open(TeamInvitation_STC teamInvitationData, System.Action moveEnd)
    {
        EventManager.Instance.RegisteEvent(EventType.receiveTeamInvitationConfirm, ReceiveTeamInvitationConfirm);

        gameObject.SetActive(true);
        mMoveCallBack = moveEnd;

        mTeamInvitationData = teamInvitationData;

        // avatarType 0 means a downloaded avatar from avatarUrl; any other value selects a
        // built-in icon by that number.
        if (mTeamInvitationData.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(mTeamInvitationData.avatarUrl, mIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)mTeamInvitationData.avatarType, mIcon.SetIcon);
        }

        mNameText.text = mTeamInvitationData.nickName;

        mRankInfoContent.OnRefresh((int)mTeamInvitationData.rankSection, (int)mTeamInvitationData.rankNumber, (int)mTeamInvitationData.rankStar);

        // Restarts the slide from its first frame for each new notice.
        mTween.ResetToBeginning();
        mTween.Play(true);
    }

    /// <summary>
    /// Sends an accept for this team and inviter. The panel stays up until the confirm event, the
    /// tween end, or close.
    /// </summary>
    void OnAcceptBtn(GameObject go)
    {
        TeamInvitationConfirm_CTS msg = new TeamInvitationConfirm_CTS();
        msg.type = 1; // 1接受
        msg.teamId = mTeamInvitationData.teamId;
        msg.playerId = mTeamInvitationData.playerId;
        EventManager.Instance.TriggerEvent(EventType.cmdTeamInvitationConfirm, msg);
    }

    void OnCloseClickBtn(GameObject go)
    {
        MoveEnd();
    }
}

/// <summary>
/// Friend-in-game notice with a join button.
/// </summary>
public class SubscriptGame : MonoBehaviour
{
    public GameObject mJoinGameBtn;
    public DynamicIcon mIcon;
    public Text mNameText;
    public GameObject mCloseBtn;
    public RankInfoContent mRankInfoContent;

    SubscriptionRemindData_STC mRemindData;
    uTools.uTweenPosition mTween;
    System.Action mMoveCallBack;

    void Awake()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnClickBtn);
        MyUIEventListener.AddEventLister(mJoinGameBtn, my_UiEventType.click, OnJoinGameBtn);

        mTween = GetComponent<uTools.uTweenPosition>();

        mTween.onFinished.AddListener(MoveEnd);
    }

    void OnClickBtn(GameObject go)
    {
        MoveEnd();
    }

    void MoveEnd()
    {
        Close();
        if (mMoveCallBack != null)
        {
            mMoveCallBack();
        }
    }

    /// <summary>
    /// Asks to join the friend's game; the panel itself stays open.
    /// </summary>
    void OnJoinGameBtn(GameObject go)
    {
        if (mRemindData != null)
        {
            JoinGame_CTS msg = new JoinGame_CTS();
            msg.bePlayerId = mRemindData.playerId;
            EventManager.Instance.TriggerEvent(EventType.AskJoinGame, msg);
        }
    }
    public void Open(SubscriptionRemindData_STC remindData, System.Action moveEnd)
    {
        mMoveCallBack = moveEnd;
        gameObject.SetActive(true);

        mRemindData = remindData;

        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        // Profile data comes from the local friend list, looked up by the notice's player id, not
        // from the notice payload.
        Snake.Friend.FriendBaseData SubscriptFriendData = friendData.GetFriendBaseData(remindData.playerId);


        if (SubscriptFriendData.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(SubscriptFriendData.avatarUrl, mIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)SubscriptFriendData.avatarType, mIcon.SetIcon);
        }


        mRankInfoContent.OnRefresh(SubscriptFriendData.grade, SubscriptFriendData.gradeLevel, SubscriptFriendData.gradeStart, false);
        mNameText.text = SubscriptFriendData.name;

        mTween.ResetToBeginning();
        mTween.Play(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);

    }
}

/// <summary>
/// Friend-came-online notice. It has no action button, only close.
/// </summary>
public class SubscriptOnline : MonoBehaviour
{
    public DynamicIcon mIcon;
    public Text mNameText;

    uTools.uTweenPosition mTween;
    System.Action mMoveCallBack;

    public GameObject mCloseBtn;

    void Awake()
    {
        mTween = GetComponent<uTools.uTweenPosition>();
        mTween.onFinished.AddListener(MoveEnd);
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnClickBtn);
    }

    void OnClickBtn(GameObject go)
    {
        MoveEnd();
    }

    void MoveEnd()
    {
        Close();
        if (mMoveCallBack != null)
        {
            mMoveCallBack();
        }
    }

    public void Open(ulong playerId, System.Action moveEnd)
    {
        mMoveCallBack = moveEnd;
        gameObject.SetActive(true);

        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        Snake.Friend.FriendBaseData SubscriptFriendData = friendData.GetFriendBaseData(playerId);

        if (SubscriptFriendData.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(SubscriptFriendData.avatarUrl, mIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)SubscriptFriendData.avatarType, mIcon.SetIcon);
        }

        mNameText.text = SubscriptFriendData.name;

        mTween.ResetToBeginning();
        mTween.Play(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

public class SubscriptRemindUI : MyWndBase
{
    public SubscriptGame mGame;
    public SubscriptOnline mOnline;
    public InviteFriend mInviteFriend;
    public SubscriptTeamGame mSubscriptTeamGame;

    /// <summary>
    /// True while a panel is showing. New items arriving then are only queued; Move is called
    /// directly only when idle.
    /// </summary>
    bool mIsMove = false;

    Queue<object> mQueueDatas = new Queue<object>();

    public override void Init()
    {
        base.Init();
        // Team invitations and subscription reminders share one queue handler; Move tells them
        // apart by runtime type.
        EventManager.Instance.RegisteEvent(EventType.receiveTeamInvitation, AddSubscriptionRemindData);

        EventManager.Instance.RegisteEvent(EventType.SubscriptionRemindDataMessage, AddSubscriptionRemindData);
        EventManager.Instance.RegisteEvent(EventType.ClearSubscriptionRemindDataMessage, ClearSubscriptionRemindDataMessage);

        // Starts with every panel hidden.
        Reset();
    }

    void Reset()
    {
        mIsMove = false;
        mOnline.Close();
        mGame.Close();
        mInviteFriend.Close();
        mSubscriptTeamGame.Close();
    }
    /// <summary>
    /// Drops pending items and calls MoveEnd, which finds the queue empty and hides every panel.
    /// </summary>
    void ClearSubscriptionRemindDataMessage(object obj)
    {
        mQueueDatas.Clear();
        MoveEnd();
    }
    void AddSubscriptionRemindData(object obj)
    {
        // Items that arrive while GameManager refuses subscriptions are discarded, not kept for
        // later.
        if (GameManager.Instance.IsAcceptSubscription())
        {
            mQueueDatas.Enqueue(obj);

            if (mIsMove == false)
            {
                Move();
            }
        }
    }

    void MoveEnd()
    {
        Move();
    }

    /// <summary>
    /// Dequeues one item and routes it by type, and for reminders by state. A reminder with an
    /// unrecognized state is skipped by recursing to the next item. An empty queue resets the
    /// window, closing every panel and clearing mIsMove. For example, with [online, game] queued,
    /// the online panel opens first, and when its tween ends MoveEnd opens the game panel.
    /// </summary>
    void Move()
    {
        if (mQueueDatas.Count > 0)
        {
            mIsMove = true;
            object data = mQueueDatas.Dequeue();

            if (data is SubscriptionRemindData_STC)
            {
                SubscriptionRemindData_STC remindData = (SubscriptionRemindData_STC)data;

                eSubscriptionRemindState state = (eSubscriptionRemindState)remindData.type;

                if (state == eSubscriptionRemindState.online)
                {
                    mOnline.Open(remindData.playerId, MoveEnd);
                }
                else if (state == eSubscriptionRemindState.game)
                {
                    mGame.Open(remindData, MoveEnd);
                }
                else if (state == eSubscriptionRemindState.teamGame)
                {
                    mSubscriptTeamGame.Open(remindData, MoveEnd);
                }
                else
                {
                    Move();
                }
            }        
            else if (data is TeamInvitation_STC)
            {
                TeamInvitation_STC teamInvitationData = (TeamInvitation_STC)data;
                mInviteFriend.Open(teamInvitationData, MoveEnd);
            }
        }
        else
        {
            Reset();
        }
    }


    //关闭提示界面
    void OnCloseBtn(GameObject go)
    {
        MoveEnd();
    }



}


/// <summary>
/// Team-game notice with two join buttons. Both send the same join request for the friend and
/// differ only in helpHim.
/// </summary>
public class SubscriptTeamGame : MonoBehaviour
{

    public GameObject mHelpJoinTeamGameBtn;
    public GameObject mHateJoinTeamGameBtn;
    public GameObject mCloseBtn;
    public DynamicIcon mIcon;
    public Text mNameText;
    public RankInfoContent mRankInfoContent;
    SubscriptionRemindData_STC mRemindData;
    uTools.uTweenPosition mTween;
    System.Action mMoveCallBack;

    void Awake()
    {
        MyUIEventListener.AddEventLister(mHateJoinTeamGameBtn, my_UiEventType.click, OnHateJoinTeamGameBtn);
        MyUIEventListener.AddEventLister(mHelpJoinTeamGameBtn, my_UiEventType.click, OnHelpJoinTeamGameBtn);
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);

        mTween = GetComponent<uTools.uTweenPosition>();
        mTween.onFinished.AddListener(MoveEnd);
    }

    void MoveEnd()
    {
        Close();
        if (mMoveCallBack != null)
        {
            mMoveCallBack();
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(SubscriptionRemindData_STC remindData, System.Action moveEnd)
    {
        gameObject.SetActive(true);
        mMoveCallBack = moveEnd;
        mRemindData = remindData;

        FriendData friendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
        Snake.Friend.FriendBaseData SubscriptFriendData = friendData.GetFriendBaseData(mRemindData.playerId);


        if (SubscriptFriendData.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(SubscriptFriendData.avatarUrl, mIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)SubscriptFriendData.avatarType, mIcon.SetIcon);
        }

        mNameText.text = SubscriptFriendData.name;

        mRankInfoContent.OnRefresh(SubscriptFriendData.grade, SubscriptFriendData.gradeLevel, SubscriptFriendData.gradeStart, false);


        mTween.ResetToBeginning();
        mTween.Play(true);
    }


    /// <summary>
    /// Sends with helpHim true. The panel stays until its tween ends or close is pressed.
    /// </summary>
    void OnHelpJoinTeamGameBtn(GameObject go)
    {
        if (mRemindData != null)
        {
            JoinGame_CTS msg = new JoinGame_CTS();
            msg.bePlayerId = mRemindData.playerId;
            msg.helpHim = true;
            EventManager.Instance.TriggerEvent(EventType.AskJoinGame, msg);
        }
    }

 

    /// <summary>
    /// Sends with helpHim false; otherwise the same request as the help button.
    /// </summary>
    void OnHateJoinTeamGameBtn(GameObject go)
    {
        if (mRemindData != null)
        {
            JoinGame_CTS msg = new JoinGame_CTS();
            msg.bePlayerId = mRemindData.playerId;
            msg.helpHim = false;
            EventManager.Instance.TriggerEvent(EventType.AskJoinGame, msg);
        }

    }

    void OnCloseBtn(GameObject go)
    {
        MoveEnd();
    }
}
