/*
 * Help popup showing the tier rule text for a rank. Open needs param[0] to be an int rank id. It
 * looks up that id's entry in GradingData, shows the localized rule text and resizes the layout to
 * fit it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankHelpUI : MyWndBase
{
    [SerializeField]
    private Text m_title;

    [SerializeField]
    private Text m_content;
    
    [SerializeField]
    private Button m_closeButton;

    [SerializeField]
    private RectTransform m_layoutRT;

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, OnClickCloseButton);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // param must hold at least one int; base.Open has already run by this point.
        int id = (int)param[0];
        m_title.text = LanguageTextManager.GetString("IDS_GRADING_TIERDETAILS");
        GradingData gd = GameDataMgr.Instance.GetGameData<GradingData>(eGameDataType.grading);
        RankDetailEntry rde = gd.TryGetEntry(id);
        // Literal backslash-n pairs in the localized text become real line breaks.
        m_content.text = LanguageTextManager.GetString(rde.ruleDes).Replace("\\n", "\n");
        // Only the height changes, set to the text's preferred height plus 30. For example, 120
        // gives 150.
        m_layoutRT.sizeDelta = new Vector2(m_layoutRT.sizeDelta.x, m_content.preferredHeight + 30);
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

    private void OnClickCloseButton(GameObject go)
    {
        Close();
    }
}
