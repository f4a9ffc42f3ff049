/*
 * One chest slot in the treasure window, bound to a set id by Init. Its buttons raise open, unlock
 * and inspect events. When the chest-list event fires, it redraws from TreasureChestsClientData:
 * the button layout only when the event names this slot, but the unlock check and the 3D model
 * every time. Countdown ticks update the timer text for the chest in this slot. Open must follow
 * Init and be paired with Close, which destroys the model and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public  class TreasureClientItem : MonoBehaviour
{
   #region field
    public Transform mPrefabRoot;
    public GameObject mClickSelfBtn;
    public GameObject mOpenBtn;
    public GameObject mUnlockBtn;
    public GameObject mNotUnlockBtn;
    public GameObject mCountDown;
    public GameObject mNomalBg;
    public GameObject mProcessBg;
    public Text mCountDownText;
    public Text mNorText;
    public Text mTreasureName;
    public Text mOpenBox_text;
    public Text mUnlockBox_text;
    public Text mNotUnlock_text;
    public GameObject mCountDownEffect;
    #endregion

    /// <summary>
    /// Looked up again on every chest-list event, and null when no chest occupies this set id.
    /// </summary>
    private TreasureClientData mCurrentData;
    private uint mSetId;
    private GameObject mPrefab;
    /// <summary>
    /// Quality the current model was built from. RefreshBox compares it to decide whether the model
    /// must be rebuilt.
    /// </summary>
    private int mPrefabQuality;

    public void Init(uint setId)
    {
        MyUIEventListener.AddEventLister(mOpenBtn, my_UiEventType.click, OnOpenBtn);
        MyUIEventListener.AddEventLister(mUnlockBtn, my_UiEventType.click, OnUnlockBtn);
        MyUIEventListener.AddEventLister(mClickSelfBtn, my_UiEventType.click, OnClickSelfBtn);
        mSetId = setId;
    }

    private void OnOpenBtn(GameObject go)
    {
        EventManager.Instance.TriggerEvent(EventType.cmdOpenTreasure, mSetId);
    }

    private void OnUnlockBtn(GameObject go)
    {
        EventManager.Instance.TriggerEvent(EventType.cmdUnlockTreasure, mSetId);
    }

    private void OnClickSelfBtn(GameObject go)
    {
        // The event carries the chest's quality as an int, not the set id. An empty slot sends
        // nothing.
        if (mCurrentData != null)
        {
            EventManager.Instance.TriggerEvent(EventType.checkTreasure, (int)mCurrentData.data.qualityId);
        }
    }

    public void RefreshLanguage()
    {
        mNorText.text = LanguageTextManager.GetString("IDS_TREASURE_UI_TIP1"); // 需要解锁铁匠铺才能拥有第一个宝箱哦~ 
        mOpenBox_text.text = LanguageTextManager.GetString("IDS_TREASURE_UI_BUTTON_OPEN");//"开启宝箱"
        mUnlockBox_text.text = LanguageTextManager.GetString("IDS_TREASURE_UI_BUTTON_UNLOCK");
        mNotUnlock_text.text = LanguageTextManager.GetString("IDS_TREASURE_BTN_WHEN_OTHER_UNLOCK");//"解锁中,需先解锁其他宝箱,或使用金币加速解锁倒计时";
    }

    private void RefreshProcessTime(object obj)
    {
        TreasureClientData data = (TreasureClientData)obj;
        if (data == mCurrentData)
        {
          mCountDownText.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_UI_COUNTDOWN"), System.TimeSpan.FromSeconds(mCurrentData.processTime));
        }
    }

    /// <summary>
    /// Applies only while this chest waits to be unlocked. If no chest is unlocking, the unlock
    /// button is offered. If another chest is unlocking, the blocked button replaces it. If this
    /// chest is the one unlocking, both buttons are left as they are.
    /// </summary>
    private void RefreshIsTreasureCanUnlock(object obj)
    {
        if (mCurrentData!=null&&mCurrentData.state == TreasureChestsState.waitUnlock)
        {
            TreasureChestsClientData clientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
            if (clientData.UnlockData == null)
            {
                mUnlockBtn.SetActive(true);
                mNotUnlockBtn.SetActive(false);
            }
            else if (clientData.UnlockData != mCurrentData)
            {
                mUnlockBtn.SetActive(false);
                mNotUnlockBtn.SetActive(true);
            }
        }
    }

    private void RefreshTreasureChests(object obj)
    {
        TreasureChestsClientData clientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        mCurrentData = clientData.GetTreasureDataBySetId(mSetId);
        // The payload must be null or a boxed uint, because it is unboxed directly. A payload for
        // another slot skips the full layout refresh.
        if (obj != null && (uint)obj == mSetId)
        {
            Refresh();
        }
        // Runs after Refresh, so the waitUnlock layout, which turns the unlock button on, can
        // still be switched to the blocked button.
        RefreshIsTreasureCanUnlock(null);
        RefreshBox();
    }

    private void RefreshBox()
    {
        // An empty slot keeps whatever model it had, while Refresh hides the model's root instead.
        if (mCurrentData == null)
        {
            return;
        }
        var treasureConfig = ConfigContainer.Instance.GetScriptableObject<TreasureDataBase>(eConfigType.treasure);
        var dic = treasureConfig.Get();
        // The model is remade when the chest's quality changes; Close also destroys it.
        if (mPrefab != null && mPrefabQuality != (int)mCurrentData.data.qualityId)
        {
            Reset();
        }
        if (mPrefab == null)
        {
            mPrefab = GameObject.Instantiate(dic[(int)mCurrentData.data.qualityId].mIconPrefab); 
            mPrefabQuality = (int)mCurrentData.data.qualityId;
        }
        MeshUV_Anim anim = mPrefab.GetComponentInChildren<MeshUV_Anim>(true);
        // Chests that are waiting or counting down show a still pose, played once. Any other
        // state, such as open, loops the idle animation.
        if (mCurrentData.state == TreasureChestsState.unlock || mCurrentData.state == TreasureChestsState.waitUnlock)
        {
            if (anim != null)
            {
               anim.Play("Static", null, 0, false);
            }
        }
        else
        {
            if (anim != null)
            {
                anim.Play("Idle", null, 0, true);
            }
        }
        mPrefab.transform.SetParent(mPrefabRoot, false);
        mTreasureName.text = LanguageTextManager.GetString(dic[(int)mCurrentData.data.qualityId].name);
    }

    private void Refresh()
    {
        // For an empty slot, the model and every button are hidden, and the placeholder text and
        // name are shown.
        if (mCurrentData == null)
        {
            mPrefabRoot.gameObject.SetActive(false);
            mOpenBtn.SetActive(false);
            mUnlockBtn.SetActive(false);
            mCountDown.SetActive(false);
            mCountDownEffect.SetActive(false);
            mProcessBg.SetActive(false);
            mNotUnlockBtn.SetActive(false);
            mNorText.gameObject.SetActive(true);
            mNomalBg.SetActive(true);
            mTreasureName.text = LanguageTextManager.GetString("IDS_TREASURE_UI_PLACE"); //"宝箱位置";
            return;
        }
        mPrefabRoot.gameObject.SetActive(true);
        mNorText.gameObject.SetActive(false);
        // Cleared here; only RefreshIsTreasureCanUnlock turns it back on.
        mNotUnlockBtn.gameObject.SetActive(false); 
        TreasureChestsState state = mCurrentData.state;
        if (state == TreasureChestsState.open)
        {
            mUnlockBtn.SetActive(false);
            mCountDown.SetActive(false);
            mCountDownEffect.SetActive(false);
            mProcessBg.SetActive(false);
            mOpenBtn.SetActive(true);
            mNomalBg.SetActive(true);
        }
        else if (state == TreasureChestsState.unlock)
        {
            mUnlockBtn.SetActive(false);
            mOpenBtn.SetActive(false);
            mNomalBg.SetActive(false);
            mCountDownEffect.SetActive(true);
            mCountDown.SetActive(true);
            mProcessBg.SetActive(true);
            // Writes the countdown at once instead of waiting for the next tick.
            RefreshProcessTime(mCurrentData);
        }
        else if (state == TreasureChestsState.waitUnlock)
        {
            mOpenBtn.SetActive(false);
            mCountDown.SetActive(false);
            mProcessBg.SetActive(false);
            mUnlockBtn.SetActive(true);
            mNomalBg.SetActive(true);
        }
    }

    public void Open()
    {
        // Refreshes before subscribing. Passing the slot's own set id forces the full layout
        // refresh on first show.
        RefreshTreasureChests(mSetId);
        EventManager.Instance.RegisteEvent(EventType.refreshTreasureProcessTime, RefreshProcessTime);
        EventManager.Instance.RegisteEvent(EventType.refreshTreasureChests, RefreshTreasureChests);
    }

    public void Close()
    {
        // mCurrentData is kept, and the next Open builds a new model.
        Reset();
        EventManager.Instance.RemoveEventHandel(EventType.refreshTreasureProcessTime, RefreshProcessTime);
        EventManager.Instance.RemoveEventHandel(EventType.refreshTreasureChests, RefreshTreasureChests);
    }
    private void Reset()
    {
        if (mPrefab != null)
        {
            GameObject.Destroy(mPrefab);
            mPrefab = null;
        }
    }


}
