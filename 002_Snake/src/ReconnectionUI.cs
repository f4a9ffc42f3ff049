/*
 * Drives the reconnect popup. A connection-failure event starts a sequence that shows a spinner
 * and retries the server connection, counting down on each failure, and gives up with a confirm
 * tip when the count runs out. For a disconnect it first fetches a maintenance notice, and if one
 * exists it shows that instead of retrying. mIsConnect marks a sequence in progress and gates the
 * socket-success and loading-finished handlers, which sign in again and then close the popup.
 * Close and the confirm button end a sequence, so the next failure restarts the count.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Event = SkyNet.Client.Event;

public class ReconnectionUI : MyWndBase
{
    public GameObject mSureBtn;
    public Text mTitleText;
    public Text mDesText;
    public Text mSureText;
    public GameObject mRootObj;
    public GameObject mTipObj;
    public GameObject mWaitInamgeObj;
    public uTools.uTweenRotation tr;
    /// <summary>
    /// True while a reconnect sequence is running. Set in InitContinuousReconnection, cleared by
    /// Close or when the retries run out.
    /// </summary>
    private bool mIsConnect;
    /// <summary>
    /// Retries left in the current sequence. Reset to mTotalContinuousTime only when a new sequence
    /// starts.
    /// </summary>
    private int mContinuousTime;
    /// <summary>
    /// With 5, a sequence makes four ConnectToServer calls. The first failure sets 5 and decrements
    /// to 4, each later failure decrements again, and the fifth failure reaches 0 and shows the
    /// tip.
    /// </summary>
    private const int mTotalContinuousTime = 5;
    public GameObject mMaintainNoticeObj;
    public Text mMaintainNoticeText;
    private string strMaintainNotice;
    /// <summary>
    /// Last failure kind received. The pause handler and the confirm button reuse it to replay the
    /// failure.
    /// </summary>
    private Event mCurretnFaileState;
    public override void Init()
    {
        base.Init();
        mRootObj.SetActive(false);
        mTipObj.SetActive(false);
        mWaitInamgeObj.SetActive(false);
        mMaintainNoticeObj.SetActive(false);
        mIsConnect = false;
        // These handlers are not removed by Close, so failures are still handled while the popup
        // is hidden.
        EventManager.Instance.RegisteEvent(EventType.kConnectFaile, OnConnectFaile);
        EventManager.Instance.RegisteEvent(EventType.kConnectSucceed, OnConnectSocketSucceed);
        EventManager.Instance.RegisteEvent(EventType.LoadingFinish, OnConnectSucceed);
        EventManager.Instance.RegisteEvent(EventType.ApplicationPause, PauseStatus);
        strMaintainNotice = "https://cdn.example/wind/11412/before_login_notice.json";
    }

    public override void AddWidgetListener()
    {
        MyUIEventListener.AddEventLister(mSureBtn, my_UiEventType.click, OnSureBtn);
    }

    private void PauseStatus(object obj)
    {
        // The payload must be a boxed bool. Only a false value while the maintenance notice is
        // showing hides it and replays the stored failure, which for a disconnect fetches the
        // notice again.
        bool valRecovery = (bool)obj;
        if(!valRecovery && mMaintainNoticeObj.activeSelf)
        {   
            mMaintainNoticeObj.SetActive(false);
            OnConnectFaile(mCurretnFaileState);
        }
    }
    private void OnConnectSocketSucceed(object obj)
    {
        // Acts only during a reconnect sequence, so a socket success outside one starts no
        // automatic SDK login.
        if (mIsConnect)
        {
            GameManager.Instance.ConnectSDK(LoginMode.auto);
        }
    }

    private void OnConnectSucceed(object obj)
    {
        // LoadingFinish ends the sequence. The payload is a boxed bool that says whether to float
        // the reconnected tip.
        if (mIsConnect)
        {
            bool isNeedShowText = (bool)obj;
            Close();
            if (isNeedShowText)
            {
                MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_FLOATTIPS_RECONNECTED"));
            }
        }
    }

    
    private void InitContinuousReconnection()
    {
        // Timeout and disconnect get different description text; any other failure keeps whatever
        // the labels already hold. Only a timeout raises ServerDisconnected, and it does so on
        // every timeout, not only the first of a sequence.
        if(mCurretnFaileState == Event.event_net_timeout)
        {
            mSureText.text = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
            mDesText.text = LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL02");
            mTitleText.text = LanguageTextManager.GetString("IDS_POPUP_DEFAULT");
            EventManager.Instance.TriggerEvent(EventType.ServerDisconnected);
        }
        else if(mCurretnFaileState == Event.event_net_disconnect)
        {
            mSureText.text = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
            mDesText.text = LanguageTextManager.GetString("IDS_LOGINTIPS_FAIL03");
            mTitleText.text = LanguageTextManager.GetString("IDS_POPUP_DEFAULT");
        }
        // Starting a sequence resets the counter. Later failures in the same sequence skip this
        // block and keep counting down.
        if (!mIsConnect)
        {
            mRootObj.SetActive(true);
            mTipObj.SetActive(false);
            mMaintainNoticeObj.SetActive(false);
            mWaitInamgeObj.SetActive(true);
            tr.Play(true);
            mContinuousTime = mTotalContinuousTime;
            mIsConnect = true;
            
        }
    }
    private void TryConnect()
    {
        Reconnection();
    }
    private void OnConnectFaile(object obj)
    {
        // The event payload must be a boxed int holding a SkyNet Event value.
        mCurretnFaileState = (Event)((int)obj);
        InitContinuousReconnection();
        if(mCurretnFaileState == Event.event_net_disconnect)
        {
            // The random query value, from 1 to 9,999,999, makes each request URL differ so a
            // cached copy of the notice is not returned.
            string url = strMaintainNotice + "?nocache=" + Random.Range(1, 10000000);
            DatacontrollerMgr.Instance.PostMessage(url, null, (jsons) =>
            {
                if (!string.IsNullOrEmpty(jsons))
                {
                    // The response is expected to be a bare JSON array. Wrapping it as the list
                    // field lets JsonMapper map it onto MaintainNoticeDataList, e.g. [{...}]
                    // becomes {"list":[{...}]}. A parse error is swallowed and leaves dataList
                    // null.
                    string jsonString = "{\"list\":" + jsons + "}";
                    MaintainNoticeDataList dataList = null;
                    try { dataList = JsonMapper.ToObject<MaintainNoticeDataList>(jsonString); }
                    catch (System.Exception) { }
                    // No usable notice means normal retrying. Otherwise the first entry's Content
                    // is shown and no retry is made, so the counter is not decremented while the
                    // notice is up.
                    if (dataList == null || dataList.list == null || dataList.list.Count <= 0)
                    {
                        TryConnect();
                    }
                    else
                    {
                        mRootObj.SetActive(true);
                        mMaintainNoticeObj.SetActive(true);
                        mMaintainNoticeText.text = dataList.list[0].Content;
                    }
                }
                else
                {
                    TryConnect();
                }
            });
        }
        else
        {
            TryConnect();
        }
        
    }
    private void Reconnection()
    {
        // The decrement comes before the check, so a counter of 1 gives up instead of connecting.
        mContinuousTime--;
        if (mContinuousTime <= 0)
        {
            // Out of retries: the tip with the confirm button replaces the spinner and the
            // sequence ends, so the next failure starts a new count.
            mTipObj.SetActive(true);
            mWaitInamgeObj.SetActive(false);
            mIsConnect = false;
        }
        else
        {
            NetWorkManager.Instance.ConnectToServer(string.Empty);
        }
    }
    //按钮事件
    public void OnSureBtn(GameObject go)
    {   
        // A manual retry ends the old sequence and starts a fresh one, as a new failure would, so
        // a connect that succeeds signs in again (OnConnectSocketSucceed).
        Close();
        OnConnectFaile(mCurretnFaileState);
    }
    
    public override void Open(params object[] param)
    {
        base.Open(param);
    }
    public override void Close()
    {
        // Only hides the popup root and ends the sequence. It does not call base.Close or
        // unregister the handlers added in Init.
        mRootObj.SetActive(false);
        mIsConnect = false;
    }


    /// <summary>
    /// Shape of one maintenance-notice entry as read by JsonMapper. This class uses only Content.
    /// </summary>
    private class MaintainNoticeData
    {
        public int id;
        public int BeginTime;
        public List<int> ServerIDS;
        public int EndTime;
        public string Content;
    }
    private class MaintainNoticeDataList
    {
        public List<MaintainNoticeData> list;
    }
    /// <summary>
    /// Handles a notice response the same way as the callback built in OnConnectFaile.
    /// </summary>
    private void OnMaintainNoticeJson(string jsons)
    {
        if (!string.IsNullOrEmpty(jsons))
        {
            string jsonString = "{\"list\":" + jsons + "}";
            MaintainNoticeDataList dataList = null;
            try { dataList = JsonMapper.ToObject<MaintainNoticeDataList>(jsonString); }
            catch (System.Exception) { }
            if (dataList == null || dataList.list == null || dataList.list.Count <= 0)
            {
                TryConnect();
            }
            else
            {
                mRootObj.SetActive(true);
                mMaintainNoticeObj.SetActive(true);
                mMaintainNoticeText.text = dataList.list[0].Content;
            }
        }
        else
        {
            TryConnect();
        }
    }
}
