/*
 * Shows the player's treasure-box level and experience bar, and animates the bar after a chest is
 * opened. Open reads the level table and global player data, registers three event handlers and
 * closes the sub-panels. Close unregisters the same handlers. When a chest opens successfully, the
 * open panel's callback plays a power effect from the chosen item. The coroutine then fills the
 * bar frame by frame until the displayed level and exp reach the stored values, with a mask shown
 * meanwhile.
 */
using UnityEngine;
using System.Collections;
using Snake;
using System.Collections.Generic;
using UnityEngine.UI;

public class TreasureUI : MyWndBase
{
    public GameObject mCloseBtn;
    public GameObject mBoxLevelBtn;

    public Slider mBoxLevelSlider;
    public Text mBoxLevelSlider_text;

    public TreasureClientItem[] mItems;

    public Text mTitle_text;
    public Text mDes_text;
    public Text mBoxLevel_text;

    /// <summary>
    /// Highest level in the level table, set in Refresh. While it is 0, every level counts as
    /// maxed.
    /// </summary>
    private int mBoxMaxLevel = 0;
    private int _currentBoxLevel;
    private int CurrentBoxLevel
    {
        set
        {
            _currentBoxLevel = value;
            mBoxLevel_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_UI_LEVEL"), _currentBoxLevel);
        }
        get { return _currentBoxLevel; }
    }

    private int _currentBoxLevelExp;
    /// <summary>
    /// This setter reads CurrentBoxLevel and mBoxMaxLevel, so both must be set first. At max level
    /// the bar is full. Otherwise it shows exp over the current level's upExp; for example, 30 of
    /// 120 gives 0.25.
    /// </summary>
    private int CurrentBoxLevelExp
    {
        set
        {
            _currentBoxLevelExp = value;
            Dictionary<int, TreasureLevelEntry> config = ConfigContainer.Instance.GetScriptableObject<TreasureLevelDataBase>(eConfigType.treasureLevel).Get();
            if (CurrentBoxLevel >= mBoxMaxLevel)
            {
                CurrentSliderValue = 1;
                mBoxLevelSlider_text.text = LanguageTextManager.GetString("IDS_TREASURE_UI_LEVEL_MAX");
            }
            else
            {
                CurrentSliderValue = (float)_currentBoxLevelExp / config[CurrentBoxLevel].upExp;
                mBoxLevelSlider_text.text = string.Format(LanguageTextManager.GetString("IDS_TREASURE_UI_PROGRESS_BAR"),
                    _currentBoxLevelExp, config[CurrentBoxLevel].upExp);
            }
        }
        get { return _currentBoxLevelExp; }
    }

    private float CurrentSliderValue
    {
        get { return mBoxLevelSlider.value; }
        set { mBoxLevelSlider.value = Mathf.Clamp(value, 0, 1); }
    }
    public GameObject mMask;
    public OpenTreasurePanel mOpenTreasurePanel;
    public CheckBoxPanel mCheckBoxPanel;
    public PopupkBoxLevelPanel mPopupkBoxLevelPanel;
    public CheckBoxLevelPanel mCheckBoxLevelPanel;

    public GameObject mPowerDoneEffect;
    public GameObject mPowerEffect;
    uTools.uTweener[] mPowerAnim = null;

    public uTools.uTweenScale mBoxAnim;

    private float mSliderSpeed = 0.5f;

    public override void Init()
    {
        base.Init();
        for (uint i = 0; i < mItems.Length; i++)
        {
            mItems[i].Init(i);
        }
        mOpenTreasurePanel.Init();
        mCheckBoxPanel.Init();
        mPopupkBoxLevelPanel.Init();
        mCheckBoxLevelPanel.Init();

        // All tweeners on the effect are cached so the coroutine can restart each one.
        mPowerAnim = mPowerEffect.GetComponents<uTools.uTweener>();
        mPowerEffect.SetActive(false);
    }


    void OnCloseBtn(GameObject go)
    {
        Close();
    }

    void OnBoxLevelBtn(GameObject go)
    {
        mCheckBoxLevelPanel.Open();
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        MyUIEventListener.AddEventLister(mBoxLevelBtn, my_UiEventType.click, OnBoxLevelBtn);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        mTitle_text.text = LanguageTextManager.GetString("IDS_TREASURE_UI_TITLE");
        mDes_text.text = LanguageTextManager.GetString("IDS_TREASURE_UI_TIP2");
        for (uint i = 0; i < mItems.Length; i++)
        {
            mItems[i].RefreshLanguage();
        }
        mOpenTreasurePanel.RefreshLanguage();
        mCheckBoxPanel.RefreshLanguage();
        mPopupkBoxLevelPanel.RefreshLanguage();
        mCheckBoxLevelPanel.RefreshLanguage();
    }
    IEnumerator PlaySliderAnim(int setId, System.Action endCallBack)
    {
        Vector3 pos = mItems[setId].transform.position;
        mPowerEffect.transform.position = mItems[setId].transform.position;
        mPowerEffect.SetActive(true);
        for (int i = 0; i < mPowerAnim.Length; i++)
        {
            uTools.uTweenPosition pos1 = mPowerAnim[i] as uTools.uTweenPosition;
            // Position tweens start from the effect's local position after it has been moved onto
            // the item, so the flight begins at that item.
            if (pos1 != null)
            {
                pos1.from = mPowerEffect.transform.localPosition;
            }
            mPowerAnim[i].ResetToBeginning();
            mPowerAnim[i].PlayForward();
        }

        yield return new WaitForSeconds(1);

        mPowerDoneEffect.SetActive(true);
        mPowerEffect.SetActive(false);

        mBoxAnim.ResetToBeginning();
        mBoxAnim.PlayForward();

        Dictionary<int, TreasureLevelEntry> config = ConfigContainer.Instance.GetScriptableObject<TreasureLevelDataBase>(eConfigType.treasureLevel).Get();
        int upExp = config[CurrentBoxLevel].upExp;

        // Unscaled time keeps the fill moving whatever the time scale is. At 0.5 per second, an
        // empty bar fills in 2 seconds. Each full bar raises the displayed level and resets exp,
        // and upExp is then read for the new level.
        while (CurrentBoxLevel != GlobalData.playerData.mTreasureLevel)
        {
            float value = mSliderSpeed * Time.unscaledDeltaTime + CurrentSliderValue;
            value = Mathf.Clamp(value, 0, 1);

            if (value >= 1)
            {
                CurrentBoxLevel++;

                CurrentBoxLevelExp = 0;
                upExp = config[CurrentBoxLevel].upExp;
            }
            else
            {
                CurrentBoxLevelExp = (int)(value * upExp);
                // The slider is set to the unrounded value after the exp setter runs, because the
                // truncated exp would stall small steps. For example, with upExp 100, a value of
                // 0.004 gives exp 0 and would put the slider back at 0.
                CurrentSliderValue = value;
            }

            yield return 0;
        }

        while (CurrentBoxLevelExp < GlobalData.playerData.mTreasureLevelExp)
        {
            float value = mSliderSpeed * Time.unscaledDeltaTime + CurrentSliderValue;
            value = Mathf.Clamp(value, 0, 1);

            CurrentBoxLevelExp = (int)(value * upExp);
            CurrentSliderValue = value;

            yield return 0;
        }
        // The loop can overshoot by one frame's step, so the exact stored exp is applied at the
        // end.
        CurrentBoxLevelExp = (int)GlobalData.playerData.mTreasureLevelExp;

        if (endCallBack != null)
        {
            endCallBack();
        }

        mPowerDoneEffect.SetActive(false);
        mBoxAnim.ResetToBeginning();
        mBoxAnim.enabled = false;
    }
    void RefreshBoxLevel(object obj)
    {
        CurrentBoxLevel = GlobalData.playerData.mTreasureLevel;
        CurrentBoxLevelExp = (int)GlobalData.playerData.mTreasureLevelExp;
    }
    /// <summary>
    /// Shows the loading image while an open request is pending. The success handler closes it.
    /// </summary>
    void CmdOpenTreasureChests(object obj)
    {
        ShowLoadingImg();
    }
    void OpenTreasureChestsSuccess(object obj)
    {
        CloseLoadingImg();
        // The open panel calls back with the index of the item to animate from. Nothing is
        // animated once the displayed level is at max.
        mOpenTreasurePanel.Open((Snake.TreasureChests.OpenTreasureChestsSuccess_STC)obj, (int setId) =>
        {
            if (mBoxMaxLevel > CurrentBoxLevel)
            {
                // The mask stays on until the animation's callback runs.
                mMask.SetActive(true);

                // This is read before the coroutine starts, because the animation raises
                // CurrentBoxLevel until it equals the stored level.
                bool isPopupk = GlobalData.playerData.mTreasureLevel > CurrentBoxLevel;
                StartCoroutine(PlaySliderAnim(setId, () =>
                {
                    mMask.SetActive(false);
                    if (isPopupk)
                    {
                        mPopupkBoxLevelPanel.Open();
                    }
                }));
            }
        });
    }
    void CheckTreasure(object obj)
    {
        // The event payload must be an int, or the unbox throws.
        mCheckBoxPanel.Open((int)obj);
    }

    void Refresh()
    {

        TreasureLevelEntry[] entryArray = ConfigContainer.Instance.GetScriptableObject<TreasureLevelDataBase>(eConfigType.treasureLevel).dataTable;
        // The last row of the table gives the maximum level.
        mBoxMaxLevel = entryArray[entryArray.Length - 1].level;

        for (uint i = 0; i < mItems.Length; i++)
        {
            mItems[i].Open();
        }
        // Level is set before exp because the exp setter reads it.
        CurrentBoxLevel = GlobalData.playerData.mTreasureLevel;
        CurrentBoxLevelExp = (int)GlobalData.playerData.mTreasureLevelExp;
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        EventManager.Instance.RegisteEvent(EventType.checkTreasure, CheckTreasure);
        EventManager.Instance.RegisteEvent(EventType.openTreasureChestsSuccess, OpenTreasureChestsSuccess);
        EventManager.Instance.RegisteEvent(EventType.cmdOpenTreasure, CmdOpenTreasureChests);

        Refresh();
        mOpenTreasurePanel.Close();
        mCheckBoxPanel.Close();
        mPopupkBoxLevelPanel.Close();
        mCheckBoxLevelPanel.Close();
        mMask.SetActive(false);
        CloseLoadingImg();


        mPowerDoneEffect.SetActive(false);
        mPowerEffect.SetActive(false);
    }

    public override void Close()
    {
        base.Close();
        for (uint i = 0; i < mItems.Length; i++)
        {
            mItems[i].Close();
        }

        // The same method groups used in Open are passed, so those handlers are the ones removed.
        EventManager.Instance.RemoveEventHandel(EventType.checkTreasure, CheckTreasure);
        EventManager.Instance.RemoveEventHandel(EventType.openTreasureChestsSuccess, OpenTreasureChestsSuccess);
        EventManager.Instance.RemoveEventHandel(EventType.cmdOpenTreasure, CmdOpenTreasureChests);

    }
}
