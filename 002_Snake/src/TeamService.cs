/*
 * Team module. Player actions raised as cmdTeam events become requests to the server. Team
 * messages from the server update the shared TeamData before raising an event, so listeners read
 * the new state. When a message removes a player, it checks whether that player is the local one,
 * identified by GlobalData.playerData.mAwardPlayerID. If so, the whole team is cleared and
 * receiveTeamClose fires; otherwise only that member is deleted and refreshTeamMemberInfo fires.
 * Tips appear through TipsUI with localized text.
 */
using System;
using System.Collections.Generic;
using Snake.Team;

/// <summary>
/// 组队模块.
/// </summary>
public class TeamService : Service
{
    public TeamService(SkyNet.Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        m_client.addProtocol<TeamInfo_STC>(OnReceiveTeamInfo);
        m_client.addProtocol<TeamMemberNameChange_STC>(OnReceiveTeamMemberNameChange);
        m_client.addProtocol<TeamMemberAdd_STC>(OnReceiveTeamMemberAdd);
        m_client.addProtocol<TeamDestroy_STC>(OnReceiveTeamDestroy);
        m_client.addProtocol<TeamExpelMember_STC>(OnReceiveTeamExpelMember);
        m_client.addProtocol<TeamLeave_STC>(OnReceiveTeamLeave);
        m_client.addProtocol<TeamInviteFriend_STC>(OnReceiveTeamInviteFriend);
        m_client.addProtocol<TeamInvitation_STC>(OnReceiveTeamInvitation);
        m_client.addProtocol<TeamInvitationConfirm_STC>(OnReceiveTeamInvitationConfirm);
    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.cmdTeamInfo, CmdTeamInfo);
        EventManager.Instance.RegisteEvent(EventType.cmdTeamDestroy, CmdTeamDestroy);
        EventManager.Instance.RegisteEvent(EventType.cmdTeamExpelMember, CmdTeamExpelMember);
        EventManager.Instance.RegisteEvent(EventType.cmdTeamLeave, CmdTeamLeave);
        EventManager.Instance.RegisteEvent(EventType.cmdTeamInviteFriend, CmdTeamInviteFriend);
        EventManager.Instance.RegisteEvent(EventType.cmdTeamInvitationConfirm, CmdTeamInvitationConfirm);
    }

    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.cmdTeamInfo, CmdTeamInfo);
        EventManager.Instance.RemoveEventHandel(EventType.cmdTeamDestroy, CmdTeamDestroy);
        EventManager.Instance.RemoveEventHandel(EventType.cmdTeamExpelMember, CmdTeamExpelMember);
        EventManager.Instance.RemoveEventHandel(EventType.cmdTeamLeave, CmdTeamLeave);
        EventManager.Instance.RemoveEventHandel(EventType.cmdTeamInviteFriend, CmdTeamInviteFriend);
        EventManager.Instance.RemoveEventHandel(EventType.cmdTeamInvitationConfirm, CmdTeamInvitationConfirm);
    }

    #region Protocal Send
    /// <summary>
    /// Expects a string, which is sent as the temporary nick name; a null argument is sent as null.
    /// </summary>
    void CmdTeamInfo(object obj)
    {
        TeamInfo_CTS _cts = new TeamInfo_CTS();
        _cts.tempNickName=(String)obj;
        m_client.sendServerMessage(_cts);
    }

    void CmdTeamDestroy(object obj)
    {
        TeamDestroy_CTS _cts = new TeamDestroy_CTS();
        m_client.sendServerMessage(_cts);
    }

    /// <summary>
    /// The argument must be a boxed ulong player id. Unboxing any other numeric type, such as an
    /// int, throws InvalidCastException.
    /// </summary>
    void CmdTeamExpelMember(object obj)
    {
        TeamExpelMember_CTS _cts = new TeamExpelMember_CTS();
        _cts.playerId = (ulong)obj;
        m_client.sendServerMessage(_cts);
    }

    void CmdTeamLeave(object obj)
    {
        TeamLeave_CTS _cts = new TeamLeave_CTS();
        m_client.sendServerMessage(_cts);
    }

    /// <summary>
    /// The argument must be a List&lt;ulong&gt;, and that list object itself is placed in the
    /// request.
    /// </summary>
    void CmdTeamInviteFriend(object obj)
    {
        TeamInviteFriend_CTS _cts = new TeamInviteFriend_CTS();
        _cts.playerIdList = (List<ulong>)obj;
        m_client.sendServerMessage(_cts);
    }

    /// <summary>
    /// The caller builds the whole confirmation, and it is sent unchanged.
    /// </summary>
    void CmdTeamInvitationConfirm(object obj)
    {
        TeamInvitationConfirm_CTS _cts = (TeamInvitationConfirm_CTS)obj;
        m_client.sendServerMessage(_cts);
    }
    #endregion

    #region Protocal Callback
    /// <summary>
    /// Replaces the whole team state from the message before listeners are told, so the event
    /// carries no argument.
    /// </summary>
    void OnReceiveTeamInfo(TeamInfo_STC message)
    {
        TeamData _teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        _teamData.InitData(message);
        EventManager.Instance.TriggerEvent(EventType.receiveTeamInfo);
    }

    void OnReceiveTeamMemberNameChange(TeamMemberNameChange_STC message)
    {
        TeamData _teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        _teamData.ChangeTeamMemberName(message.playerId, message.tempNickName);
        EventManager.Instance.TriggerEvent(EventType.refreshTeamMemberInfo);
    }

    void OnReceiveTeamMemberAdd(TeamMemberAdd_STC message)
    {
        TeamData _teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        _teamData.AddTeamMember(message.info);
        EventManager.Instance.TriggerEvent(EventType.refreshTeamMemberInfo);
    }

    /// <summary>
    /// The team is gone, so local data is cleared, listeners get receiveTeamClose and a broadcast
    /// tip is shown.
    /// </summary>
    void OnReceiveTeamDestroy(TeamDestroy_STC message)
    {
        TeamData _teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        _teamData.Clear();
        EventManager.Instance.TriggerEvent(EventType.receiveTeamClose);
        MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_BROADCAST01"));
    }

    /// <summary>
    /// Has three outcomes. If the local player was expelled, the team is cleared and KICK02 is
    /// shown. If the local player is the captain, KICK01 is shown. Otherwise KICK03 is shown with
    /// the expelled member's nick name. In the last two cases the member is then deleted and the
    /// member list refreshed.
    /// </summary>
    void OnReceiveTeamExpelMember(TeamExpelMember_STC message)
    {
        TeamData _teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        if (GlobalData.playerData.mAwardPlayerID == message.playerId)
        {
            _teamData.Clear();
            EventManager.Instance.TriggerEvent(EventType.receiveTeamClose);
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_KICK02"));
        }
        else
        {
            TeamMemberInfo _info = _teamData.GetCaptainInfo();
            if (_info.playerId == GlobalData.playerData.mAwardPlayerID)
            {
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TEAMUI_KICK01"));
            }
            else
            {
                // Looked up before DeleteTeamMember below; no tip is shown when the id is not in
                // TeamData.
                TeamMemberInfo _info2 = _teamData.GetMemberInfo(message.playerId);
                if (_info2 != null)
                {
                    MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(string.Format((LanguageTextManager.GetString("IDS_TEAMUI_KICK03")), _info2.nickName));
                }
            }
            _teamData.DeleteTeamMember(message.playerId);
            EventManager.Instance.TriggerEvent(EventType.refreshTeamMemberInfo);
        }
    }

    /// <summary>
    /// Splits the same way as an expulsion. If the local player left, the team is cleared without a
    /// tip. If another member left, their name is shown if known, and only they are deleted.
    /// </summary>
    void OnReceiveTeamLeave(TeamLeave_STC message)
    {
        TeamData _teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        if (GlobalData.playerData.mAwardPlayerID == message.playerId)
        {
            _teamData.Clear();
            EventManager.Instance.TriggerEvent(EventType.receiveTeamClose);
        }
        else
        {
            TeamMemberInfo _info2 = _teamData.GetMemberInfo(message.playerId);
            if (_info2 != null)
            {
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(string.Format((LanguageTextManager.GetString("IDS_TEAMUI_LEAVE")), _info2.nickName));
            }
            _teamData.DeleteTeamMember(message.playerId);
            EventManager.Instance.TriggerEvent(EventType.refreshTeamMemberInfo);
        }
    }

    void OnReceiveTeamInviteFriend(TeamInviteFriend_STC message)
    {
        
    }

    void OnReceiveTeamInvitation(TeamInvitation_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.receiveTeamInvitation,message);
    }

    /// <summary>
    /// Only type 1 opens the team window and then raises receiveTeamInvitationConfirm; any other
    /// type is ignored.
    /// </summary>
    void OnReceiveTeamInvitationConfirm(TeamInvitationConfirm_STC message)
    {
        TeamInvitationConfirm_STC _stc = message;
        if (_stc.type == 1)
        {
            MyWndManager.Instance.Open(MyWndID.TeamUI);
            EventManager.Instance.TriggerEvent(EventType.receiveTeamInvitationConfirm);
        }
    }
    #endregion
}
