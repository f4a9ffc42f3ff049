/*
 * Shows a popup after a purchase, listing the bought items in pooled EmailAwardContent entries.
 * Open fills the list, shows the share button only for head items while an activity is available,
 * and registers for share-data callbacks, which Close removes. Sharing first fetches a URL
 * asynchronously behind a loading image, then opens ShareUI with the player's share name and the
 * first item's localized name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Snake.GameData;

public class BuySuccessItemShow : MonoBehaviour
{
    [SerializeField]
    private Text m_title;
    [SerializeField]
    private GameObject m_awardRootRt;
    [SerializeField]
    private GameObject m_awardContentPrefab;
    [SerializeField]
    private Button m_sureButton;
    [SerializeField]
    private Button m_shareButton;
    [SerializeField]
    private Text m_sureButtonTxt;
    [SerializeField]
    private Text m_shareButttonTxt;
    public  LoadingImgContent mLoadingImg;

    public  GameObject mFristShareObj;

    /// <summary>
    /// Grows as needed and is never shrunk; surplus entries are closed instead of destroyed.
    /// </summary>
    private List<EmailAwardContent> m_awardContent = new List<EmailAwardContent>();

    private List<SingleItem> mSingleItems;

    public void Start()
    {
        MyUIEventListener.AddEventLister(m_sureButton, my_UiEventType.click, OnClickSureButton);
        MyUIEventListener.AddEventLister(m_shareButton, my_UiEventType.click, OnClickShareButton);
        RefreshView();
    }
    void RefreshShareData(object obj)
    {  
       // The first-share badge follows GlobalData.IsCanFristShare; when it is shown, its scale
       // tween restarts from the beginning.
       mFristShareObj.SetActive(GlobalData.IsCanFristShare(eShareType.dressUp));
       if(mFristShareObj.activeSelf)
       {
           uTools.uTweenScale tween = mFristShareObj.GetComponent<uTools.uTweenScale>();
           if (tween != null)
           {
             tween.ResetToBeginning();
             tween.Play(true);              
           }
       }
    }

    public void RefreshView()
    {
        m_title.text = LanguageTextManager.GetString("IDS_BUYITEMPOPUP_CONGRATS");
        m_sureButtonTxt.text = LanguageTextManager.GetString("IDS_BUYITEMPOPUP_CONFIRM");
        m_shareButttonTxt.text = LanguageTextManager.GetString("IDS_BUYITEMPOPUP_SHARE");
    }

    private void OnClickSureButton(GameObject go)
    {
        Close();
    }

    private void OnClickShareButton(GameObject go)
    {
        // The loading image stays up until the URL callback runs and closes it.
        mLoadingImg.Open();
        GlobalData.playerData.GetCurrentShareUrl(delegate(string url)
            {
                mLoadingImg.Close();

                ShareUI ui = MyWndManager.Instance.Open<ShareUI>(MyWndID.ShareUI, new object[] { eShareType.dressUp,url});
                // Only the first item is named in the share, so Open must have been given a
                // non-empty list.
                string itemName = ItemManager.Instance.GetItemEntry((int)mSingleItems[0].id_, (eSeviceItemType)mSingleItems[0].type_).nameKey;
                itemName = LanguageTextManager.GetString(itemName);
                ui.SetShowParam(new object[] { GlobalData.playerData.GetShareName(),itemName});
        
            }, eShareType.dressUp,new object[]{ mSingleItems[0].id_});
        
    }

    public void Open(List<SingleItem> singleItems , eSeviceItemType type )
    {
        gameObject.SetActive(true);

        SoundManager.Instance.PlaySoundEffect("Getitem");

         mSingleItems=singleItems;

        MiroToActivityData xunfammgData = GameDataMgr.Instance.GetGameData<MiroToActivityData> (eGameDataType.mirotoActivity);
        if (xunfammgData.isActivityAvaible(10025.ToString()) && (type == eSeviceItemType.head)) {
            m_shareButton.gameObject.SetActive(true);
        }
        else {
            m_shareButton.gameObject.SetActive(false);
        }

        // Example: with 3 items and 2 pooled entries, one entry is instantiated; with 1 item, the
        // second pooled entry is closed by the loop below.
        for (int i = 0; i < singleItems.Count; i++)
        {
            if (i >= m_awardContent.Count)
            {
                GameObject go = Instantiate(m_awardContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                // Passing false keeps the prefab's local layout under the new parent.
                go.transform.SetParent(m_awardRootRt.transform, false);
                m_awardContent.Add(go.GetComponent<EmailAwardContent>());
            }
            EmailAwardContent emailAwardContent = m_awardContent[i];
            emailAwardContent.Open(singleItems[i].id_, singleItems[i].count, true, true);
        }

        for (int i = singleItems.Count; i < m_awardContent.Count; i++)
        {
              m_awardContent[i].Close();
        }
        RefreshShareData(null);
        EventManager.Instance.RegisteEvent(EventType.shareDataCallBack, RefreshShareData);

        // Clears a loading image that may be left from an earlier share.
        mLoadingImg.Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);        
        EventManager.Instance.RemoveEventHandel(EventType.shareDataCallBack, RefreshShareData);
    }
}
