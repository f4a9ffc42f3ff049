/*
 * One row in a list of rank sub-levels. Init numbers rows from 1, and rows run in descending level
 * order, so row 1 holds the highest level. Open sets visibility, highlight and background pieces
 * from the max, current and selected levels. A click reports the row's own level to RankInfoUI, so
 * Open must run before the button is used.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;

public class RankLevelContent : MonoBehaviour {

    [SerializeField]
    private Text m_level;
    [SerializeField]
    private GameObject m_light;
    [SerializeField]
    private GameObject m_blue;
    [SerializeField]
    private GameObject m_levelWhiteBg;
    [SerializeField]
    private GameObject m_levelBlueBg;
    [SerializeField]
    private Button m_button;
    private int m_index;

    private int m_selfLevel;

	// Use this for initialization
	void Start () 
    {
        MyUIEventListener.AddEventLister(m_button, my_UiEventType.click, OnClickButton, true);
	}
	
    public void Init(int index)
    {
        m_index = index;
    }

    public void Open(int maxLevel, int currentLevel, int selectLevel)
    {
        // Example with maxLevel 3, currentLevel 2, selectLevel 1: maxLevelIndex is 2 and
        // selectLevelIndex is 3. Row 1 shows "III" and row 2 shows "II", both blue. Row 3 shows
        // "I" highlighted without blue, and rows above 3 are hidden.
        int maxLevelIndex = maxLevel - currentLevel + 1;
        int selectLevelIndex = maxLevel - selectLevel + 1;
        int level = maxLevel - m_index + 1;
        m_selfLevel = level;

        gameObject.SetActive(m_index <= maxLevel);

        m_light.SetActive(m_index == selectLevelIndex);
        m_blue.SetActive(m_index <= maxLevelIndex);

        m_levelWhiteBg.SetActive(m_index < maxLevel);
        m_levelBlueBg.SetActive(m_index < maxLevelIndex);

        string levelString = string.Empty;
        for (int i = 0; i < level; i++)
        {
            levelString = levelString + "I";
        }
        m_level.text = levelString;
    }

    public void OnClickButton(GameObject go)
    {
        RankInfoUI rankInfoUI = MyWndManager.Instance.Get<RankInfoUI>(MyWndID.RankInfoUI);
        rankInfoUI.OnClickLevelButton(m_selfLevel);
    }

}
