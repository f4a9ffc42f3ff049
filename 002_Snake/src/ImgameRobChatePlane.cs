/*
 * Shows the voice-chat grab panel, whose four sub-panels mirror RoomChatMgr.robChatState: a grab
 * button with its diamond cost, another speaker's name with a mute toggle, the player's own
 * countdown and volume bars, and a blocked state. Init must run first to wire the buttons and size
 * the volume steps. Open registers for refreshRobChatSateUI and draws the current state; Close
 * unregisters, stops the countdown and resets the cached state. While the cached state is
 * self-chat, Update redraws the volume bars every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImgameRobChatePlane : MonoBehaviour
{
    public GameObject mRobChatStateObj;//抢麦福子状态
    public GameObject mOtherChatStateObj;
    public GameObject mSelfChatStateObj;
    public GameObject mForbidRobChatStateObj;

    public GameObject mRobChatBtn;//抢麦按钮
    public Text mRobChatCostCoinLable;//抢麦消耗的钻石

    public Text mOtherChatNameLable;//抢麦中玩家昵称
    public GameObject mOtherMuteBtn;//屏蔽按钮
    public GameObject mCancelOtherMuteBtn;//取消屏蔽按钮
    public Text mMuteLabel;

    public Text mSelfChatCountDownText;
    public GameObject[] mSelfChatVolumeObjs;//自己的麦克语音音量状态

    /// <summary>
    /// Last drawn state; RefreshSate redraws only when the manager's state differs from it unless
    /// forced, and Update reads it to decide whether to poll the microphone.
    /// </summary>
    private RobChatState mCurrentRobChatState;
    /// <summary>
    /// Width of the mic level range covered by each volume bar, computed in Init.
    /// </summary>
    private int mPreMicLevel = 0;

    private MyTimer.TimerData mTimerData;

    /// <summary>
    /// Cost cached when the grab state is drawn; it stays 0 until then.
    /// </summary>
    private int mRobChatCostCoin;
    public void Init()
    {
        MyUIEventListener.AddEventLister(mRobChatBtn, my_UiEventType.click, OnRobChatBtn);
        MyUIEventListener.AddEventLister(mOtherMuteBtn, my_UiEventType.click, OnOtherMuteBtn);
        MyUIEventListener.AddEventLister(mCancelOtherMuteBtn, my_UiEventType.click, OnCancelOtherMuteBtn);

        // Integer division over the bar count: with 5 bars each covers 13107; the array needs at
        // least one element.
        mPreMicLevel = 65535 / mSelfChatVolumeObjs.Length;
    }

    private void OnRobChatBtn(GameObject go)
    {


        // With fewer diamonds than the cached cost nothing happens; otherwise the grab request
        // goes out through the CmdRobChat event.
        if (GlobalData.playerData.GetCurrency(ePriceType.diamond) < mRobChatCostCoin)
        {

        }
        else
        {
            EventManager.Instance.TriggerEvent(EventType.CmdRobChat);
            MySkyNet.OnDlogCustomEvent("voice-click", string.Empty, string.Empty, string.Empty);
        }




    }

    private void OnOtherMuteBtn(GameObject go)
    {
        RoomChatMgr roomChatMgr = RoomChatMgr.Instance;
        roomChatMgr. SetMuteUseNames(true);
        // Redraws so the mute and cancel-mute buttons swap.
        RefreshMuteUI();
        MySkyNet.OnDlogCustomEvent("voice-shield-click", string.Empty, string.Empty, string.Empty);
    }

    private void OnCancelOtherMuteBtn(GameObject go)
    {
        RoomChatMgr roomChatMgr = RoomChatMgr.Instance;
        roomChatMgr.SetMuteUseNames(false);
        RefreshMuteUI();
    }

    private void RefreshMuteUI()
    {
        // Mute buttons are only drawn while someone else holds the mic.
        if (this.mCurrentRobChatState == RobChatState.otherChat)
        {
            RoomChatMgr roomChatMgr = RoomChatMgr.Instance;
            bool muteUseName = false;
            // Counts as muted when the current speaker's name appears in the manager's mute list.
            for (int i = 0; i < roomChatMgr.mMuteUseNames.Count; i++)
            {
                if (roomChatMgr.mMuteUseNames[i]==roomChatMgr._robUseName)
                {
                    muteUseName = true;
                    break;
                }
            }

            mCancelOtherMuteBtn.SetActive(muteUseName);
            mOtherMuteBtn.SetActive(!muteUseName);

            if (muteUseName)
            {
                mMuteLabel.text = LanguageTextManager.GetString("IDS_INGAMEUI_BLOCKCANCEL");
            }
            else
            {
                mMuteLabel.text = LanguageTextManager.GetString("IDS_INGAMEUI_BLOCKVOICE");
            }
        }
    
    }

    private void RefreshSate(object obj)
    {
        // The event payload must be a boxed bool; Open passes false, so only a real state change
        // redraws there.
        bool force = (bool)obj;

        RoomChatMgr roomChatMgr = RoomChatMgr.Instance;
        if (this.mCurrentRobChatState != roomChatMgr.robChatState || force)
        {
            this.mCurrentRobChatState = roomChatMgr.robChatState;
            if (roomChatMgr.robChatState == RobChatState.rob)
            {
                mRobChatStateObj.SetActive(true);
                mOtherChatStateObj.SetActive(false);
                mSelfChatStateObj.SetActive(false);
                mForbidRobChatStateObj.SetActive(false);

                mRobChatCostCoin = roomChatMgr._costCoinNum;
                // Picks the first color when the player's diamonds cover the cost, the second
                // otherwise.
                string costColor = GlobalData.playerData.GetCurrency(ePriceType.diamond) >= roomChatMgr._costCoinNum ? ColorCodeConfig.ROOMCHAT_GUIDE_TXT_COINNEEDRED : ColorCodeConfig.ROOMCHAT_GUIDE_TXT_COINNOTNEEDRED;
                mRobChatCostCoinLable.text = "" + costColor + mRobChatCostCoin + ColorCodeConfig.COLOR_END;
            }
            else if (roomChatMgr.robChatState == RobChatState.otherChat)
            {
                mRobChatStateObj.SetActive(false);
                mOtherChatStateObj.SetActive(true);
                mSelfChatStateObj.SetActive(false);
                mForbidRobChatStateObj.SetActive(false);

                mOtherChatNameLable.text = roomChatMgr._robNickName;

                RefreshMuteUI();
            }
            else if (roomChatMgr.robChatState == RobChatState.selfChat)
            {
                mRobChatStateObj.SetActive(false);
                mOtherChatStateObj.SetActive(false);
                mSelfChatStateObj.SetActive(true);
                mForbidRobChatStateObj.SetActive(false);

                // The countdown starts from _preTalkTime truncated to whole seconds, e.g. 10.7
                // becomes 10, and the tick lambda captures this local so it falls by one per
                // one-second interval; the end callback drops the handle.
                int totleTime = (int)roomChatMgr._preTalkTime;
                mSelfChatCountDownText.text = "" + totleTime;

                // A new interval timer starts on each entry into self-chat, clearing any
                // earlier one first.
                if (this.mTimerData != null)
                {
                    mTimerData.Clear();
                    mTimerData = null;
                }
                mTimerData = MyTimer.Instance.AddIntervalTimer(roomChatMgr._preTalkTime, () => { mTimerData = null; }, 1f, () =>
                {
                    totleTime--;
                    mSelfChatCountDownText.text = "" + totleTime;
                }, false);
            }
            else if (roomChatMgr.robChatState == RobChatState.forbidRobChat)
            {
                mRobChatStateObj.SetActive(false);
                mOtherChatStateObj.SetActive(false);
                mSelfChatStateObj.SetActive(false);
                mForbidRobChatStateObj.SetActive(true);
            }
        }
    }

    private void RefreshMicLevel()
    {
        RoomChatMgr roomChatMgr = RoomChatMgr.Instance;
        // Volume bars are left as they are while isReplayKitStart is set.
        if (roomChatMgr.isReplayKitStart)
        {
            return;
        }

        // A bar lights when its upper threshold is below the level: with width 13107 and level
        // 30000, bars 0 and 1 light (13107, 26214) and bar 2 does not (39321).
        int currentMicLevel = roomChatMgr.GetMicLevel();
        int levelOff = 0;
        for (int i = 0; i < mSelfChatVolumeObjs.Length; i++)
        {
            levelOff = (i + 1) * mPreMicLevel;
            // A zero or negative level turns every bar off.
            if (currentMicLevel > 0)
            {
                if (levelOff < currentMicLevel)
                {
                    mSelfChatVolumeObjs[i].SetActive(true);
                }
                else
                {
                    mSelfChatVolumeObjs[i].SetActive(false);
                }
            }
            else
            {
                mSelfChatVolumeObjs[i].SetActive(false);
            }

        }
    }


    public void Open()
    {
        this.gameObject.SetActive(true);
        EventManager.Instance.RegisteEvent(EventType.refreshRobChatSateUI, RefreshSate);

        RefreshSate(false);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        EventManager.Instance.RemoveEventHandel(EventType.refreshRobChatSateUI, RefreshSate);
        if (this.mTimerData != null)
        {
            mTimerData.Clear();
            mTimerData = null;
        }
        // Resetting to nor makes the next Open treat any manager state other than nor as a change
        // and redraw.
        mCurrentRobChatState = RobChatState.nor;
        mRobChatStateObj.SetActive(false);
        mOtherChatStateObj.SetActive(false);
        mSelfChatStateObj.SetActive(false);
    }
    private void Update()
    {
        if (mCurrentRobChatState == RobChatState.selfChat)
        {
            RefreshMicLevel();
        }
    }

    

}
