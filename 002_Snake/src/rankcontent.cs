/*
 * One leaderboard row. It shows the position, a crown for the top three, the name, a sex icon, the
 * avatar, and either two score values or a rank badge. Rows for the local player get a different
 * color scheme. Open activates the row and refreshes it from a RangListInfo, and it stores the
 * row's player id so a click can open that player's profile. A position tween lets the list
 * animate rows in with staggered delays.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;
using uTools;
public class RankContent:MonoBehaviour
{
    [SerializeField]
    private Text m_rankTxt;
    [SerializeField]
    private Text m_nameTxt;
    [SerializeField]
    private Text m_data1Txt;
    [SerializeField]
    private Text m_data2Txt;
    [SerializeField]
    private GameObject[] m_rankCrown;
    [SerializeField]
    private Image m_sex;
    [SerializeField]
    private DynamicIcon m_dynamicIcon;
    [SerializeField]
    private uTweenPosition m_tween;

    [SerializeField]
    private Button m_checkPlayerInfoButton;

    [SerializeField]
    private Image m_bgTop;
    [SerializeField]
    private Image m_rankTop;
    [SerializeField]
    private Image m_bgBottom;

    [SerializeField]
    private GameObject m_rankRoot;
    [SerializeField]
    private GameObject m_gradingRoot;
    [SerializeField]
    private RankInfoContent m_rankInfoContent;

    private RankData m_rankData;

    private ulong mPlayerId;
    private ulong selfPlayerId;

    /// <summary>
    /// The rank argument is not read here; parenting without keeping world position lets the row
    /// take the parent's layout.
    /// </summary>
    public void Init(int rank, Transform parent)
    {
        m_rankData = GameDataMgr.Instance.GetGameData<RankData>(eGameDataType.rank);
        transform.SetParent(parent, false);
    }

    void Start()
    {
        if (m_checkPlayerInfoButton != null)
        {
            MyUIEventListener.AddEventLister(m_checkPlayerInfoButton, my_UiEventType.click, CheckPlayerInfoButtonOnClick, false);      
        }
    }

    public  void CheckPlayerInfoButtonOnClick(GameObject go)
    {
        // Clicking the local player's own row does nothing.
        if (mPlayerId != selfPlayerId)
        {
            MyWndManager.Instance.Open(MyWndID.CheckPlayerInfoUI, new object[] { mPlayerId, ePlayerInfoShowType.rank });      
        }
     
    }

    public void Open(RangListInfo info, ulong selfPlayerId, RankServerTemple temple, bool isSelfData = false)
    {
        gameObject.SetActive(true);

        Refresh(info, selfPlayerId, temple, isSelfData);
    }
    private void Refresh(RangListInfo info, ulong selfPlayerId, RankServerTemple temple, bool isSelfData)
    {

        if (info == null)
        {
            Debug.LogError("info == null");
            return;  
        }
        mPlayerId = info.playerId;
        this.selfPlayerId = selfPlayerId;
        // List rows carry a zero-based rankId, so 1 is added, while the self row already holds its
        // displayed position. Example: a list rankId of 0 becomes rank 1, which lights crown 0 and
        // hides the number text.
        int rank = (int)(isSelfData ? info.rankId : info.rankId + 1);
        for (int i = 0; i < m_rankCrown.Length; i++)
        {
            m_rankCrown[i].SetActive(rank - 1 == i);
        }
        if (rank < 4 && rank > 0)
        {
            m_rankTxt.gameObject.SetActive(false); 
        }
        else
        {
            m_rankTxt.gameObject.SetActive(true);
        }

        // Only the self row can show the not-on-list text, for positions above 100 or below 1;
        // list rows always show the plain number.
        string rankShow = rank > 100 || rank < 1 ? LanguageTextManager.GetString("IDS_RANKUI_NOTONTHELIST") : rank.ToString();
        m_rankTxt.text = isSelfData ? rankShow : rank.ToString();
        m_nameTxt.text = isSelfData ?  LanguageTextManager.GetString("IDS_GAMEOVERUI_ME") : info.nickName;

        // On graded boards value, totalValue and param are passed to RankInfoContent as group,
        // sub-level and stars instead of being shown as plain score texts.
        if (temple.rankScoreType == eRankScoreType.gradiong)
        {
            m_gradingRoot.SetActive(true);
            m_rankRoot.SetActive(false);

            Color color = selfPlayerId == mPlayerId ? ColorConfig.COMMON_BROWN : ColorConfig.COMMON_DEEP_BLUE;
            m_rankInfoContent.OnRefresh(
                (int)info.value,
                (int)info.totalValue,
                (int)info.param,
                showEffect: false,
                hasColor: color);
        }
        else
        {
            m_gradingRoot.SetActive(false);
            m_rankRoot.SetActive(true);

            m_data1Txt.text = info.value.ToString();
            m_data2Txt.text = info.totalValue.ToString();
        }
        
        // sex 1 and 2 each pick an icon; any other value hides it.
        if (info.sex == 1)
        {
            m_sex.gameObject.SetActive(true);
            m_sex.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.MALE_SEX_ICON);
        }
        else if (info.sex == 2)
        {
            m_sex.gameObject.SetActive(true);
            m_sex.sprite = ResourceManager.Instance.LoadSprite(SpritePathConfig.FEMALE_SEX_ICON);
        }
        else
        {
            m_sex.gameObject.SetActive(false);
        }

        // avatarType 0 means a URL avatar to download; any other value is treated as a default
        // icon id.
        if (info.avatarType == 0)
        {
            DynamicIconMgr.Instance.DownImage(info.avatarUrl, m_dynamicIcon.SetIcon);  
        }
        else
        {
            DynamicIconMgr.Instance.GetDefultIcon((int)info.avatarType, m_dynamicIcon.SetIcon);         
        }


        if (selfPlayerId == mPlayerId)
        {
            m_bgBottom.color = ColorConfig.RANK_CONTENT_SELF_BOTTOM;
            m_bgTop.color = ColorConfig.RANK_CONTENT_SELF_TOP;
            m_rankTop.color = ColorConfig.RANK_CONTENT_SELF_TOP;
            m_rankTxt.color = ColorConfig.COMMON_BROWN;
            m_nameTxt.color = ColorConfig.COMMON_BROWN;
            m_data1Txt.color = ColorConfig.COMMON_BROWN;
            m_data2Txt.color = ColorConfig.COMMON_BROWN;
        }
        else
        {
            m_bgBottom.color = ColorConfig.RANK_CONTENT_OTHER_BOTTOM;
            m_bgTop.color = ColorConfig.RANK_CONTENT_OTHER_TOP;
            m_rankTop.color = ColorConfig.RANK_CONTENT_OTHER_TOP;
            m_rankTxt.color = ColorConfig.COMMON_DEEP_BLUE;
            // Other players in the top three get an orange name, while all their other texts stay
            // deep blue.
            m_nameTxt.color = rank < 4 && rank > 0 ? ColorConfig.RANK_CONTENT_NAME_ORANGE : ColorConfig.COMMON_DEEP_BLUE;
            m_data1Txt.color = ColorConfig.COMMON_DEEP_BLUE;
            m_data2Txt.color = ColorConfig.COMMON_DEEP_BLUE;
        }
    }

    public void PlayAnim(float delay = 0)
    {
        // The delay is set before rewinding, so each call restarts the tween from its beginning
        // after that delay; giving rows increasing delays makes them enter one after another.
        m_tween.delay = delay;
        m_tween.ResetToBeginning();
        m_tween.PlayForward();
    }

    public void ResetPosition()
    {
        m_tween.ResetToReverse();
    }
}
