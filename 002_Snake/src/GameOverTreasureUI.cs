/*
 * Shows the chest result after a game once the server reply is stored in the treasure-chest client
 * data. Open hides the content, shows a loading image, subscribes Refresh to the
 * gameOverGetTreasureChests event and then calls it at once, so the panel fills whether the reply
 * arrived before or after opening. Refresh picks the chest view or a no-chest message from the
 * reply code. Close unsubscribes, clears the stored reply, destroys the chest model and runs the
 * one-shot close callback.
 */
using System;
using Snake.TreasureChests;
using UnityEngine;
using UnityEngine.UI;

public class GameOverTreasureUI : MyWndBase
{
    #region instance
    public GameObject mRoot;
    public GameObject mTreasureObj;
    public GameObject mNoTreasureObj;
    public GameObject mCloseBtn;

    public Text mTreasureTitle;
    public Text mTreasureDes;
    public Text mNoTreasureTitle;
    public Text mCloseDes;
    #endregion

    public Transform mPrefabParentTrans;
    private GameObject mPrefab;
    /// <summary>
    /// Invoked once by Close and then cleared, so a caller must set it again before each opening.
    /// </summary>
    public Action mCloseAction = null;

    public override void Init()
    {
        base.Init();
    }

    public override void RegisteEvent()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn);
    }

    private void OnCloseBtn(GameObject go)
    {
        Close();
    }

    public override void RefreshView()
    {
        mTreasureDes.text =LanguageTextManager.GetString("IDS_RESULT_TREASURE_DES");
        mCloseDes.text = LanguageTextManager.GetString("IDS_RESULT_TREASURE_BOX_CONTINUE");
    }

    /// <summary>
    /// Does nothing while no reply is stored, which leaves the loading image up. The event argument
    /// is ignored because the reply is read from the client data.
    /// </summary>
    private void Refresh(object obj = null)
    {
        TreasureChestsClientData clientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        GameOverTreasureChests_STC message = clientData.mGameOverTreasureMessage ;
        if (message != null)
        {
            CloseLoadingImg();
            mRoot.SetActive(true);
            // Code 2 means a chest was awarded, and 0 and 1 select the two no-chest titles below.
            // Any other code shows the no-chest view with its previous title.
            bool isHasTreasure = message.code == 2; ;
            mTreasureObj.SetActive(isHasTreasure);
            mNoTreasureObj.SetActive(!isHasTreasure);

            if (message.code == 2)
            {

                var treasureConfig = ConfigContainer.Instance.GetScriptableObject<TreasureDataBase>(eConfigType.treasure);
                var dic = treasureConfig.Get();
                // The chest's quality indexes the treasure config, which supplies both the model
                // prefab and the name key used in the title.
                TreasureChestsData data = clientData.GetTreasureDataBySetId(message.treasureChestsId).data;
                mPrefab = GameObject.Instantiate(dic[(int)data.qualityId].mIconPrefab);
                MeshUV_Anim anim = mPrefab.GetComponentInChildren<MeshUV_Anim>(true);
                if (anim != null)
                {
                    anim.Play("Idle", null, 0, true);
                }
                // Passing false keeps the prefab's local transform, so it sits in the slot as
                // authored.
                mPrefab.transform.SetParent(mPrefabParentTrans, false);
                mTreasureTitle.text = string.Format(LanguageTextManager.GetString("IDS_RESULT_TREASURE_BOX_SUCCESS"), LanguageTextManager.GetString(dic[(int)data.qualityId].name));

                SoundManager.Instance.PlaySoundEffect("GetChest");
            }
            else if (message.code == 0)
            {
               mNoTreasureTitle.text = LanguageTextManager.GetString("IDS_RESULT_TREASURE_BOX_FAIL");//宝物没有了
            }
            else if (message.code == 1)
            {
                mNoTreasureTitle.text = LanguageTextManager.GetString("IDS_RESULT_TREASURE_BOX_FULL_FAIL");//宝箱不够了
            }
        }
    }

    public override void Open(params object[] param)
    {
        base.Open();
        mRoot.SetActive(false);
        ShowLoadingImg();
        EventManager.Instance.RegisteEvent(EventType.gameOverGetTreasureChests, Refresh);
        Refresh();
    }

    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.gameOverGetTreasureChests, Refresh);
        TreasureChestsClientData clientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        // Clearing the reply stops a later Open from showing this result again instead of waiting
        // for a new one.
        clientData.mGameOverTreasureMessage = null;
        if (mPrefab != null)
        {
            GameObject.Destroy(mPrefab);
            mPrefab = null;
        }

        if (mCloseAction != null)
        {
            mCloseAction();
            mCloseAction = null;
        }

    }
}
