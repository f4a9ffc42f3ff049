/*
 * Builds the team-match result screen. TeamGameOverUI.Open takes the server result, hands each
 * team's info to one TeamRankItemController, and works out the viewer's rank for the title and the
 * list's scroll offset. Each team row colors itself by team id and rank, then fills one
 * TeamRankSingleItemController per player and hides the unused ones. Player rows highlight the
 * local user, show stats, and offer follow or unfollow buttons. These buttons raise a friend-state
 * event and update when RefreshModificationPlayerFlag reports back.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameLogic;
using Snake.Friend;

public class TeamRankItemController : MonoBehaviour
{
    [SerializeField]
    private Color[] m_RankBgColorGroup;

    [SerializeField]
    private Color[] m_RankBgShadowColorGroup;

    [SerializeField]
    private Color[] m_itemBgColorGroup;

    [SerializeField]
    private Color[] m_rankTextUpColorGroup;

    [SerializeField]
    private Color[] m_rankTextButtomColorGroup;

    [SerializeField]
    private Image m_RankBg;
    [SerializeField]
    private Image m_RankBgShadow;
    [SerializeField]
    private Image m_itemBG;
    [SerializeField]
    private GameObject[] m_rankTrophys;

    [SerializeField]
    private Text m_rankTextFirst;
    [SerializeField]
    private Text m_rankTextSecond;
    [SerializeField]
    private Text m_rankTextSecondBG;
    [SerializeField]
    private Text m_rankText3rd;

    [SerializeField]
    private TeamRankSingleItemController[] m_singleItems;

    public void Setup(TeamGameOverTeamInfo info)
    {
        TeamID teamId = (TeamID)info.teamId;

        // The team id indexes the three background color arrays directly, so each array needs an
        // entry for every team id that can arrive.
        m_RankBg.color = m_RankBgColorGroup[info.teamId];
        m_RankBgShadow.color = m_RankBgShadowColorGroup[info.teamId];
        m_itemBG.color = m_itemBgColorGroup[info.teamId];
        m_rankTextFirst.text = LanguageTextManager.GetString("IDS_TEAMMATCH_RANKTEXT01");
        m_rankTextSecond.text = info.rank.ToString();
        m_rankTextSecondBG.text = info.rank.ToString();
        // Rank is 1-based and indexes the gradient colors at rank - 1. For example, rank 2 uses
        // entry 1 of both the top and bottom color arrays.
        m_rankTextSecond.transform.GetComponent<Gradient>().SetColor(m_rankTextUpColorGroup[info.rank - 1],m_rankTextButtomColorGroup[info.rank-1]);
        m_rankText3rd.text = LanguageTextManager.GetString("IDS_TEAMMATCH_RANKTEXT02");

        // Only the trophy at rank - 1 is turned on. A rank outside the array leaves all trophies
        // off.
        for (int i = 0; i < m_rankTrophys.Length; ++i)
        {
            if(i == info.rank - 1)
            {
                m_rankTrophys[i].SetActive(true);
            }
            else
            {
                m_rankTrophys[i].SetActive(false);
            }
        }

        // Player rows are filled in order. The rows past the player count are then hidden, so a
        // smaller team shows no rows left over from an earlier setup.
        for (int i = 0; i < info.playerInfos.Count; ++i)
        {
            TeamGameOverPlayerInfo playerInfo = info.playerInfos[i];
            m_singleItems[i].gameObject.SetActive(true);
            m_singleItems[i].Setup(teamId, playerInfo);
        }

        for (int i = info.playerInfos.Count; i < m_singleItems.Length; ++i)
        {
            m_singleItems[i].gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// One player's line in a team row: colors, avatar, name, stats and follow controls, all keyed by
/// m_playerId.
/// </summary>
public class TeamRankSingleItemController : MonoBehaviour
{
    [SerializeField]
    private Color[] m_MainPlayerBGColorGroup;

    [SerializeField]
    private Color[] m_SplitBgColorGroup;

    [SerializeField]
    private Color[] m_SplitMainPlayerBgColorGroup;

    [SerializeField]
    private Color[] m_TextColorGroup;

    [SerializeField]
    private Image m_Bg;
    [SerializeField]
    private DynamicIcon m_dynamicIcon;
    [SerializeField]
    private Text m_nameText;
    [SerializeField]
    private GameObject m_maleSexIcon;
    [SerializeField]
    private GameObject m_femaleSexIcon;

    [SerializeField]
    private Image m_ContributionBG;
    [SerializeField]
    private Text m_ContributionText;

    [SerializeField]
    private Text m_captureNumText;

    [SerializeField]
    private Image m_KillAndDeadBG;
    [SerializeField]
    private Text m_killAndDeadText;

    [SerializeField]
    private Button m_followButton;
    [SerializeField]
    private Button m_cancelFollowButton;
    [SerializeField]
    private Button m_itemButton;

    private ulong m_playerId;

    /// <summary>
    /// A single color from the team's entry is applied to all four text fields of the line.
    /// </summary>
    private void RefreshTextColor(int teamIndex)
    {
        Color color = m_TextColorGroup[teamIndex];

        m_nameText.color = color;
        m_ContributionText.color = color;
        m_captureNumText.color = color;
        m_killAndDeadText.color = color;
    }

    public void Setup(TeamID id, TeamGameOverPlayerInfo playerInfo)
    {
        int teamIndex = (int)id;
        m_playerId = playerInfo.playerId;

        // The local user is found by comparing the user id with NetWorkManager.onlyUserName. That
        // line gets the team's highlight colors; other lines get white and the plain split colors.
        if (playerInfo.userId == NetWorkManager.onlyUserName)
        {
            m_Bg.color = m_MainPlayerBGColorGroup[teamIndex];
            m_ContributionBG.color = m_SplitMainPlayerBgColorGroup[teamIndex];
            m_KillAndDeadBG.color = m_SplitMainPlayerBgColorGroup[teamIndex];
        }
        else
        {
            m_Bg.color = Color.white;
            m_ContributionBG.color = m_SplitBgColorGroup[teamIndex];
            m_KillAndDeadBG.color = m_SplitBgColorGroup[teamIndex];
        }

        if (playerInfo.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(playerInfo.avatarUrl, m_dynamicIcon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)playerInfo.avatarType, m_dynamicIcon.SetIcon);
        }

        // Any sex value other than Female or Male hides both icons.
        Sex sex = (Sex)playerInfo.sex;
        if (sex == Sex.Female)
        {
            m_femaleSexIcon.SetActive(true);
            m_maleSexIcon.SetActive(false);
        }
        else if (sex == Sex.Male)
        {
            m_femaleSexIcon.SetActive(false);
            m_maleSexIcon.SetActive(true);
        }
        else
        {
            m_femaleSexIcon.SetActive(false);
            m_maleSexIcon.SetActive(false);
        }

        m_nameText.text = playerInfo.tempNickName;
        // Contribution is divided by 10 before the percent sign is added, so a value of 450 is
        // shown as 45%.
        m_ContributionText.text = (playerInfo.contribution / 10).ToString() + "%";
        m_captureNumText.text = playerInfo.gridNum.ToString();
        // Kills and deaths are joined with a slash; for example, 5 kills and 2 deaths show as 5/2.
        m_killAndDeadText.text = playerInfo.killNumber.ToString() + "/" + playerInfo.deadNumber.ToString();
        RefreshTextColor(teamIndex);

        // Passing the line's own id makes RefreshFlagBtn match at once and set the follow buttons
        // for this player.
        RefreshFlagBtn(m_playerId);
    }

    /// <summary>
    /// Setup matches the local user by user id, but this method compares player ids against
    /// mAwardPlayerID. It decides whether follow controls and the info window are offered.
    /// </summary>
    bool IsMainPlayer()
    {
        return GlobalData.playerData.mAwardPlayerID == m_playerId;
    }

    #region ----关注、取消关注按钮-----

    //关注按钮
    void OnFollowClick()
    {
        // Follow and unfollow only raise ModificationPlayerFlag with a request naming this player.
        // The buttons change later, when RefreshModificationPlayerFlag calls RefreshFlagBtn.
        ModifyFriendState_CTS data = new ModifyFriendState_CTS();
        data.playerId = m_playerId;
        data.type = (uint)EnumModifyFriendStateType.careofplayer;

        EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, data);
    }

    //取消关注按钮
    void OnCancelFollowClick()
    {
        ModifyFriendState_CTS data = new ModifyFriendState_CTS();
        data.playerId = m_playerId;
        data.type = (uint)EnumModifyFriendStateType.delCareTheplayer;

        EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, data);
    }

    void OnItemClick()
    {
        // Clicking the viewer's own line does nothing. Other lines open the player info window
        // with this player's id and the game-over rank display type.
        if (!IsMainPlayer())
        {
            MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, m_playerId, ePlayerInfoShowType.gameOveRank);
        }
    }

    //刷新关注
    void RefreshFlagBtn(object obj = null)
    {
        // The event payload must be null or a boxed ulong player id. A different id leaves this
        // line untouched, so each line reacts only to changes for its own player.
        if (obj == null || (ulong)obj == m_playerId)
        {
            if (!IsMainPlayer())
            {
                FriendData newFriendData = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);

                // Exactly one of the two buttons is visible, chosen by whether the friend data
                // already has the follow flag for this player.
                bool isFollow = newFriendData.IsMeetFriendCareFlag(m_playerId);

                m_followButton.gameObject.SetActive(!isFollow);
                m_cancelFollowButton.gameObject.SetActive(isFollow);
            }
            else
            {
                m_followButton.gameObject.SetActive(false);
                m_cancelFollowButton.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        m_followButton.onClick.AddListener(OnFollowClick);
        m_cancelFollowButton.onClick.AddListener(OnCancelFollowClick);
        m_itemButton.onClick.AddListener(OnItemClick);

        // Registered in Start and removed in OnDestroy.
        EventManager.Instance.RegisteEvent(EventType.RefreshModificationPlayerFlag, RefreshFlagBtn);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveEventHandel(EventType.RefreshModificationPlayerFlag, RefreshFlagBtn);
    }
}


/// <summary>
/// Team-match result window, opened with the server's TeamGameOver_STC as its first parameter.
/// </summary>
public class TeamGameOverUI : MyWndBase
{
    [SerializeField]
    private Text m_titleDescText;

    [SerializeField]
    private Text m_titleRankText;

    [SerializeField]
    private Text m_titleRankTextBG;

    [SerializeField]
    private Text m_nameText;

    [SerializeField]
    private Text m_contributionText;

    [SerializeField]
    private Text m_captureText;

    [SerializeField]
    private Text m_killAndDeadText;

    [SerializeField]
    private Button m_backToLobbyButton;
    [SerializeField]
    private Button m_shareButton;
    [SerializeField]
    private Button m_closeButton;

    [SerializeField]
    private Text m_backToLobbyText;
    [SerializeField]
    private Text m_shareText;

    [SerializeField]
    private RectTransform m_contentRt;

    [SerializeField]
    TeamRankItemController[] m_teamRankItems;

    /// <summary>
    /// Button handlers and the localized column and button labels are set here, not in Open.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_backToLobbyButton.onClick.AddListener(OnBackToLobbyButtonClick);
        m_closeButton.onClick.AddListener(OnCloseButtonClick);
        m_shareButton.onClick.AddListener(OnShareButtonClick);

        m_titleDescText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_TEAMSCORE01");

        m_nameText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_PLAYERNAME");
        m_contributionText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_CONTRIBUTION");
        m_captureText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_BLOCKGET");
        m_killAndDeadText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_KDA");
        m_backToLobbyText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_GOBACK");
        m_shareText.text = LanguageTextManager.GetString("IDS_TEAMMATCH_SHOWOFF");
    }

    public override void AddWidgetListener()
    {
        
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void Open(params object[] param)
    {
        // param[0] must be a TeamGameOver_STC. Team infos fill m_teamRankItems in the order
        // received, so there must be at least as many items as teams.
        TeamGameOver_STC data = (TeamGameOver_STC)param[0];
        int rank = 0;

        for (int i = 0; i < data.infos.Count; ++i)
        {
            TeamGameOverTeamInfo teamInfo = data.infos[i];
            m_teamRankItems[i].Setup(teamInfo);

            TeamID teamId = (TeamID)teamInfo.teamId;
            // In normal play the viewer's team comes from the main player; for observers it comes
            // from the observed team id. Any other role keeps team_none.
            TeamID mainPlayerTeamId = TeamID.team_none;

            if(GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
            {
                mainPlayerTeamId = GamePlayManager.Instance.PlayerManager.MainPlayerTeamId;
            }
            else if(GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
            {
                mainPlayerTeamId = GlobalData.playerData.mObserverTeamId;
            }

            // If no listed team matches, rank stays 0 and the title is formatted with 0.
            if(teamId == mainPlayerTeamId)
            {
                rank = teamInfo.rank;
            }
        }

        string title = LanguageTextManager.GetString("IDS_TEAMMATCH_TEAMSCORE02");

        m_titleRankText.text = string.Format(title, rank.ToString());
        m_titleRankTextBG.text = string.Format(title, rank.ToString());

        // Both known role types hide the share button. For other roles it keeps whatever state it
        // had.
        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
        {
            
            m_shareButton.gameObject.SetActive(false);
        }
        else if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            m_shareButton.gameObject.SetActive(false);
        }

        // The content moves to a fixed y per rank: 0 for rank 1 or below, 400 for rank 2, 793 for
        // rank 3. Higher ranks keep the current position.
        if (rank <= 1)
        {
            m_contentRt.anchoredPosition = new Vector2(m_contentRt.anchoredPosition.x, 0);
        }
        else if(rank == 2)
        {
            m_contentRt.anchoredPosition = new Vector2(m_contentRt.anchoredPosition.x, 400);
        }
        else if(rank == 3)
        {
            m_contentRt.anchoredPosition = new Vector2(m_contentRt.anchoredPosition.x, 793);
        }

        SoundManager.Instance.PlaySoundEffect("Cheer");
        
        base.Open(param);
    }

    public override void RegisteEvent()
    {
        
    }

    public override void RemoveEvent()
    {

    }

    public override void RefreshView()
    {

        base.RefreshView();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Going back to the lobby and closing the window both switch the game to the town state.
    /// </summary>
    void OnBackToLobbyButtonClick()
    {
        GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN);
    }

    private void OnCloseButtonClick()
    {
        GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN);
    }

    void OnShareButtonClick()
    {

    }
}
