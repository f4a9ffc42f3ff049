/*
 * Drives the login screen. Opening it hides every login control and waits until the device reports
 * network reachability. It then shows one of two states: the WeChat and QQ buttons with the
 * agreement toggle, or, when a saved login mode exists, a tip with looping tweens while an
 * automatic SDK connection starts. The RefreshLoginUI and RefreshReadExplain events are registered
 * in Open and removed in Close, and both rebuild the display from GlobalData.playerData. WeChat
 * and QQ login go ahead only while the agreement toggle is on. Close writes the toggle back to
 * player data and saves it only when it changed.
 */
using System;
using UnityEngine;
using Snake.GameData;
using uTools;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoginUI : MyWndBase
{
    public GameObject addressParent;
    public GameObject addPrefab;

    public GameObject mMsdkObj;

    /// <summary>
    /// Position tweens that Itween plays one after another, with mCurrentIndex naming the one
    /// playing; the array must hold at least one tween, since index 0 is used directly.
    /// </summary>
    public uTweenPosition[] tweenPosArr;
    private int mCurrentIndex;
    public GameObject mTextTip;

    public GameObject mYkLoginBtn;
    public GameObject mWXLoginBtn;
    public GameObject mQQLoginBtn;

    public GameObject mUserAgreementBtn;
    public Text mUserAgreement_text;

    /// <summary>
    /// Agreement toggle that gates the WeChat and QQ buttons; RefreshReadExplain copies the saved
    /// flag into it and Close copies it back.
    /// </summary>
    public Toggle mIsReadExplain_Toggle;

    public GameObject mExplainObj;
    private Dictionary<GameObject, NetWorkManager.eServiceAddress> dicAddress = new Dictionary<GameObject, NetWorkManager.eServiceAddress>();

    public override void Init()
    {
        base.Init();
    }

    public override void AddWidgetListener()
    {
        // The guest button gets a handler here, but RefreshUI hides it every time it runs.
        MyUIEventListener.AddEventLister(mYkLoginBtn, my_UiEventType.click, OnYkLoginBtn);
        MyUIEventListener.AddEventLister(mWXLoginBtn, my_UiEventType.click, OnWXLoginBtn);
        MyUIEventListener.AddEventLister(mQQLoginBtn, my_UiEventType.click, OnQQLoginBtn);
        MyUIEventListener.AddEventLister(mUserAgreementBtn, my_UiEventType.click, OnUserAgreementBtn);
    }

    private void OnUserAgreementBtn(GameObject go)
    {
        MyWndManager.Instance.Open(MyWndID.UserAgreementUI,true);
    }

    

    /// <summary>
    /// Guest login connects without checking the agreement toggle, unlike the WeChat and QQ
    /// handlers below.
    /// </summary>
    public void OnYkLoginBtn(GameObject go)
    {
        GameManager.Instance.ConnectSDK(LoginMode.yk);
    }
    public void OnWXLoginBtn(GameObject go)
    {
        // With the toggle off, no SDK call is made and only a localized tip is shown.
        if (mIsReadExplain_Toggle.isOn)
        {
            GameManager.Instance.ConnectSDK(LoginMode.wx);
        } else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_TIPS"));
        }
    }
    public void OnQQLoginBtn(GameObject go)
    {
        if (mIsReadExplain_Toggle.isOn)
        {
            GameManager.Instance.ConnectSDK(LoginMode.qq);
        } else
        {
            MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI).ShowText(LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_TIPS"));
        }
    }


    private void RefreshReadExplain(object obj)
    {
        mIsReadExplain_Toggle.isOn = GlobalData.playerData.mIsReadExplain_Toggle;
    }

    /// <summary>
    /// Endless coroutine that cycles the tweens. It restarts tween 0, then each frame steps an
    /// enumerator from pTween.To itself and asks for a new one whenever the last has finished. The
    /// action runs per finished enumerator and moves to the next tween, wrapping from the last back
    /// to 0 (with three tweens: 0, 1, 2, 0, ...).
    /// </summary>
    private IEnumerator Itween()
    {
        mCurrentIndex = 0;
        tweenPosArr[mCurrentIndex].ResetToBeginning();
        tweenPosArr[mCurrentIndex].Play(true);
        Action action = () =>
        {
            mCurrentIndex++;
            if (mCurrentIndex >= tweenPosArr.Length)
            {
                mCurrentIndex = 0;
            }
            tweenPosArr[mCurrentIndex].ResetToBeginning();
            tweenPosArr[mCurrentIndex].Play(true);
        };
        // No exit condition; the loop ends only when the coroutine is stopped or its GameObject is
        // deactivated or destroyed.
        for (IEnumerator itor = null; ; )
        {
            if (itor == null || !itor.MoveNext())
            {
                itor = pTween.To(0.6f, null, action, false);
            }
            yield return 0;
        }
    }

    private void RefreshUI(object obj)
    {
        mMsdkObj.SetActive(true);

        // Any saved login mode other than nor counts as fast login. The manual buttons and
        // agreement area are hidden, the tip is shown instead, and the SDK is asked to log in
        // automatically.
        bool isFastLogin = GlobalData.playerData.mLonginMode != LoginMode.nor;
        mYkLoginBtn.SetActive(false);
        mWXLoginBtn.SetActive(!isFastLogin);
        mQQLoginBtn.SetActive(!isFastLogin);
		mExplainObj.SetActive (!isFastLogin);
        mTextTip.SetActive(isFastLogin);

        if (isFastLogin)
        {
            GameManager.Instance.ConnectSDK(LoginMode.auto);
            StartCoroutine(Itween());
        }

        //游戏协议阅读
        if (!GlobalData.playerData.mIsReadExplain_Toggle)
        {
            // This check runs in both modes, so the agreement window still opens over a fast login
            // while the saved flag is false.
            MyWndManager.Instance.Open(MyWndID.UserAgreementUI,false);
        }
        // Keeps the toggle matching the saved flag each time the screen is rebuilt.
        RefreshReadExplain(null);
    }

    /// <summary>
    /// Calls endCallBack only once the device reports some network reachability. While it is
    /// unreachable, a one-button tip opens whose end callback schedules a fresh check after a timer
    /// of 2, passing the same endCallBack. The cycle repeats until the network returns, and then
    /// the callback runs.
    /// </summary>
    private void CheckIsNetworkLink(Action endCallBack)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            var ui = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, LanguageTextManager.GetString("IDS_TENCENTLOGIN_POORNETWORK"), LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM"));
            Action endCall = () =>
            {
                MyTimer.Instance.AddTimer(2, () => { CheckIsNetworkLink(endCallBack); }); 
            };
            ui.mEndCallBack = endCall;
        } else
        {
            if (null != endCallBack)
            {
                endCallBack();
            }
        }
    }

    public override void Open(params object[] param)
    {
        base.Open(param);
        // Everything starts hidden, so nothing can be pressed before the network check passes and
        // RefreshUI decides what to show.
        mMsdkObj.SetActive(false);
        mTextTip.SetActive(false);
        mYkLoginBtn.SetActive(false);
        mWXLoginBtn.SetActive(false);
        mQQLoginBtn.SetActive(false);

        // These are added on every Open and removed in Close, so the two must stay paired or
        // handlers pile up.
        EventManager.Instance.RegisteEvent(EventType.RefreshLoginUI, RefreshUI);
        EventManager.Instance.RegisteEvent(EventType.RefreshReadExplain, RefreshReadExplain);

        CheckIsNetworkLink(()=> { RefreshUI(null); });
    }

    private void OnAddresse(GameObject go)
    {
        GameManager.Instance.isTestProject = false;

        NetWorkManager.Instance.serviceAddress = dicAddress[go];
        GameManager.Instance.StartLogin();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // Re-reads the agreement label from LanguageTextManager, so the label follows a language
        // change when the window manager refreshes active windows.
        mUserAgreement_text.text = LanguageTextManager.GetString("IDS_TENCENTLOGIN_USERAGREEMENT_READ");
    }

    public override void Close()
    {
        base.Close();
        EventManager.Instance.RemoveEventHandel(EventType.RefreshLoginUI, RefreshUI);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshReadExplain, RefreshReadExplain);

        // Writes local data only when the toggle differs from the stored flag, so closing without
        // a change saves nothing.
        if (GlobalData.playerData.mIsReadExplain_Toggle != mIsReadExplain_Toggle.isOn)
        {
            GlobalData.playerData.mIsReadExplain_Toggle = mIsReadExplain_Toggle.isOn;
            GlobalData.playerData.WriteLocalData();
        }
    }
}
