/*
 * Fills one row of a game-over ranking list with a player's rank, avatar, name, sex icon and
 * stats, and keeps that row's follow and unfollow buttons in step with friend data. Setup stores
 * the player id and ends by calling RefreshFlagBtn, which reads FriendData to choose which of the
 * two buttons is visible. The same refresh runs whenever RefreshModificationPlayerFlag is raised;
 * it is registered in Awake and removed in OnDestroy. The button handlers do not change friend
 * state themselves: they raise ModificationPlayerFlag with a ModifyFriendState_CTS of type 5 or 6
 * for this player.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Friend;
using Object = UnityEngine.Object;

public class GameOverRankItemController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_crownObjs;

    [SerializeField]
    private Color[] m_nameTextColorGroup;

    [SerializeField]
    Text m_rankNumText = null;
    [SerializeField]
    Text m_nameText = null;
    [SerializeField]
    GameObject m_maleSexIcon = null;
    [SerializeField]
    GameObject m_femaleSexIcon = null;
    [SerializeField]
    Text m_maxScore = null;
    [SerializeField]
    Text m_captureNumText = null;
    [SerializeField]
    Text m_killNumText = null;
    [SerializeField]
    private Button m_followButton;
    [SerializeField]
    private Button m_cancelFollowButton;
    [SerializeField]
    private DynamicIcon m_dynamicIcon;
    [SerializeField]
    private Button m_itemButton;
    /// <summary>
    /// Stored by Setup but not read anywhere in this class.
    /// </summary>
    private ulong m_userName;
    ulong m_playerId;
    
    string m_avatarurl;

    /// <summary>
    /// Compares against GlobalData.playerData.mAwardPlayerID; when it matches, the row hides both
    /// follow buttons and item clicks do nothing.
    /// </summary>
    private bool IsMainPlayer()
    {
        return GlobalData.playerData.mAwardPlayerID == m_playerId;
    }

    void Awake()
    {
        EventManager.Instance.RegisteEvent(EventType.RefreshModificationPlayerFlag, RefreshFlagBtn);
        MyUIEventListener.AddEventLister(m_followButton, my_UiEventType.click, OnFollowButtonClick);
        MyUIEventListener.AddEventLister(m_cancelFollowButton, my_UiEventType.click, OnCancelFollowButtonClick);
        // The item button is optional, so rows without one still get the follow handlers.
        if (null != m_itemButton)
        {
            MyUIEventListener.AddEventLister(m_itemButton, my_UiEventType.click, OnItemClick);
        }
    }

    public void Setup(ulong userName,int rank,uint avatarType,string avatarUrl,string name, Sex sex,int maxScore,int captureNum,int killNum,ulong playerId)
    {
        m_playerId = playerId;
        m_userName = userName;
        Debug.Log("PlayerID = " + playerId);
        // Crowns replace the rank number for ranks 1..num. With three crowns, rank 2 shows crown
        // 1, clears the number and uses name colour 1; rank 5 hides all crowns and shows "5" in
        // colour 0. The colour array needs at least two entries.
        int num = m_crownObjs.Length;

        //设置名次
        m_rankNumText.text = rank.ToString();

        m_nameText.color = m_nameTextColorGroup[0];
        for (int i = 0; i < num; i++)
        {
            if (rank - 1 == i)
            {
                m_crownObjs[i].SetActive(true);
                m_rankNumText.text = string.Empty;
                m_nameText.color = m_nameTextColorGroup[1];
            }
            else
            {
                m_crownObjs[i].SetActive(false);
            }
        }
        //设置头像  
        
        if (avatarType == 0)
        {
            // Only downloaded avatars record their URL; ClearIcon uses it to release that image.
            m_avatarurl = avatarUrl;
            DynamicIconMgr.Instance.DownImage(avatarUrl, m_dynamicIcon.SetIcon);
        }
        else
        {
            // Any non-zero avatarType selects a built-in icon by that number.
            DynamicIconMgr.Instance.GetDefultIcon((int)avatarType, m_dynamicIcon.SetIcon);
        }

        //设置名称
        m_nameText.text = name;
        //设置性别

        if(sex == Sex.Male)
        {
            m_maleSexIcon.SetActive(true);
            m_femaleSexIcon.SetActive(false);
        }
        else if(sex == Sex.Female)
        {
            m_maleSexIcon.SetActive(false);
            m_femaleSexIcon.SetActive(true);
        }
        else
        {
            // Sex values other than Male and Female show neither icon.
            m_maleSexIcon.SetActive(false);
            m_femaleSexIcon.SetActive(false);
        }

        //设置最大分数
        m_maxScore.text = maxScore.ToString();

        //设置捕获个数
        m_captureNumText.text = captureNum.ToString();

        //设置击杀个数
        m_killNumText.text = killNum.ToString();

        // Passing this row's own id makes the id check in RefreshFlagBtn pass.
        RefreshFlagBtn(m_playerId);
    }

    void OnItemClick(GameObject go)
    {
        if (!IsMainPlayer())
        {
            MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, m_playerId, ePlayerInfoShowType.gameOveRank);
        }
    }

    //关注
    public void OnFollowButtonClick(GameObject go)
    {
        MySkyNet.OnDlogCustomEvent("settle-follow-click", string.Empty, string.Empty, string.Empty);
        ModifyFriendState_CTS modify = new ModifyFriendState_CTS();
        modify.playerId = m_playerId;
        modify.type = 5;
        EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, modify);
    }

    //取消关注
    void OnCancelFollowButtonClick(GameObject go)
    {
        ModifyFriendState_CTS modify = new ModifyFriendState_CTS();
        modify.playerId = m_playerId;
        modify.type = 6;
        EventManager.Instance.TriggerEvent(EventType.ModificationPlayerFlag, modify);
    }

    public void ClearIcon()
    {
        // The avatar URL field is only assigned for downloaded avatars, so this only removes those
        // images.
        if (!string.IsNullOrEmpty(m_avatarurl))
            DynamicIconMgr.Instance.RemoveImage(m_avatarurl);
    }

    void RefreshFlagBtn(object obj = null)
    {
        // A null payload refreshes every row. Otherwise the payload must be a boxed ulong, and
        // only the row for that player refreshes.
        if (obj == null || (ulong)obj == m_playerId)//刷新自己关注按钮
        {
            //判断是否关注该玩家
            if (!IsMainPlayer())
            {
                FriendData friend = GameDataMgr.Instance.GetGameData<FriendData>(eGameDataType.friendData);
                // Being followed shows only the cancel button; not followed shows only the follow
                // button.
                bool isFollow = friend.IsMeetFriendCareFlag(m_playerId);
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

    void OnDestroy()
    {
        // Unregisters so that refresh events no longer reach this destroyed row.
        EventManager.Instance.RemoveEventHandel(EventType.RefreshModificationPlayerFlag, RefreshFlagBtn); ;
    }
}
