/*
 * Shows one sub-activity row: requirement text, a progress bar, a claimed icon, a claim button and
 * up to m_awardIcons.Length reward slots. Setup fills everything from a SubActivity. Clicking
 * claim raises SendGetActivityAward with the activity and sub-activity ids instead of sending
 * anything itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.Activity;

public class SubActivityItemController : MonoBehaviour
{
    [SerializeField]
    private Text m_requirementTitle;
    [SerializeField]
    private Text m_requireMentDesc;
    [SerializeField]
    private Slider m_progressSlider;
    [SerializeField]
    private Text m_progressText;
    [SerializeField]
    private Button m_AwardButton;
    [SerializeField]
    private Text m_awardButtonText;
    [SerializeField]
    private GameObject m_finishIcon;
    [SerializeField]
    private Text m_awardTitle;
    /// <summary>
    /// Parallel arrays: slot i uses icon i and count text i, so both must have at least as many
    /// entries as any award list.
    /// </summary>
    [SerializeField]
    private Transform[] m_awardIcons;
    [SerializeField]
    private Text[] m_awardCountTexts;


    /// <summary>
    /// Both are stored by Setup and used only to build the claim request.
    /// </summary>
    private uint m_activityId;
    private SubActivity m_info;
    
    // Use this for initialization
	void Start () 
    {
        m_AwardButton.onClick.AddListener(OnAwardButtonClick);

        m_requirementTitle.text = LanguageTextManager.GetString("IDS_EVENT_REQUIREMENT");
        m_awardTitle.text = LanguageTextManager.GetString("IDS_EVENT_REWARD");
        m_awardButtonText.text = LanguageTextManager.GetString("IDS_EVENT_BTN_GET_REWARD");

        EventManager.Instance.RegisteEvent(EventType.UpdateSubActivityUI, OnUpdateSubActiviyUI);
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup(SubActivity info, uint activityId)
    {
        m_activityId = activityId;
        m_info = info;

        m_requireMentDesc.text = m_info.desc;

        // 填充进度条
        float fPersent = (float)m_info.paramList[1] / m_info.paramList[0];
        m_progressSlider.value = fPersent;
        m_progressText.text = m_info.paramList[1].ToString() + "/" + m_info.paramList[0].ToString();

        // 设置进度完成图标
        bool bFinished = m_info.paramList[2] != 0;
        m_finishIcon.SetActive(bFinished);

        // 进度达到100%，可以领取奖励
        if (m_info.paramList[1] >= m_info.paramList[0] && !bFinished)
        {
            m_AwardButton.gameObject.SetActive(true);
        } else
        {
            m_AwardButton.gameObject.SetActive(false);
        }

        // 填充奖励组
        // 先填充
        for(int i = 0; i < m_info.awards.Count; ++i)
        {
            m_awardIcons[i].gameObject.SetActive(true);
            m_awardCountTexts[i].gameObject.SetActive(true);

            ActivityAward award = m_info.awards[i];
            CharacterItemEntry itemEntry = null;
            // For an unknown item id the error is logged, the slot keeps its previous sprite and
            // the count is still updated.
            if(ItemManager.Instance.TryGetItemEntry((int)award.goodsId, out itemEntry))
            {
                m_awardIcons[i].GetComponent<Image>().sprite = ResourceManager.Instance.LoadSprite(itemEntry.spritePath);
            } else
            {
                Debug.LogError("Can find item , id = " + award.goodsId);
            }

            m_awardCountTexts[i].text = "x" + award.count.ToString();
        }

        // 再隐藏剩下的
        for (int i = m_info.awards.Count; i < m_awardIcons.Length; ++i)
        {
            m_awardIcons[i].gameObject.SetActive(false);
            m_awardCountTexts[i].gameObject.SetActive(false);
        }
    }

    void OnAwardButtonClick()
    {
        GetActivityReward_CTS activityReward = new GetActivityReward_CTS();
        activityReward.activityId = m_activityId;
        activityReward.subActivityId = m_info.subActivityId;

        EventManager.Instance.TriggerEvent(EventType.SendGetActivityAward, activityReward);
    }

    void OnUpdateSubActiviyUI(object obj)
    {
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateSubActivityUI, OnUpdateSubActiviyUI);
    }
}
