/*
 * Fills the end-of-match results panel from a GameOver_STC message. Setup calls Init first, which
 * wires the buttons, localized labels and the shareDataCallBack event on its first call only. It
 * then writes one rank row per entry into a pool of row controllers that grows as needed, and
 * copies the local player's row (Normal role) or the observed player's row (OB role) into a
 * separate highlighted item. The panel height is applied one frame later from the grid layout, and
 * the role decides which of the share, restart and back-to-lobby buttons show.
 */
using Snake.GameLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUIController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GameOverRankItemPrefab;

    [SerializeField]
    private Text m_titleText;

    [SerializeField]
    private Text m_rankText;

    [SerializeField]
    private Text m_maxScoreText;

    [SerializeField]
    private Text m_captureText;

    [SerializeField]
    private Text m_killNumText;

    [SerializeField]
    private Transform m_scrollItemRoot;

    [SerializeField]
    private GameOverRankItemController m_selfRankItem;

    [SerializeField]
    private Button m_restartGameButton;

    [SerializeField]
    private Button m_shareButton;

    [SerializeField]
    private Button m_backToLobbyButton;

    [SerializeField]
    private Button m_closeButton;

    [SerializeField]
    private Text m_restartGameButtonText;

    [SerializeField]
    private Text m_shareButtonText;

    [SerializeField]
    private Text m_backToLobbyButtonText;

    /// <summary>
    /// Resized to the grid layout's preferred height one frame after Setup, so its height follows
    /// the number of active rows.
    /// </summary>
    [SerializeField]
    private RectTransform bodyLayoutRootRT;

    [SerializeField]
    private GridLayoutGroup layout;

    /// <summary>
    /// Visible only while GlobalData.IsCanFristShare reports true for the rank share type; its
    /// scale tween restarts on each refresh.
    /// </summary>
    public GameObject mFristShareObj;

    /// <summary>
    /// Row pool indexed like gostc.infos; it only grows, and rows past the current entry count are
    /// hidden rather than destroyed.
    /// </summary>
    private List<GameOverRankItemController> itemList = new List<GameOverRankItemController>();

    /// <summary>
    /// One-based rank of the local user, set in Normal role when its entry is found; it is sent
    /// with the share request and to ShareUI. If no entry matches, the value from an earlier Setup
    /// remains.
    /// </summary>
    private int mRanking;

    public LoadingImgContent mLoadingImg;
    

    /// <summary>
    /// Guards Init so listeners, label texts and the event registration happen on the first call
    /// only, even though Setup calls Init every time.
    /// </summary>
    private bool m_inited = false;
    public void Init()
    {
        if (!m_inited)
        {
            m_inited = true;
            MyUIEventListener.AddEventLister(m_restartGameButton, my_UiEventType.click, OnRestartGameButtonClick);
            MyUIEventListener.AddEventLister(m_shareButton, my_UiEventType.click, OnShareButtonClick);
            // Back-to-lobby and close share one handler, so both leave the group and return to
            // town.
            MyUIEventListener.AddEventLister(m_backToLobbyButton, my_UiEventType.click, OnCloseButtonClick);
            MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, OnCloseButtonClick);

            m_titleText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_TITLE");
            m_rankText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_RANK");
            m_maxScoreText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_SCORE");
            m_captureText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_BLOCK");
            m_killNumText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_KILL");
            m_shareButtonText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_SHARE");
            m_restartGameButtonText.text = LanguageTextManager.GetString("IDS_GAMEOVERUI_AGAIN");
            m_backToLobbyButtonText.text = LanguageTextManager.GetString("IDS_SPECTATORS_GOBACK");
            EventManager.Instance.RegisteEvent(EventType.shareDataCallBack, RefreshShareData);
        }
    }

    /// <summary>
    /// The argument is ignored, so the same method serves as the event handler and as a direct call
    /// with null from Setup.
    /// </summary>
    private void RefreshShareData(object obj)
    {
        mFristShareObj.SetActive(GlobalData.IsCanFristShare(eShareType.rank));
        var uTween = mFristShareObj.GetComponent<uTools.uTweenScale>();
        if (uTween != null)
        {
            // Resetting before Play makes the scale animation start again from its first frame on
            // every refresh.
            uTween.ResetToBeginning();
            uTween.Play(true);
        }
    }

    public  void Setup(GameOver_STC gostc)
    {
        // Hides the loading indicator in case a share request left it open.
        mLoadingImg.Close();
        Init();
        // Set when the observer's target is among the entries; otherwise the first entry fills the
        // highlighted item below.
        bool found = false;

        for (int i = 0; i < gostc.infos.Count; i++)
        {
            var info = gostc.infos[i];

            // Grows the pool on demand: with 3 pooled rows and 5 entries, rows for indices 3 and 4
            // are instantiated here and kept for later calls.
            if (i >= itemList.Count)
            {
                var obj = GameObject.Instantiate(m_GameOverRankItemPrefab);
                obj.transform.SetParent(m_scrollItemRoot, false);
                GameOverRankItemController controller = obj.GetComponent<GameOverRankItemController>();
                itemList.Add(controller);
            }

            GameOverRankItemController item = itemList[i];
            item.gameObject.SetActive(true);

            // Rank is the position in gostc.infos plus one, so the order of the entries decides
            // the displayed ranking.
            item.Setup(
                info.userId,
                                i + 1,
                                 info.avatarType,
                                 info.avatarUrl,
                                 info.tempNickName,
                                 (Sex)info.sex,
                                 (int)info.score,
                                 (int)info.gridNum,
                                 (int)info.killNumber,
                                 info.playerId);
            if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
            {
                if (info.userId == NetWorkManager.onlyUserName)
                {
                    mRanking = i+1;
   
                    m_selfRankItem.Setup(
                        info.userId,
                      i+1,
                        info.avatarType,
                        info.avatarUrl,
                        info.tempNickName,
                        (Sex)info.sex,
                        (int)info.score,
                        (int)info.gridNum,
                        (int)info.killNumber,
                        info.playerId);

                    // ScreenShot receives the zero-based index, unlike the one-based rank used for
                    // the rows.
                    ScreenShot.Instance.SetData(i, (int)info.score);
                }
            }
            else
            {
                // Roles other than Normal and OB reach this branch but fill no highlighted item.
                if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB && info.playerId == GlobalData.playerData.mObserverPlayerID)
                {
                    found = true;
                    m_selfRankItem.Setup(
                        info.userId,
                        i + 1,
                        info.avatarType,
                        info.avatarUrl,
                        info.tempNickName,
                        (Sex)info.sex,
                        (int)info.score,
                        (int)info.gridNum,
                        (int)info.killNumber,
                        info.playerId);
                }
            }
        }

        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            // Falls back to the first entry, shown as rank 1; this indexing needs gostc.infos to
            // hold at least one entry.
            if (!found)
            {
                var info = gostc.infos[0];

                m_selfRankItem.Setup(
           info.userId,
           1,
            info.avatarType,
            info.avatarUrl,
            info.tempNickName,
            (Sex)info.sex,
            (int)info.score,
            (int)info.gridNum,
            (int)info.killNumber,
            info.playerId);
            }
        }


        // Hides pooled rows beyond this message: with 5 pooled rows and 3 entries, rows 3 and 4
        // are deactivated.
        for (int i = gostc.infos.Count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        SetContentSizeNextFlame();
        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.OB)
        {
            m_shareButton.gameObject.SetActive(false);
            m_restartGameButton.gameObject.SetActive(false);
            m_backToLobbyButton.gameObject.SetActive(true);
        }
        else if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
        {
            m_shareButton.gameObject.SetActive(true);
            m_restartGameButton.gameObject.SetActive(true);
            m_backToLobbyButton.gameObject.SetActive(false);
        }

        // Must follow the role block, because in Normal role it overrides the share button's
        // visibility according to activity availability.
        RefreshButtonSwitch(null);
        RefreshShareData(null);
        SoundManager.Instance.PlaySoundEffect("Cheer");
        MySkyNet.OnDlogCustomEvent("settle-show", string.Empty, string.Empty, string.Empty);
    }


    /// <summary>
    /// 刷新按钮状态
    /// </summary>
    /// <param name="obj"></param>
    private void RefreshButtonSwitch(object obj)
    {
        // Only Normal role is affected; for OB the share button stays hidden as set in Setup.
        if (GamePlayManager.Instance.CurrentGamePlayRoleType == GamePlayRoleType.Normal)
        {
            MiroToActivityData  miroToActivityData =  GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
            bool isActivityAvaible = miroToActivityData.isActivityAvaible(10007.ToString());
            m_shareButton.gameObject.SetActive(isActivityAvaible);
        }
     

    }

    private void SetContentSizeNextFlame()
    {
        StartCoroutine(SetContentSizeNextFlameCoroutine());
    }

    /// <summary>
    /// Waiting one frame lets the layout group account for rows just activated before
    /// preferredHeight is read; the width is kept unchanged.
    /// </summary>
    private IEnumerator SetContentSizeNextFlameCoroutine()
    {
        yield return null;
        bodyLayoutRootRT.sizeDelta = new Vector2(bodyLayoutRootRT.sizeDelta.x, layout.preferredHeight);
    }


    /// <summary>
    /// Fires ClickStartGame for a new match and closes the in-game UI window.
    /// </summary>
    private void OnRestartGameButtonClick(GameObject go)
    {
        EventManager.Instance.TriggerEvent(EventType.ClickStartGame);
        MyWndManager.Instance.Close(MyWndID.InGameUI);
        MySkyNet.OnDlogCustomEvent("redogame-click", string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Opens the loading indicator while the share URL is fetched for the rank type and mRanking;
    /// the callback closes it and opens ShareUI with the share name and the same rank.
    /// </summary>
    private void OnShareButtonClick(GameObject go)
    {
        mLoadingImg.Open();
        GlobalData.playerData.GetCurrentShareUrl((url) =>
        {
            mLoadingImg.Close();
            ShareUI ShareUI_Info = MyWndManager.Instance.Open<ShareUI>(MyWndID.ShareUI, eShareType.rank, url);
            ShareUI_Info.SetShowParam(GlobalData.playerData.GetShareName(), mRanking); 
        }, eShareType.rank, mRanking);
        MySkyNet.OnDlogCustomEvent("settle-click", string.Empty, string.Empty, string.Empty);
    }

    private void OnCloseButtonClick(GameObject go)
    {
        NetWorkManager.Instance.LeaveGroup();
        GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN);
        MySkyNet.OnDlogCustomEvent("settle-off", string.Empty, string.Empty, string.Empty);
    }

    void Reset()
    {
    }
}
