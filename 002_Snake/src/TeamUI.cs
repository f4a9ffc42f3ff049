/*
 * Team window. Open hides the content, shows a waiting indicator and requests team info by event.
 * When team data arrives, RefreshUI reveals the member seats and the friend invite panel; if no
 * data is held, it closes the window with a load-failure tip instead. Handlers for team info,
 * member changes and team close are registered in Open and removed in Close, so they are active
 * only while the window is open. The leave button asks for confirmation, then dismisses or leaves
 * the team depending on whether the local player is captain. The start button, shown only to the
 * captain, requests a team battle.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Team;
public class TeamUI : MyWndBase
{
    public GameObject mRoot;
    public GameObject mCloseBtn;
    public GameObject mStartGameBtn;
    public TeamFriendPlane mTeamFriendPlane;
    public TeamInfoPlane mTeamInfoPlane;
    public LoadingImgContent mWaitMessageLoading;
    public Text mStartGame_Text;
    public override void Init()
    {
        base.Init();
    }
    public override void AddWidgetListener()
    {
        base.AddWidgetListener();
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn, true);
        MyUIEventListener.AddEventLister(mStartGameBtn, my_UiEventType.click, OnStartGameBtn, true);
    }
    
    private void RefreshTeamMemberInfo(object obj)
    {
        mTeamInfoPlane.Refresh();
    }
    public override void RefreshView()
    {
        base.RefreshView();
        mTeamFriendPlane.RefreshLanguage();
        mStartGame_Text.text = LanguageTextManager.GetString("IDS_TEAMUI_STARTGAME");
    }

    private void RefreshUI(object obj)
    {
        TeamData teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        // RefreshUI serves as both the receiveTeamInfo handler and the waiting indicator's
        // callback, so it first checks that team data is actually held.
        if (teamData.IsHavaData())
        {
            mWaitMessageLoading.Close();
            mRoot.SetActive(true);
            if (tween != null)
            {
                tween.PlayForward();
            }
            RefreshTeamMemberInfo(null);
            mTeamFriendPlane.Open();
            TeamMemberInfo capitionInfo = teamData.GetCaptainInfo();
            // Start is shown only when the captain's id matches the local player's.
            mStartGameBtn.SetActive(capitionInfo.playerId == GlobalData.playerData.mAwardPlayerID);
        }
        else
        {
            Close();
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_COMMONTIP_LOADFAIL"));
        }
    }
    private void TeamClose(object obj)
    {
        Close();
    }
    public override void Open(params object[] param)
    {
        base.Open(param);
        // Handlers are registered before cmdTeamInfo is sent below, so a reply raised during that
        // call still reaches RefreshUI.
        EventManager.Instance.RegisteEvent(EventType.receiveTeamInfo, RefreshUI);
        EventManager.Instance.RegisteEvent(EventType.refreshTeamMemberInfo, RefreshTeamMemberInfo);
        EventManager.Instance.RegisteEvent(EventType.receiveTeamClose, TeamClose);
        mWaitMessageLoading.Open(RefreshUI);
        mRoot.SetActive(false);
        CloseLoadingImg();
        EventManager.Instance.TriggerEvent(EventType.cmdTeamInfo, GlobalData.playerData.mGameName);
        EventManager.Instance.TriggerEvent(EventType.ClearSubscriptionRemindDataMessage, null);
    }
    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.receiveTeamInfo, RefreshUI);
        EventManager.Instance.RemoveEventHandel(EventType.refreshTeamMemberInfo, RefreshTeamMemberInfo);
        EventManager.Instance.RemoveEventHandel(EventType.receiveTeamClose, TeamClose);
        mTeamFriendPlane.Close();
    }
    /// <summary>
    /// 点击离开按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnCloseBtn(GameObject go)
    {
        string okLabel = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
        string cancelLabel = LanguageTextManager.GetString("IDS_LOGINTIPS_CANCEL");
        string content = string.Empty;
        string title = string.Empty;
        TeamData teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        TeamMemberInfo captionInfo = teamData.GetCaptainInfo();
        // Captain status is fixed when the button is clicked and captured by the callback below.
        // On confirmation, a captain sends destroy and anyone else sends leave.
        bool isCaptain = captionInfo.playerId == GlobalData.playerData.mAwardPlayerID;
        if (isCaptain)
        {
            content = LanguageTextManager.GetString("IDS_TEAMUI_LEAVECONFIRM01");
            title = LanguageTextManager.GetString("IDS_TEAMUI_DISMISSCONFIRM01");
        }
        else
        {
            content = LanguageTextManager.GetString("IDS_TEAMUI_LEAVECONFIRM02");
            title = LanguageTextManager.GetString("IDS_TEAMUI_DISMISSCONFIRM02");
        }

        ComonTipUI tipUI = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, new object[] { content, okLabel, cancelLabel, title });
        tipUI.mEndCallBack += (bool isOk) =>
        {
            if (isOk)
            {
                if (isCaptain)
                {
                    EventManager.Instance.TriggerEvent(EventType.cmdTeamDestroy, null);
                }
                else
                {
                    EventManager.Instance.TriggerEvent(EventType.cmdTeamLeave, null);
                }
            }
        };
    }

    private void OnStartGameBtn(GameObject go)
    {
        EventManager.Instance.TriggerEvent(EventType.ClickTeamBattle, null);
        // Shows the loading image after requesting the battle. Open calls CloseLoadingImg, so a
        // reopened window starts without it.
        ShowLoadingImg();
    }
}
