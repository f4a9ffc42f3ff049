/*
 * A popup for entering a redeem code. RefreshView fills the localized labels, Open plays the
 * icon's "Static" animation when an icon is assigned, and the buttons close the window, open a
 * download URL, or submit the code. The window registers no events of its own, so it does not
 * react to any reply to the submitted code.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

public class JGGiftExchangeUI : MyWndBase 
{
    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_des;
    [SerializeField]
    private Text m_inputTxt;
    [SerializeField]
    private Text m_inputPlaceholderTxt;
    [SerializeField]
    private Text m_downloadButtonTxt;
    [SerializeField]
    private Text m_exchangeButtonTxt;

    [SerializeField]
    private InputField m_inputField;
    [SerializeField]
    private Button m_closeButton;
    [SerializeField]
    private Button m_downloadButton;
    [SerializeField]
    private Button m_exchangeButton;
    [SerializeField]
    private MeshUV_Anim m_icon;

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_closeButton, my_UiEventType.click, OnClickCloseButton);
        MyUIEventListener.AddEventLister(m_downloadButton, my_UiEventType.click, OnClickDownloadButton);
        MyUIEventListener.AddEventLister(m_exchangeButton, my_UiEventType.click, OnClickExchangeButton);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        //播放特效
        if (m_icon != null)
        {
            m_icon.Play("Static", null);
        }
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
        m_title.text = LanguageTextManager.GetString("IDS_JIGUANG_TITLE");
        m_des.text = LanguageTextManager.GetString("IDS_JIGUANG_GIFTGUIDE");
        // A colon is appended to the localized label.
        m_inputTxt.text = LanguageTextManager.GetString("IDS_JIGUANG_CODE")+":";
        m_inputPlaceholderTxt.text = LanguageTextManager.GetString("IDS_JIGUANG_ENTERTIP");
        m_downloadButtonTxt.text = LanguageTextManager.GetString("IDS_JIGUANG_DOWNLOAD");
        m_exchangeButtonTxt.text = LanguageTextManager.GetString("IDS_JIGUANG_REDEEM");
    }

    public override void Close()
    {
        base.Close();
    }

    private void OnClickCloseButton(GameObject go)
    {
        Close();
    }

    private void OnClickDownloadButton(GameObject go)
    {
        CommonStrData commonStrData = GameDataMgr.Instance.GetGameData<CommonStrData>(eGameDataType.commonStr);
        string downloadAppURL = commonStrData.GetCommonStr(CommonStrKey.JiguangURL);
        // The URL is read from common string data at click time; nothing happens when it is null
        // or empty.
        if (!string.IsNullOrEmpty(downloadAppURL))
        {
            Application.OpenURL(downloadAppURL);
        }
    }

    private void OnClickExchangeButton(GameObject go)
    {
        MySkyNet.OnDlogCustomEvent("redeemcode-redeem-click", string.Empty, string.Empty, string.Empty);
        GameDaraService gameDataService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
        // Leading and trailing whitespace is trimmed before the code goes to the game data
        // service; an empty field is sent as an empty string.
        gameDataService.OnReceiveRedeemCodeUse(m_inputField.text.Trim());
    }
}
