/*
 * Reports the result of a game that ended while the player was disconnected. Open reads the server
 * message from param[0] and shows its rankId in a localized text, and the confirm button closes
 * the window.
 */
using Snake;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;

public class ReconnectionGameResultUI : MyWndBase
{
    public GameObject mSureBtn;

    public Text mTitle_text;
    public Text mDes_text;
    public Text mResult_text;
    public Text mSureBtn_text;

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        base.AddWidgetListener();

        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
    }

    public override void Open(params object[] param)
    {
        base.Open(param);

        // Open needs at least one parameter, and it must be a DisConnectGameOver_STC; otherwise
        // the index or the cast throws.
        Snake.Login.DisConnectGameOver_STC obj = (Snake.Login.DisConnectGameOver_STC)param[0];
        mResult_text.text = string.Format(LanguageTextManager.GetString("IDS_RECONNECTING_GAMEOVER_RESULT"), obj.rankId);
    }

    void OnSureBtn(GameObject go)
    {
        Close();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        mTitle_text.text = LanguageTextManager.GetString("IDS_RECONNECTING_GAMEOVER_TITLE");
        mDes_text.text = LanguageTextManager.GetString("IDS_RECONNECTING_GAMEOVER");
        mSureBtn_text.text = LanguageTextManager.GetString("IDS_RECONNECTING_GAMEOVER_BUTTON_CONFIRM");
    }

}
