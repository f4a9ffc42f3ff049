/*
 * Read-only profile window showing the player's icon, name, age and sex from
 * GlobalData.playerData. The fields are filled on each Open, and the icon also follows
 * changeHeadUrl events until Close. The close button returns to FrontUI, and the modify button
 * swaps this window for ModifiyPlayerInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoUI : MyWndBase
{
    public DynamicIcon mPlayerIcon;
    public GameObject mCloseBtn;
    public GameObject mModifiedInfoBtn;
    public Image mManSex, mWomanSex;
    public Text mName;
    public Text mAge;

    public Text mTitle_text;
    public Text mModificationBtn_text;

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mModifiedInfoBtn, my_UiEventType.click, OnModifiedInfoBtn);
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
        MyWndManager.Instance.Open(MyWndID.FrontUI);
    }

    private void OnModifiedInfoBtn(GameObject go)
    {
        // This window is closed before the editor opens, so the two are not shown together.
        Close();
        MyWndManager.Instance.Open(MyWndID.ModifiyPlayerInfo);

        //点击 修改信息
        MySkyNet.OnDlogCustomEvent("changeinfo-click");
    }

    private void UpdateUI()
    {
        PlayerData data = GlobalData.playerData;
        mName.text = data.mName;
        // The age is inserted into a localized format string through string.Format.
        mAge.text = string.Format(LanguageTextManager.GetString("IDS_MYINFOUI_AGE"), data.mAge);
        // At most one sex image is shown; if mSex is neither 1 nor 2, both are hidden.
        mManSex.gameObject.SetActive(data.mSex == 1);
        mWomanSex.gameObject.SetActive(data.mSex == 2);
    }

    private void RefreshIcon(object obj)
    {
        mPlayerIcon.SetIcon(GlobalData.playerData.GetIconTexture());
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        EventManager.Instance.RegisteEvent(EventType.changeHeadUrl, RefreshIcon);
        RefreshIcon(null);
        UpdateUI();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        mTitle_text.text = LanguageTextManager.GetString("IDS_MYINFOUI_TITLE");
        mModificationBtn_text.text = LanguageTextManager.GetString("IDS_MYINFOUI_CHANGEINFO");
    }

    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.changeHeadUrl, RefreshIcon);
    }
}
