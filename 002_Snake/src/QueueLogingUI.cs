/*
 * Login queue notice that subscribes to its events in Init, so it reacts even before any Open. It
 * shows and hides its own mRoot rather than using the base Open and Close. ShowQueueLogin shows it
 * in the queue or full state, RefreshQueueLogin updates the waiting count, and a LoadingFinish
 * event carrying true hides it. Its private Close shadows the base Close and only deactivates
 * mRoot.
 */
using Snake.Login;
using UnityEngine;
using UnityEngine.UI;

public class QueueLogingUI : MyWndBase
{
    public Text mTitle_text;
    public Text mDes_text;
    public GameObject mRoot;
    private eQueueLogingState mState;

    public override void Init()
    {
        base.Init();
        EventManager.Instance.RegisteEvent(EventType.ShowQueueLogin, ShowQueueLogingUI);
        EventManager.Instance.RegisteEvent(EventType.RefreshQueueLogin, RefreshQueueLogin);
        EventManager.Instance.RegisteEvent(EventType.LoadingFinish, LoadingFinish);
        mRoot.SetActive(false);
    }

    private void LoadingFinish(object obj)
    {
        // LoadingFinish with false leaves the notice shown.
        if((bool)obj)
        {
            Close();
        }
    }

    private void RefreshQueueLogin(object obj)
    {
        // Counts update only in the queue state. In the full state the failure text stays.
        if (mState != eQueueLogingState.queue)
            return;

		// In the queue state, the message must be an UpdateWaitPlayerCount_STC.
		UpdateWaitPlayerCount_STC warResult = (UpdateWaitPlayerCount_STC)obj;
        Debug.LogError("RefreshQueueLogin = "+warResult.waitPlayerCount);
        mDes_text.text = string.Format(LanguageTextManager.GetString("IDS_LINE_SUCCESS"), warResult.waitPlayerCount);
    }

    private void ShowQueueLogingUI(object obj)
    {
		mRoot.SetActive(true);
		mTitle_text.text = LanguageTextManager.GetString("IDS_GAMEBULLETIN");
        // The message must be a boxed int that is converted to the state enum.
        eQueueLogingState state = (eQueueLogingState)(int)obj;
        mState = state;
        if (state == eQueueLogingState.queue)
        {
            // The queue text starts with a count of 0 until the first refresh arrives.
            mDes_text.text = string.Format(LanguageTextManager.GetString("IDS_LINE_SUCCESS"),0);
        }
        else if (state == eQueueLogingState.full)
        {
            mDes_text.text = LanguageTextManager.GetString("IDS_LINE_FAIL");
        }
    }

    private void Close()
    {
        mRoot.SetActive(false);
    }
}
