/*
 * Shows a reconnecting message, raises a ReConnect event from a MyTimer delay of 3, and waits for
 * ReconnectGameResult. When the result arrives, it is stored on player data before the game moves
 * to the town state.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UnityEngine.EventSystems;

public class ReconnectGameUI : MyWndBase
{
    public Text mDes_text;

    public override void RefreshView()
    {
        base.RefreshView();
        mDes_text.text = LanguageTextManager.GetString("IDS_RECONNECTING_RECONNECTING");
    }

    void ReconnectGameResult(object obj)
    {
        Close();


        GlobalData.playerData.mReconnectionGameResultData = obj;

        GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN);
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // Cleared so only this attempt's result ends up on player data.
        GlobalData.playerData.mReconnectionGameResultData = null;

        MyTimer.Instance.AddTimer(3, () =>
        {
            EventManager.Instance.TriggerEvent(EventType.ReConnect, null);
        });

        // Registered here and removed in Close, so the handler is live only while the window is
        // open.
        EventManager.Instance.RegisteEvent(EventType.ReconnectGameResult, ReconnectGameResult);
    }

    public override void Close()
    {
        base.Close();

        EventManager.Instance.RemoveEventHandel(EventType.ReconnectGameResult, ReconnectGameResult);
    }
}
