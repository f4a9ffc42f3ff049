/*
 * Drives the death panel shown when the main player dies. Start wires the panel's buttons and
 * fills the fixed labels from the language table. Setup must then be called with the death info
 * and a captured texture to fill the tip, killer line, scores and snapshot. The exit button either
 * exits at once or first asks through a common confirm dialog, depending on grading data, and the
 * revive button only raises a restart event. The two snapshot buttons swap visibility and play the
 * matching open or close animation on the snapshot animator.
 */
using UnityEngine;
using UnityEngine.UI;

//死亡界面
public class ReviveUIController:MonoBehaviour
{

    [SerializeField]
    private Button m_BackToLobbyButton;

    /* 自身面板上相关 */
    [SerializeField]
    private Text m_backText;
    [SerializeField]
    private Text m_killText;
    [SerializeField]
    private Text m_currentScoreText;
    [SerializeField]
    private Text m_maxScoreText;
    [SerializeField]
    private Button m_reviveButton;
    [SerializeField]
    private Text m_reviveButtonText;
    [SerializeField]
    private Button m_settingButton;
    [SerializeField]
    private Text m_settingText;
    [SerializeField]
    private Text m_tipsTest;
    [SerializeField]
    private RawImage m_deadSnapShot;
    [SerializeField]
    private DeadTipController m_selfDeadTip;
    [SerializeField]
    private DeadTipController m_murderDeadTip;
    [SerializeField]
    private ReviveDialogTextDataBase m_reviveDialogDataBase;
    [SerializeField]
    private Button m_closeSnapButton;
    [SerializeField]
    private Button m_openSnapButton;
    /// <summary>
    /// Its GameObject is the snapshot panel: Setup shows or hides it by game mode, and the snapshot
    /// buttons play its open and close states.
    /// </summary>
    [SerializeField]
    Animator m_deadShortAnimator;
    [SerializeField]
    private Text m_deadShotTip;

    private void Start()
    {
        // Each handler receives the clicked GameObject; the snapshot handlers ignore it, which is
        // why Setup can call one with null.
        MyUIEventListener.AddEventLister(m_BackToLobbyButton, my_UiEventType.click, OnBackToLobbyButtonClick, true);
        MyUIEventListener.AddEventLister(m_reviveButton, my_UiEventType.click, this.OnReviveButtonClick, true);
        MyUIEventListener.AddEventLister(m_settingButton, my_UiEventType.click, SettingButtonOnClick, true);
        MyUIEventListener.AddEventLister(m_closeSnapButton, my_UiEventType.click, OnSnapCloseTapped, true);
        MyUIEventListener.AddEventLister(m_openSnapButton, my_UiEventType.click, OnSnpaOpenTapped, true);

        m_backText.text = LanguageTextManager.GetString("IDS_REVIVEUI_EXITGAME");
        m_reviveButtonText.text = LanguageTextManager.GetString("IDS_REVIVEUI_REVIVE");
        m_settingText.text = LanguageTextManager.GetString("IDS_REVIVEUI_SETTINGS");
        m_deadShotTip.text = LanguageTextManager.GetString("IDS_DEATHSNAP_TIPS");
    }

    /// <summary>
    /// Only one of the close and open buttons is visible at a time; closing hides the close button
    /// and shows the open one, so the player can reopen the snapshot.
    /// </summary>
    private void OnSnapCloseTapped(GameObject go)
    {
        m_closeSnapButton.gameObject.SetActive(false);
        m_openSnapButton.gameObject.SetActive(true);
        m_deadShortAnimator.Play("DeadSnapShot_Close");
    }
    private void OnSnpaOpenTapped(GameObject go)
    {
        m_openSnapButton.gameObject.SetActive(false);
        m_closeSnapButton.gameObject.SetActive(true);
        m_deadShortAnimator.Play("DeadSnapShot_Open");
    }

    //初始化画面
    public void Setup(MainPlayerDiedInfo info,Texture2D capTex)
    {
        m_deadSnapShot.texture = capTex;
       //提示文字
        if (info.isMurderInvisible)
        {
            m_tipsTest.text = LanguageTextManager.GetString("IDS_REVIVEUI_TIPS05");
        }
        else
        {
            string text = string.Empty;
            ReviveTipsDataBase datatable = ConfigContainer.Instance.GetScriptableObject<ReviveTipsDataBase>(eConfigType.reviveTips);
            ReviveTip[] tips = datatable.dataTable;
            // Random.Range with ints excludes the upper bound, so with 5 tips i is 0 to 4; an
            // empty tips table gives i = 0, and the index then throws.
            int i = UnityEngine.Random.Range(0, tips.Length);
            text = tips[i].textIDS;
            m_tipsTest.text = LanguageTextManager.GetString(text);
        }
        
        //击杀文字
        if (!string.IsNullOrEmpty(info.pdcstc.murdererTempNickName))
        {
            // Reached only when the murderer's name is non-empty; the localized string is a format
            // pattern that takes the name as its single argument.
            string killedByStrinId = LanguageTextManager.GetString("IDS_REVIVEUI_TIPS");

            m_killText.text = string.Format(killedByStrinId, info.pdcstc.murdererTempNickName);
        }
        else
        {
            // A null or empty murderer name is shown as a suicide.
            m_killText.text = LanguageTextManager.GetString("IDS_REVIVEUI_SUICIDE");
        }
        //当前得分
        m_currentScoreText.text = info.pdcstc.score.ToString();
        //最高得分
        string highScoreStringId = LanguageTextManager.GetString("IDS_REVIVEUI_HIGHSCORE");
        // The high-score string is likewise a format pattern, receiving the max score as text.
        m_maxScoreText.text = string.Format(highScoreStringId, info.pdcstc.maxScore.ToString());

        // In free mode the snapshot panel starts collapsed by calling the close handler
        // directly. Modes other than these two leave the panel's visibility as it was.
        if(GamePlayManager.Instance.CurrentGameMode == GameMode.FreeMode)
        {
            m_deadShortAnimator.gameObject.SetActive(true);
            OnSnapCloseTapped(null);
        }
        else if(GamePlayManager.Instance.CurrentGameMode == GameMode.TeamBattleMode)
        {
            m_deadShortAnimator.gameObject.SetActive(false);
        }
    }

    #region 按钮事件
    private void SettingButtonOnClick(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.InGameSettingUI);
        MySkyNet.OnDlogCustomEvent("operation-set", string.Empty, string.Empty, string.Empty);
    }
    private void OnBackToLobbyButtonClick(GameObject go)
    {
        // When the grading data asks for a quit warning, exiting is deferred to the dialog's
        // callback; otherwise the exit path runs at once with false.
        if (GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading).IsShowQuitGameTips() == true)
        {
            string content = LanguageTextManager.GetString("IDS_WARNING_QUITGAME");
            string title = LanguageTextManager.GetString("IDS_WARNING_QUITGAME_TITLE");
            string btn1Text = LanguageTextManager.GetString("IDS_EXITWARNING_CONTINUE");
            string btn2Text = LanguageTextManager.GetString("IDS_EXITWARNING_GIVEUP");
            ComonTipUI comTipUi = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, content, btn1Text, btn2Text, title
                , ComminButtonType.Green, ComminButtonType.Orange);
            // The dialog calls ContineGame with its result; only a false result leaves the match,
            // and true leaves the player on this panel.
            comTipUi.mEndCallBack = ContineGame;
        }
        else
        {
            this.ContineGame(false);
        }
    }
    private void ContineGame(bool isContine)
    {
        if (isContine == false)
        {
            // Exit order: raise ExitGamePlay, log the return event, then set isNormalGmaeOver on
            // the rank data.
            EventManager.Instance.TriggerEvent(EventType.ExitGamePlay, null);
            MySkyNet.OnDlogCustomEvent("resurgence-return", string.Empty, string.Empty, string.Empty);
            RankData rankData = GameDataMgr.Instance.GetGameData<RankData>(eGameDataType.rank);
            rankData.isNormalGmaeOver = true;
        }
    }

    private void OnReviveButtonClick(GameObject go)
    {
        // Reviving only raises RestartGame and logs the event; this panel does not hide itself
        // here.
        EventManager.Instance.TriggerEvent(EventType.RestartGame, null);
        MySkyNet.OnDlogCustomEvent("immed-resurgence", string.Empty, string.Empty, string.Empty);
    }

    #endregion
}
