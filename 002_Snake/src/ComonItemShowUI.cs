/*
 * A reward popup that queues item-grant notices and shows them one at a time. Each AddItemShow
 * event adds a notice to the queue and opens the window only when it is hidden. Each confirm tap
 * calls Show again, which takes the next notice off the queue or closes the window when none is
 * left. Show reuses a growing pool of EmailAwardContent rows, then picks the title and sound by
 * notice type and decides whether to offer a double-reward video. The video result comes back
 * through VideoAdListener, which records the watch and calls Show again for the next notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;


public class ComonItemShowUI : MyWndBase 
{
    [SerializeField]
    private Text m_title = null;

    [SerializeField]
    private GameObject m_awardRootRt = null;

    [SerializeField]
    private GameObject m_awardContentPrefab = null;

    [SerializeField]
    private Button m_sureButton = null;
    [SerializeField]
    private Button m_showAdvertisementButton = null;
    [SerializeField]
    private Text m_sureButtonTxt = null;
        
    /// <summary>
    /// The row pool only grows. Rows beyond the current notice's item count are closed rather than
    /// destroyed.
    /// </summary>
    List<EmailAwardContent> m_awardContent = new List<EmailAwardContent>();

    /// <summary>
    /// Pending notices. Each call to Show removes exactly one.
    /// </summary>
    Queue<emailItemShow_STC> mItemQueue = new Queue<emailItemShow_STC>();
    public GameObject mRoot;

    public Text mShowAdvertisement_text;

    /// <summary>
    /// Type of the notice being displayed. Show sets it before RefreshShowAd, which reads it.
    /// </summary>
    eItemShowType mCurrentShowType;

    public override void Init()
    {
        base.Init();
        // Starts hidden, so the first queued notice is shown right away by AddItemShow.
        Close();
        EventManager.Instance.RegisteEvent(EventType.AddItemShow, AddItemShow);

        SkyNetSDKController.VideoAdListener += VideoAdListener;
    }

    void VideoAdListener(string blockid, bool isSuccess)
    {
        // Results for other video block ids are ignored, so other ad flows do not advance this
        // popup.
        if (blockid == VideoBlockIDConfig.SHARE_DOUBLE_AWARD)
        {
            if (isSuccess)
            {
                EventManager.Instance.TriggerEvent(EventType.CmdWatchAd, VideoBlockIDConfig.SHARE_DOUBLE_AWARD);
                GlobalData.playerData.AddOnceWatchAd(VideoBlockIDConfig.SHARE_DOUBLE_AWARD);

                //声音设置为零
                SoundManager.Instance.SetAllVolume(0, true);
                //统计播放视频完成
                MySkyNet.OnDlogCustomEvent("ad-success", VideoBlockIDConfig.SHARE_DOUBLE_AWARD);
            }
            else
            {
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText("播放视频失败!");
            }

            // Success and failure both advance the queue: Show displays the next notice or closes
            // if the queue is empty.
            this.Show();
        }

    }

    void AddItemShow(object obj)
    {
        var showItem = (emailItemShow_STC)obj;
        mItemQueue.Enqueue(showItem);
        // While the popup is visible, new notices wait in the queue until the confirm button calls
        // Show.
        if (mRoot.activeSelf == false)
        {
            Show();
        }
    }

    void RefreshShowAd()
    {
        MiroToActivityData yindaoActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        
        // All four checks must pass. Only the share type qualifies, so first-share and other
        // notice types never get the video button.
        bool isShowAd = yindaoActivityData.isActivityAvaible(10029.ToString())
            && mCurrentShowType == eItemShowType.share
            && MySkyNet.IsVideoAdAvaible(VideoBlockIDConfig.SHARE_DOUBLE_AWARD)
            && GlobalData.IsCanWatchAd(VideoBlockIDConfig.SHARE_DOUBLE_AWARD);
        m_showAdvertisementButton.gameObject.SetActive(isShowAd);
        if (isShowAd)
        {
            //统计广告显示
            MySkyNet.OnDlogCustomEvent("ad-show", VideoBlockIDConfig.SHARE_DOUBLE_AWARD);
        }
    }


    /// <summary>
    /// Calling this with an empty queue hides the popup.
    /// </summary>
    private void Show()
    {
        if (mItemQueue.Count > 0)
        {
            mRoot.SetActive(true);
            
            RefreshView();

            tween.ResetToBeginning();
            tween.PlayForward();

            var item = mItemQueue.Dequeue();
            var awardItems = item.items;
            int i = 0;
            // The index carries over into the second loop. With 5 pooled rows and 3 items, rows 0
            // to 2 are opened and rows 3 and 4 are closed; with 7 items, rows 5 and 6 are created
            // first.
            for (; i < awardItems.Count; i++)
            {
                if (i >= m_awardContent.Count)
                {
                    GameObject go = Instantiate(m_awardContentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    go.transform.SetParent(m_awardRootRt.transform, false);
                    m_awardContent.Add(go.GetComponent<EmailAwardContent>());
                }
                EmailAwardContent emailContent = m_awardContent[i];
                // The count is cast to uint. The name text and the icon resizing are both turned
                // on for every row.
                emailContent.Open(awardItems[i].id_, (uint)awardItems[i].count, true, true);
            }
            for (; i < m_awardContent.Count; i++)
            {
                m_awardContent[i].Close();
            }


            // A notice type not listed below keeps the previous title and plays no sound.
            if (item.type == (int)eItemShowType.fristShare)
            {
                m_title.text = LanguageTextManager.GetString("IDS_SHAREGETITEM_FIRSTTITLE");

                SoundManager.Instance.PlaySoundEffect("Getitem");
            }
            else if (item.type == (int)eItemShowType.share)
            {
                m_title.text = LanguageTextManager.GetString("IDS_SHAREGETITEM_TITLE");

                SoundManager.Instance.PlaySoundEffect("Getitem");
            }
			else if(item.type == (int)eItemShowType.advertisementMain)
			{
				m_title.text = LanguageTextManager.GetString("IDS_WATCHAD_REWARD");
				
				SoundManager.Instance.PlaySoundEffect("Getitem");
			}
            else if (item.type == (int)eItemShowType.advertisementDouble)
            {
				m_title.text = LanguageTextManager.GetString("IDS_SHAREAD_REWARD");

                SoundManager.Instance.PlaySoundEffect("Getitem");
            }
            else if(item.type == (int)eItemShowType.quesion)
            {
                m_title.text = LanguageTextManager.GetString("IDS_QUESTIONNAIRE_REWARD");

                SoundManager.Instance.PlaySoundEffect("Getitem");
            }
            else if(item.type == (int)eItemShowType.email)
            {
                m_title.text = LanguageTextManager.GetString("IDS_MAILUI_MAILTITLE");

                SoundManager.Instance.PlaySoundEffect("Getitem");
            }
            else if( item.type == (int)eItemShowType.activity)
            {
                m_title.text = LanguageTextManager.GetString("IDS_ACTIVITY_GETITEM_TITLE");

                SoundManager.Instance.PlaySoundEffect("Getitem");
            }

            // Set after the rows and title are filled, so RefreshShowAd judges the notice now on
            // screen.
            mCurrentShowType = (eItemShowType)item.type;
            RefreshShowAd();
        }
        else
        {
            Close();
        }
    }

    void ShowAdvertisementButton(GameObject go)
    {
        bool isLoaded = MySkyNet.IsVideoAdAvaible(VideoBlockIDConfig.SHARE_DOUBLE_AWARD);
        if (isLoaded)
        {
            // The reward flow continues in VideoAdListener once playback reports a result. This
            // handler only starts the video, mutes audio and logs the click.
            MySkyNet.PlayVideoAd(VideoBlockIDConfig.SHARE_DOUBLE_AWARD);

            //声音设置为零
            SoundManager.Instance.SetAllVolume(0, false);//播放视频的时候设置音量为0
            //统计广告点击
            MySkyNet.OnDlogCustomEvent("ad-click", VideoBlockIDConfig.SHARE_DOUBLE_AWARD);

        }
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(m_sureButton, my_UiEventType.click, OnClickSureButton);
        MyUIEventListener.AddEventLister(m_showAdvertisementButton, my_UiEventType.click, ShowAdvertisementButton);
    }

    public override void FirstOpen()
    {
        base.FirstOpen();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        mShowAdvertisement_text.text = LanguageTextManager.GetString("IDS_SHAREAD_DOUBLEREWARD");
        m_sureButtonTxt.text = LanguageTextManager.GetString("IDS_MAILUI_GETSUCCESS");
    }

    public override void Close()
    {
        mRoot.SetActive(false);
    }

    private void OnClickSureButton(GameObject go)
    {
        // Confirming shows the next queued notice or closes the popup.
        Show();
    }
}
