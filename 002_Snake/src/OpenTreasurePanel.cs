/*
 * Plays the chest-opening sequence for one server reply. Each press of the close button reveals
 * one awarded item. After the last item, the full grid of items is shown, and a final press closes
 * the panel. The state moves from waitOpen through showItem to close, and presses during showItem
 * are ignored while WaitClose runs. Init must run before Open, since Init binds the button and
 * caches the Animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Snake.TreasureChests;
using UnityEngine;
using UnityEngine.UI;

public class OpenTreasurePanel : MonoBehaviour
{
    enum eOpenTreasureState
    {
        waitOpen,
        showItem,
        close,
    }
    #region field
    public GameObject mCloseBtn;
    public Transform mPrefabRoot;
    public GameObject mPrefabItem;
    public GridLayoutGroup mGridLayout;
    public GameObject mOpenEffect;
    public GameObject mDisEffect;
    public Text mClose_text;
    public Text mDes_text;
    #endregion

    private OpenTreasureChestsSuccess_STC mMessage;
    private GameObject mBoxPrefab;
    private Animator mAnimtor;
    public EmailAwardContent mShowItem;
    private eOpenTreasureState mOpenTreasureState;
    /// <summary>
    /// Counts the items still to reveal one by one. It starts at the reply's item count and counts
    /// down to zero.
    /// </summary>
    private int mPlayAnimCount;
    Action<int> mCloseAction;
    public AnimationCurve mCureve;
    /// <summary>
    /// Pool of grid entries reused across openings. Entries beyond the current reply are closed
    /// rather than destroyed.
    /// </summary>
    private List<EmailAwardContent> mItemList = new List<EmailAwardContent>();

    public void Init()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
        mAnimtor = GetComponent<Animator>();
    }

    /// <summary>
    /// Runs after the last reveal. The button is hidden for about 0.82 seconds in total, and the
    /// state becomes close only after the grid has been filled.
    /// </summary>
    private IEnumerator WaitClose()
    {
        mCloseBtn.SetActive(false);
        yield return new WaitForSeconds(0.42f);
        mOpenEffect.SetActive(false);
        mDisEffect.SetActive(true);
        RefreshItem(mMessage.itemIds);
        mShowItem.Close();
        mOpenTreasureState = eOpenTreasureState.close;
        mAnimtor.Play("UI_ani_grid",0,0);
        mPrefabRoot.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        mCloseBtn.SetActive(true);
    }

    private void OnCloseBtn(GameObject go)
    {
        // With three items, presses reveal indexes 2, 1 and 0 in that order. The third press drops
        // the count to 0, switches to showItem and starts WaitClose.
        if (mOpenTreasureState == eOpenTreasureState.waitOpen)
        {
            MeshUV_Anim anim = mBoxPrefab.GetComponentInChildren<MeshUV_Anim>(true);
            if (anim != null)
            {
                mAnimtor.Play("UI_ani_OpenBox",0,0);
                anim.Play("Open", null, 0, false);
                // Turning the effect off before on restarts its enable-time playback, even when it
                // is still active from the previous press.
                mOpenEffect.SetActive(false);
                mOpenEffect.SetActive(true);
            }
            TreasureItem2 item2 = mMessage.itemIds[mPlayAnimCount - 1];
            mShowItem.Open(item2.id, item2.num, false, true);

            var treasureConfig = ConfigContainer.Instance.GetScriptableObject<TreasureDataBase>(eConfigType.treasure);
            var dic = treasureConfig.Get();
            // The sound comes from the same quality entry in the config that supplied the box
            // model.
            SoundManager.Instance.PlaySoundEffect(dic[(int)mMessage.qualityId].sound);

            mPlayAnimCount--;
            mOpenTreasureState = mPlayAnimCount <= 0 ? eOpenTreasureState.showItem : eOpenTreasureState.waitOpen;
            if (mOpenTreasureState == eOpenTreasureState.showItem)
            {
                StartCoroutine(WaitClose());
            }
        }
        else if (mOpenTreasureState == eOpenTreasureState.close)
        {
            // Switches the button label to its close text just before the panel hides.
            SetState(false);
            Close();
        }

    }

    public void RefreshLanguage()
    {
        mDes_text.text = LanguageTextManager.GetString("IDS_UNLOCK_DES");
    }

    private void SetState(bool isOpen)
    {
        mClose_text.text = isOpen ? LanguageTextManager.GetString("IDS_UNLOCK_CONTINUE") : LanguageTextManager.GetString("IDS_UNLOCK_CLOSE");
    }


    private void RefreshBox(int qualityId)
    {
        var treasureConfig = ConfigContainer.Instance.GetScriptableObject<TreasureDataBase>(eConfigType.treasure);
        var dic = treasureConfig.Get();
        mBoxPrefab = GameObject.Instantiate(dic[qualityId].mIconPrefab);
        MeshUV_Anim anim = mBoxPrefab.GetComponentInChildren<MeshUV_Anim>(true);
        if (anim != null)
        {
            anim.Play("Idle", null, 0, true);
        }
        MeshRenderer renderer = mBoxPrefab.GetComponentInChildren<MeshRenderer>(true);
        // Only the first MeshRenderer found in the box model gets sorting order 8.
        renderer.sortingOrder = 8;
        mBoxPrefab.transform.SetParent(mPrefabRoot,false);
    }


    /// <summary>
    /// Items with a zero or negative amount are skipped but still advance the index, so no entry is
    /// opened for them. The second loop closes pooled entries past the end of the list.
    /// </summary>
    private void RefreshItem(List<TreasureItem2> items)
    {
        int index = 0;
        for (; index < items.Count; index++)
        {
            if (items[index].num <= 0)
            {
                continue;
            }
            EmailAwardContent show = null;
            if (index >= mItemList.Count)
            {
                GameObject go = GameObject.Instantiate(mPrefabItem);
                go.transform.SetParent(mGridLayout.transform, false);
                show = go.GetComponent<EmailAwardContent>();
                mItemList.Add(show);
            }
            else
            {
                show = mItemList[index];
            }
            // Each shown entry gets a one-shot 0.4-second scale tween between unit scale and an
            // x-mirrored scale, shaped by mCureve.
            uTools.uTweenScale tween = uTools.uTweenScale.Begin(show.gameObject, Vector3.one, new Vector3(-1, 1, 1), 0.4f);
            tween.style = uTools.uTweener.Style.Once;
            tween.method = uTools.EaseType.none;
            tween.animationCurve = mCureve;
            show.Open(items[index].id, items[index].num, false,true);
        }

        for (; index < mItemList.Count; index++ )
        {
            mItemList[index].Close();
        }

    }
    /// <summary>
    /// Reset removes the previous box model and closes pooled entries before RefreshBox builds the
    /// new box. The counter and state are set here, before any button press is handled.
    /// </summary>
    public void Open(OpenTreasureChestsSuccess_STC message,Action<int> closeAction)
    {
        mShowItem.Close();
        gameObject.SetActive(true);
        mMessage = message;
        mCloseAction = closeAction;
        Reset();
        mPrefabRoot.gameObject.SetActive(true);
        mOpenTreasureState = eOpenTreasureState.waitOpen;
        mPlayAnimCount = mMessage.itemIds.Count;
        SetState(true);
        RefreshBox(mMessage.qualityId);
        mAnimtor.SetBool("IsOpen", false);
        mOpenEffect.SetActive(false);
        mDisEffect.SetActive(false);
    }

    private void Reset()
    {
        if (mBoxPrefab != null)
        {
            GameObject.Destroy(mBoxPrefab);
            mBoxPrefab = null;
        }

        for (int index = 0; index < mItemList.Count; index++)
        {
            mItemList[index].Close();
        }
    }


    public void Close()
    {
        gameObject.SetActive(false);
        if (mCloseAction != null)
        {
            // Reports the reply's set id to the caller. The callback is then cleared, so a second
            // Close only hides the panel.
            mCloseAction((int)mMessage.setId);
            mCloseAction = null;
        }
    }
}
