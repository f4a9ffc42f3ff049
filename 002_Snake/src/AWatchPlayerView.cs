/*
 * Fills one recommended-player card for the spectator list from a CommendItem and reacts to its
 * two buttons. Awake wires the buttons and sets the fixed labels. SetContent must run before
 * either button is pressed, because both handlers send the playerID it stores.
 */
using uTools;
using UnityEngine;
using UnityEngine.UI;
using Snake.WatchSystem;

public class AWatchPlayerView : MonoBehaviour
{
    [SerializeField]
    private Text watchCount_text;
    [SerializeField]
    private Text btnWatch_text;
    [SerializeField]
    private Text hotState_text;

    [SerializeField]
    private GameObject sex_girl;

    [SerializeField]
    private GameObject sex_boy;

    [SerializeField]
    private Text m_name;

    [SerializeField]
    private Image m_hotState;

    [SerializeField]
    private DynamicIcon m_icon;

    [SerializeField]
    private RankInfoContent mRankInfoContent;

    [SerializeField]
    private Text watchCount;

    [SerializeField]
    private GameObject btnWatch;

    [SerializeField]
    private GameObject btnCheckPlayerInfo;

    /// <summary>
    /// Id of the player last passed to SetContent. It stays zero until then.
    /// </summary>
    private ulong playerID;

    private void Awake()
    {
        MyUIEventListener.AddEventLister(btnWatch, my_UiEventType.click, OnBtnWatchClicked);
        MyUIEventListener.AddEventLister(btnCheckPlayerInfo, my_UiEventType.click, OnBtnCheckPInfoClicked);

        watchCount_text.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_NUMBER");
        btnWatch_text.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_BUTTON_WATCH");
        hotState_text.text = LanguageTextManager.GetString("IDS_SPECTATORS_CHANNEL_HOTTIPS");
    }

    public void SetContent(CommendItem data)
    {
        playerID = data.playerId;
        SetSex(data.sex);
        m_name.text = data.nickName;
        m_hotState.gameObject.SetActive(data.fire > 0);

        // A picType of 0 means the avatar is downloaded from picUrl. Any other value is passed on
        // as an index for a built-in icon.
        if (data.picType == 0)
        {
            DynamicIconMgr.Instance.DownImage(data.picUrl, m_icon.SetIcon);
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)data.picType, m_icon.SetIcon);
        }

        mRankInfoContent.OnRefresh(data.rank, data.rankNumber, data.star, false);

        // Random.Range with int bounds excludes the upper bound, so this adds 1 to 8. For example,
        // a watchNum of 5 shows a number from 51 to 58.
        watchCount.text = (data.watchNum * 10 + UnityEngine.Random.Range(1, 9)).ToString();
    }

    private void SetSex(int sex)
    {
        // A value of 3 hides both icons. A value of 2 shows the girl icon, and every other value
        // shows the boy icon.
        if (sex == 3)
        {
            sex_girl.SetActive(false);
            sex_boy.SetActive(false);
        }
        else
        {
            bool isGirl = (sex == 2);
            sex_girl.SetActive(isGirl);
            sex_boy.SetActive(!isGirl);
        }
    }

    private void OnBtnWatchClicked(GameObject btn)
    {
        JoinWatch_CTS data = new JoinWatch_CTS();
        // The observed player's id is stored in global player data before the join request is
        // raised.
        GlobalData.playerData.mObserverPlayerID = playerID;
        data.playerId = playerID;
        EventManager.Instance.TriggerEvent(EventType.SendJoinWatch, data);
    }

    private void OnBtnCheckPInfoClicked(GameObject btn)
    {
        MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, playerID, ePlayerInfoShowType.watch);
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
