/*
 * Drives the spectator overlay during a match. It localizes its labels, wires its buttons, and
 * keeps a dropdown of watchable players whose choice points the camera through EventManager. It
 * also runs a bullet screen: incoming messages wait in a capped queue, and Update places them on
 * free horizontal lines. Init must run first to add listeners and build the quick-subtitle items.
 * OnGameStart and OnGameOver then register and remove the per-match event handlers as a pair, and
 * OnGameOver also clears the player list and every placed text. Like, join, fight and help
 * requests target the selected player, else GlobalData.playerData.mObserverPlayerID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Snake.WatchSystem;
using Snake;

public class ObserverUIController : MonoBehaviour
{
    #region Consts
    /// <summary>
    /// Number of horizontal bullet-screen lines; it sizes m_lastBscForEachLine and so caps how many
    /// texts can start in one frame.
    /// </summary>
    const int BS_LINE_COUNT = 10;
    #endregion

	[SerializeField]
	private Dropdown m_PlayerViewList;

    [SerializeField]
    private Button m_likeButton;
    [SerializeField]
    private Button m_liveButton;
    [SerializeField]
    private Text m_likeText;
    [SerializeField]
    private Text m_liveText;

    //bullet screen stuff!!
    [SerializeField]
    private GameObject m_BSBarRoot;
    [SerializeField]
    private Button m_BSSwitchButton;
    [SerializeField]
    private Text m_BSSwitchText;
    [SerializeField]
    private Gradient m_BSSwitchGradient;
    [SerializeField]
    private Image m_switchOnImg;
    [SerializeField]
    private Image m_swichOffImg;
    [SerializeField]
    private Color m_switchOnTextTopColor;
    [SerializeField]
    private Color m_switchOnTextBottomColor;
    [SerializeField]
    private Color m_switchOffTextTopColor;
    [SerializeField]
    private Color m_switchOffTextBottomColor;
    [SerializeField]
    private Button m_BSShortcutButton;
    [SerializeField]
    private Button m_BSSendButton;
    [SerializeField]
    private Text m_BSShotcutText;
    [SerializeField]
    private Text m_BSSendText;
    [SerializeField]
    private InputField m_BSInputField;
    [SerializeField]
    private GameObject m_quickSubtitleRoot;
    [SerializeField]
    private Transform m_quickSubtitleItemRoot;
    [SerializeField]
    private GameObject m_quickSubtitleItemPrefab;
    /// <summary>
    /// Starts on; flipped by the switch button and checked before any message is queued or placed.
    /// </summary>
    private bool m_BulletScreenOn = true;
    /// <summary>
    /// Realtime of the last accepted send, used for the five-second cooldown; it starts at 0, so a
    /// send in the first five seconds after startup is also refused.
    /// </summary>
    private float m_lastSendTime;
    
    [SerializeField]
    private Button m_leaveObButton;
    [SerializeField]
    private Button m_joinFreeModeButton;
    [SerializeField]
    private Button m_fightHimButton;
    [SerializeField]
    private Button m_helpHimButton;
    [SerializeField]
    private Text m_leaveObText;
    [SerializeField]
    private Text m_joinFreeModeText;
    [SerializeField]
    private Text m_fightHimText;
    [SerializeField]
    private Text m_helpHimText;

    /// <summary>
    /// Player chosen in the dropdown; while null, actions fall back to the observed player id.
    /// </summary>
    private Player m_selectedPlayer;

    //bullet screen
    [SerializeField]
    private Transform m_bsTextRoot;
    [SerializeField]
    private GameObject m_bsTextPrefab;
    /// <summary>
    /// Players in dropdown option order, so a dropdown index maps straight to an entry here.
    /// </summary>
    private List<Player> m_playerList = new List<Player>();
    /// <summary>
    /// Newest text placed on each line, or null for a line not yet used; GetLineForBS reads it to
    /// decide whether a line has room.
    /// </summary>
    private BSTextController[] m_lastBscForEachLine = new BSTextController[BS_LINE_COUNT];
    /// <summary>
    /// Every bullet-screen text created, kept so ClearBscList can destroy them.
    /// </summary>
    private List<BSTextController> m_currentBscList = new List<BSTextController>(30);
    /// <summary>
    /// Messages waiting for a free line; OnReceiveBulletScreen keeps it at 50 entries or fewer.
    /// </summary>
    private Queue<string> m_bsTextQueue = new Queue<string>(50);

    //==============公共方法=====================
    public void Init()
    {
        // Labels and the switch state are applied before listeners are added; each call of Init
        // adds another listener to every button and to the dropdown.
        RefreshText();
        FreshBulletScreen(m_BulletScreenOn);
        SetupButtons();
        SetupQuickSubtitle();

		// Starts empty; options appear only once RefreshPlayerViewList runs after a player-list
		// event.
		m_PlayerViewList.ClearOptions();		
		m_PlayerViewList.onValueChanged.AddListener(OnViewListValueChanged);
    }

    public void SetMode(GameMode mode)
    {
        // Free mode offers joining, team mode offers helping or fighting the watched player; any
        // other mode leaves the buttons as they were.
        if(mode == GameMode.FreeMode)
        {
            m_helpHimButton.gameObject.SetActive(false);
            m_fightHimButton.gameObject.SetActive(false);
            m_joinFreeModeButton.gameObject.SetActive(true);
        }
        else if (mode == GameMode.TeamBattleMode)
        {
            m_helpHimButton.gameObject.SetActive(true);
            m_fightHimButton.gameObject.SetActive(true);
            m_joinFreeModeButton.gameObject.SetActive(false);
        }
    }

	//========玩家列表回调===================================
	private void OnViewListValueChanged(int value)
	{
        // Only an index inside the current list is used; an out-of-range index leaves the
        // selection unchanged.
        if(m_playerList != null && m_playerList.Count > value)
        {
            m_selectedPlayer = m_playerList[value]; 
            if(m_selectedPlayer!= null)
            {
                // The camera target is the chosen player's head transform, passed with the event.
                EventManager.Instance.TriggerEvent(EventType.CameraTargetCreate, m_selectedPlayer.GetHeadTrans());
            }
        }
	}
	//========服务器回调===================================
	private void RefreshPlayerPraise(object obj)
	{
		// Error codes 0 and 1 each show a different localized tip; any other code shows nothing.
		Snake.Friend.PlayerPraise_STC priase = (Snake.Friend.PlayerPraise_STC)obj;
		if( priase.errorcode == 0 )
		{
			MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_BUTTON_ONCE"));
		}
		else if( priase.errorcode == 1 )
		{
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FRIEND_INFO_LIKED"));
		}
	}

    //===========外部用函数===================

    public void OnGameStart()
    {
		m_selectedPlayer = null;
        // These handlers must be removed in OnGameOver with the same delegates.
        EventManager.Instance.RegisteEvent(EventType.PlayerListModifyFinish, OnPlayerCreateFinish);
		
		
		EventManager.Instance.RegisteEvent(EventType.RefreshPlayerPraise,RefreshPlayerPraise);
    }

    public void OnGameOver()
    {
        EventManager.Instance.RemoveEventHandel(EventType.PlayerListModifyFinish, OnPlayerCreateFinish);
		
		EventManager.Instance.RemoveEventHandel(EventType.RefreshPlayerPraise,RefreshPlayerPraise);
		
        m_selectedPlayer = null;
		m_PlayerViewList.ClearOptions();

        m_playerList.Clear();
        m_selectedPlayer = null;

        // Placed texts are destroyed here; the pending queue is left as it is.
        ClearBscList();
    }

    private void ClearBscList()
    {
        // Entries destroyed elsewhere compare equal to null under Unity's overloaded ==, so they
        // are skipped.
        for (int i = 0; i < m_currentBscList.Count; i++)
        {
            if (m_currentBscList[i] != null)
            {
                Destroy(m_currentBscList[i].gameObject);
            }
        }
        m_currentBscList.Clear();
    }

    void Start()
    {
        
        
    }

    private void OnPlayerCreateFinish(object obj)
    {
        // The list is built only when the local role is observer; other roles ignore the event.
        if(GamePlayManager.Instance.CurrentGamePlayRoleType!=GamePlayRoleType.OB)
        {
            return;
        }
        // The list must be synced before the dropdown is rebuilt from it.
        SyncPlayerList();
        RefreshPlayerViewList();
    }

    private void OnplayerExit()
    {
		
    }

    private void RefreshPlayerViewList()
    {
		// Options are rebuilt from scratch on each call; an empty list hides the dropdown instead.
		m_PlayerViewList.ClearOptions();
		if(m_playerList == null || m_playerList.Count == 0 )
		{
			m_PlayerViewList.gameObject.SetActive(false);

		}
		else
		{

			// Index of the kept selection in the new list, or -1; e.g. if the selected player was
			// at index 2 and is now at 0 after a player left, the dropdown is set to 0.
			int selectedValue = -1;
			m_PlayerViewList.gameObject.SetActive(true);
	        List<string> tmpList = new List<string>();
	        for (int i = 0; i < m_playerList.Count; i++)
	        {
	            tmpList.Add(m_playerList[i].NickName);
	            if( m_selectedPlayer != null && m_selectedPlayer == m_playerList[i])
	            {
	            	selectedValue = i;
	            }
	        }
			
			m_PlayerViewList.AddOptions(tmpList);

			if( selectedValue >= 0)
			{
				m_PlayerViewList.value = selectedValue;
			}

			m_PlayerViewList.RefreshShownValue();
		}
		

		// A selected player no longer in the list is dropped so the fallback below can choose the
		// observed player.
		if( m_selectedPlayer != null && (m_playerList == null || !m_playerList.Contains(m_selectedPlayer)) )
		{
			m_selectedPlayer = null;
		}

		if( m_selectedPlayer == null ) // 没有默认选项
		{
			// With no selection, the player whose id equals mObserverPlayerID is selected and
			// followed; if none matches, nothing is selected and the camera is not retargeted.
			for (int i = 0; i < m_playerList.Count; i++)
			{
				if( m_playerList[i].PlayerId == GlobalData.playerData.mObserverPlayerID)
				{
					m_selectedPlayer = m_playerList[i];
					m_PlayerViewList.value = i;
					m_PlayerViewList.RefreshShownValue();
					EventManager.Instance.TriggerEvent(EventType.CameraTargetCreate, m_selectedPlayer.GetHeadTrans());
					break;
				}
			}
		}
		else // 切回摄像机跟随
		{
			// A kept selection gets the camera pointed at it again after every list change.
			EventManager.Instance.TriggerEvent(EventType.CameraTargetCreate, m_selectedPlayer.GetHeadTrans());
		}
    }

    private void SyncPlayerList()
    {
        m_playerList.Clear();
        // Free mode lists every player from the player dictionary, in its enumeration order.
        if (GamePlayManager.Instance.CurrentGameMode == GameMode.FreeMode)
        {
            Dictionary<ulong, Player> playerDic = GamePlayManager.Instance.PlayerManager.GetPlayerDic();
            foreach (Player p in playerDic.Values)
            {
                m_playerList.Add(p);
            }
        }
        else if(GamePlayManager.Instance.CurrentGameMode == GameMode.TeamBattleMode)
        {
            // Team mode replaces the field with the list returned for the observed team instead of
            // filling the cleared one; any other mode leaves the list empty.
            m_playerList = GamePlayManager.Instance.PlayerManager.GetPlayerListByTeamId(GlobalData.playerData.mObserverTeamId);
        }
    }

    //=====================Lan========================
    public void RefreshText()
    {
        // Each call reloads every label from LanguageTextManager.
        m_likeText.text = LanguageTextManager.GetString("IDS_SPECTATORS_LIKE");
        m_liveText.text = LanguageTextManager.GetString("IDS_SPECTATORS_BUTTON_LIVE");

        m_BSSwitchText.text = LanguageTextManager.GetString("IDS_SPECTATORS_SUBTITLES");
        m_BSShotcutText.text = LanguageTextManager.GetString("");
        m_BSSendText.text = LanguageTextManager.GetString("IDS_SPECTATORS_BUTTON_SEND");
        m_BSInputField.placeholder.GetComponent<Text>().text = LanguageTextManager.GetString("IDS_SPECTATORS_IMPORTTIPS");

        m_leaveObText.text = LanguageTextManager.GetString("IDS_SPECTATORS_EXIT");
        m_joinFreeModeText.text = LanguageTextManager.GetString("IDS_SPECTATORS_JOINGAME");
        m_fightHimText.text = LanguageTextManager.GetString("IDS_SPECTATORS_BEATIT");
        m_helpHimText.text = LanguageTextManager.GetString("IDS_SPECTATORS_HELPIT");
    }

    //==================start相关的==================
    private void SetupButtons()
    {
        // The live button is shown and wired only where ReplayKitManager reports broadcast
        // support.
        if(ReplayKitManager.isSupportReplayBroadcast())
        {
            m_liveButton.gameObject.SetActive(true);
            m_liveButton.onClick.AddListener(OnLiveButtonClick);
        }
        else
        {
            m_liveButton.gameObject.SetActive(false);
        }

        m_likeButton.onClick.AddListener(OnLikeButtonClick);

        m_BSSwitchButton.onClick.AddListener(OnBSSwitchButtonClick);
        m_BSShortcutButton.onClick.AddListener(OnBSShotcutButtonClick);
        m_BSSendButton.onClick.AddListener(OnBSSendButtonClick);

        m_leaveObButton.onClick.AddListener(OnLeaveButtonClick);
        m_joinFreeModeButton.onClick.AddListener(OnJoinFreeModeButtonClick);
        m_fightHimButton.onClick.AddListener(OnFightHimButtonClick);
        m_helpHimButton.onClick.AddListener(OnHelpHimButtonClick);
    }

    private void SetupQuickSubtitle()
    {
        // One item is instantiated under m_quickSubtitleItemRoot for each row of the
        // quick-subtitle table, given its localized text and a back reference to this controller.
        var subtitleDB = ConfigContainer.Instance.GetScriptableObject<QuickSubtitleDataBase>(eConfigType.quickSubtitle);
        for(int i = 0, ii = subtitleDB.dataTable.Length; i < ii; ++i)
        {
            GameObject obj = Instantiate(m_quickSubtitleItemPrefab) as GameObject;
            obj.transform.SetParent(m_quickSubtitleItemRoot);
            obj.transform.localScale = Vector3.one;
            QuickSubtitleItemController itemController = obj.GetComponent<QuickSubtitleItemController>();
            itemController.SetupText(LanguageTextManager.GetString((subtitleDB.dataTable[i].quickSubtitle)), this);
        }
    }

    //=========按钮回调函数=================
    private void OnLikeButtonClick()
    {
        // Praise goes to the selected player, else to the observed player id.
        ulong id = 0;
        if(m_selectedPlayer!= null)
        {
            id = m_selectedPlayer.PlayerId;
        }
        else
        {
            id = GlobalData.playerData.mObserverPlayerID;
        }
        EventManager.Instance.TriggerEvent(EventType.AskPlayerPraise, id);
    }

    private void OnLiveButtonClick()
    {
        ReplayKitManager.startLive();
    }

    private void OnBSSwitchButtonClick()
    {
        m_BulletScreenOn = !m_BulletScreenOn;
        FreshBulletScreen(m_BulletScreenOn);
    }

    private void OnBSShotcutButtonClick()
    {
        // Flips the quick-subtitle panel; OnQuickSubTitleItemClick closes it after a phrase is
        // sent.
        m_quickSubtitleRoot.SetActive(!m_quickSubtitleRoot.activeSelf);
    }

    private void OnBSSendButtonClick()
    {
        //判断cd
        float timeNow = Time.realtimeSinceStartup;
        // E.g. last send at 12.0 s and now 15.5 s gives 3.5, under 5, so a tip is shown and
        // nothing is sent.
        float deltaTime = timeNow - m_lastSendTime;
        if (deltaTime < 5)
        {
            MyWndManager.Instance.Open<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SPECTATORS_WARNING_TOOSOON"));
            return;
        }
        //发送消息
        string msg = m_BSInputField.text;
        // Whitespace-only input trims to empty, which just clears the field and starts no
        // cooldown.
        msg = msg.Trim();

        if (!string.IsNullOrEmpty(msg))
        {
            // Only the ok state sends; illegality shows a warning and keeps the typed text, and
            // any other state does nothing.
            eCheckStringState state = ConfigContainer.Instance.CheckKeywordAllow(msg);
            switch (state)
            {
                case eCheckStringState.illegality:
                    MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_SPECTATORS_WARNING_DIRTYWORD"));
                    break;
                case eCheckStringState.ok:
                    // Sent through the SendWatchMessage event with an empty sender; the cooldown
                    // starts only after this succeeds.
                    WatchMessage_CTS sentMessage = new WatchMessage_CTS();
                    sentMessage.sender = "";
                    sentMessage.message = msg;
                    EventManager.Instance.TriggerEvent(EventType.SendWatchMessage, sentMessage);
                    m_BSInputField.text = "";
                    m_lastSendTime = timeNow;
				break;
            }
        }
        else
        {
            m_BSInputField.text = "";
        }
    }
    //==========================
    private void OnLeaveButtonClick()
    {
        // Leaving is requested through the SendLeaveWatch event with no payload.
        EventManager.Instance.TriggerEvent(EventType.SendLeaveWatch, null );
    }
    private void OnJoinFreeModeButtonClick()
    {
        // Built like the help request, with helpHim true, the selected or observed player id and
        // the current group id.
        Snake.Friend.JoinGame_CTS joinMsg = new Snake.Friend.JoinGame_CTS();
        joinMsg.helpHim = true;
        if( m_selectedPlayer != null )
        {
           joinMsg.bePlayerId =  m_selectedPlayer.PlayerId;
        }
        else
        {
            joinMsg.bePlayerId = GlobalData.playerData.mObserverPlayerID;
        }
		joinMsg.groupId = NetWorkManager.GroupId;
        
        EventManager.Instance.TriggerEvent(EventType.AskJoinGame, joinMsg);
    }
    private void OnFightHimButtonClick()
    {
		Snake.Friend.JoinGame_CTS joinMsg = new Snake.Friend.JoinGame_CTS();
		// Fight request: helpHim false, otherwise built the same way as the help request.
		joinMsg.helpHim = false;
		if( m_selectedPlayer != null )
		{
			joinMsg.bePlayerId =  m_selectedPlayer.PlayerId;
		}
		else
		{
			joinMsg.bePlayerId = GlobalData.playerData.mObserverPlayerID;
		}
		joinMsg.groupId = NetWorkManager.GroupId;
		
        EventManager.Instance.TriggerEvent(EventType.AskJoinGame, joinMsg);
    }
    private void OnHelpHimButtonClick()
    {
		Snake.Friend.JoinGame_CTS joinMsg = new Snake.Friend.JoinGame_CTS();
		joinMsg.helpHim = true;
		if( m_selectedPlayer != null )
		{
			joinMsg.bePlayerId =  m_selectedPlayer.PlayerId;
		}
		else
		{
			joinMsg.bePlayerId = GlobalData.playerData.mObserverPlayerID;
		}
		joinMsg.groupId = NetWorkManager.GroupId;
        EventManager.Instance.TriggerEvent(EventType.AskJoinGame, joinMsg);
    }

    //==================方法==================
    private void FreshBulletScreen(bool bulletScreenOn)
    {
        // On shows the bar; off hides it, destroys placed texts and drops pending messages, so
        // nothing queued while on is shown after switching back.
        if (bulletScreenOn)
        {
            m_switchOnImg.gameObject.SetActive(true);
            m_swichOffImg.gameObject.SetActive(false);
            m_BSSwitchGradient.SetColor(m_switchOnTextTopColor, m_switchOnTextBottomColor);
            //强制刷新颜色
            m_BSSwitchGradient.gameObject.SetActive(false);
            m_BSSwitchGradient.gameObject.SetActive(true);
            m_BSBarRoot.SetActive(true);
        }
        else
        {
            m_switchOnImg.gameObject.SetActive(false);
            m_swichOffImg.gameObject.SetActive(true);
            m_BSSwitchGradient.SetColor(m_switchOffTextTopColor, m_switchOffTextBottomColor);
            //强制刷新颜色
            m_BSSwitchGradient.gameObject.SetActive(false);
            m_BSSwitchGradient.gameObject.SetActive(true);
            m_BSBarRoot.SetActive(false);
            ClearBscList();
            m_bsTextQueue.Clear();
        }
    }

    public void Reset()
    {
        // Does the same cleanup as the end of a match.
        OnGameOver();
    }

    public void OnReceiveBulletScreen(WatchMessage_STC message)
    {
        // While off, incoming messages are discarded rather than queued.
        if (!m_BulletScreenOn)
        {
            return;
        }
        // At 50 pending, the oldest is dropped so the newest is kept; e.g. a 51st message pushes
        // out the first one.
        if (m_bsTextQueue.Count >= 50)
        {
            m_bsTextQueue.Dequeue();
            m_bsTextQueue.Enqueue(message.message);
        }
        else
        {
            m_bsTextQueue.Enqueue(message.message);
        }
    }

    public void OnQuickSubTitleItemClick()
    {
        m_quickSubtitleRoot.gameObject.SetActive(false);
    }

    private int GetLineForBS()
    {
        // Lines are tried in order 0 to 9 and the first with room wins, so upper lines fill first.
        for (int i = 0; i < m_lastBscForEachLine.Length; i++)
        {
            if(m_lastBscForEachLine[i] == null)
            {
                return i;
            }
            // A line has room once its newest text's right edge, x plus half its width, is below
            // 540; e.g. a 200-wide text at x 400 ends at 500 and frees the line, at x 460 it ends
            // at 560 and does not.
            if (m_lastBscForEachLine[i].transform.localPosition.x + (m_lastBscForEachLine[i].Width / 2) < 540)
            {
                return i;
            }
        }
        // -1 means every line is busy; queued messages then wait for a later frame.
        return -1;
    }

    //===============MonoBehaviour==========
    void Update()
    {
        if(!m_BulletScreenOn)
        {
            return;
        }

        int lineIndex = -1;
        // Places queued messages while a line has room, so several can start in one frame on
        // different lines.
        while (m_bsTextQueue.Count > 0 && (lineIndex = GetLineForBS()) != -1)
        {
            string bsText = m_bsTextQueue.Dequeue();
            //create
            GameObject bsObj = GameObject.Instantiate(m_bsTextPrefab) as GameObject;
            BSTextController bsControl = bsObj.GetComponent<BSTextController>();
            bsControl.Setup(bsText);
            bsControl.transform.SetParent(m_bsTextRoot);
            bsControl.transform.localScale = Vector3.one;
            //move
            float startX = 640 + (bsControl.Width / 2);
            float lineY = (lineIndex + 1) * (-5) + (-30) * (lineIndex + 0.5f); 
            Vector3 toPos = new Vector3(startX, lineY, 0);
            bsControl.StartMove(toPos);

            // Recording the text as the line's newest keeps that line busy until its right edge is
            // below 540.
            m_lastBscForEachLine[lineIndex] = bsControl;
            m_currentBscList.Add(bsControl);

        }
    }
}
