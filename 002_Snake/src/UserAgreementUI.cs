/*
 * Shows the user agreement in one of two modes chosen by the caller, and records acceptance. Open
 * expects a bool in param[0]: true shows only the confirm button, and false shows the accept
 * button. A missing or non-bool argument throws.
 */
using UnityEngine;

public class UserAgreementUI : MyWndBase
{
    public GameObject mCloseBtn;
    public GameObject mAcceptBtn;
    public GameObject mSureBtn;
    public RectTransform mContentRectTrans;
    public UnityEngine.UI.Text mContentLabel;

    public UnityEngine.UI.Text mTitle_text;
    public UnityEngine.UI.Text mAcceptBtn_text;
    public UnityEngine.UI.Text mSureBtn_text;

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mAcceptBtn, my_UiEventType.click, OnAcceptBtn);
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
    }

    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    /// <summary>
    /// The confirm and close buttons both just close the window without recording anything.
    /// </summary>
    void OnSureBtn(GameObject go)
    {
        Close();
    }
    void OnAcceptBtn(GameObject go)
    {
        // Acceptance is saved to local data before the refresh event is raised, and then the
        // window closes.
        GlobalData.playerData.mIsReadExplain_Toggle = true;
        GlobalData.playerData.WriteLocalData();
        EventManager.Instance.TriggerEvent(EventType.RefreshReadExplain);
        Close();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        mTitle_text.text = LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT");
        mAcceptBtn_text.text = LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_ACCEPT");
        mContentLabel.text = LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_TEXT");
        mSureBtn_text.text = LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_CONFIRM");
    }

    public override void Open(params object[] param)
    {
        base.Open(param);

        // The content rect takes the label's preferred height, so its height matches the text it
        // holds.
        Vector2 contentSize = mContentRectTrans.sizeDelta;
        contentSize.y = mContentLabel.preferredHeight ;
        mContentRectTrans.sizeDelta = contentSize;

        bool isOpenOnlyRead = (bool)param[0];
        mAcceptBtn.SetActive(!isOpenOnlyRead);
        mSureBtn.SetActive(isOpenOnlyRead);

    }
    public override void Close()
    {
        base.Close();
    }
}
