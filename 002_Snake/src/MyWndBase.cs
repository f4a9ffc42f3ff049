/*
 * Base class for the game's windows, holding the open and close lifecycle that subclasses
 * override. Init parents the window under MyWndManager.Instance.m_root, stretches it to fill that
 * parent and pushes it back along z by its level. Open does nothing when the window is already
 * active. Otherwise it shows the object, runs FirstOpen once, calls RegisteEvent, plays the tween,
 * refreshes text if the language changed and reports to MyWndManager. Close removes the window
 * from the manager's active list, hides it, calls RemoveEvent, rewinds the tween and then invokes
 * OnCloseAction.
 */
using System;
using uTools;
using UnityEngine;

public class MyWndBase : MonoBehaviour
{
    [HideInInspector]
    public Transform _transform;
    [HideInInspector]
    public GameObject _gameobject;
    [HideInInspector]
    public RectTransform _rectTransform;
    
    [HideInInspector]
    public WndLevel level;
    [HideInInspector]
    public MyWndID wndID;
    [HideInInspector]
    public MyWndID preWndID;
    [SerializeField]
    protected uTweener tween;
    [SerializeField]
    protected LoadingImgContent loadingImg;
    /// <summary>
    /// 界面被关闭时执行的事件
    /// </summary>
    public Action OnCloseAction;

    private bool isActive = false;

    public bool IsActice
    {
        get { return isActive; }
    }
    
    private bool isFocus = false;

    public bool IsFocus
    {
        get { return isFocus; }
        set { isFocus = value; }
    }
    /// <summary>
    /// Set by Init and cleared on the first Open, so FirstOpen (and its RefreshView) runs once per
    /// Init.
    /// </summary>
    private bool firstOpen = false;
    /// <summary>
    /// The language the text was last drawn in, recorded by Init and by RefreshView, and compared
    /// in Open.
    /// </summary>
    private eLanguageType language;
	
    private float composeZ = -200f;

    public virtual void Init()
    {
		firstOpen = true;
        isActive = false;
        isFocus = false;
        _transform = transform;
        _gameobject = gameObject;
        _rectTransform = transform.GetComponent<RectTransform>();
        _transform.SetParent(MyWndManager.Instance.m_root);
        _transform.localScale = Vector3.one;
        _transform.localRotation = Quaternion.identity;
        // Each window level moves the window further along z. For example, a level whose int value
        // is 2 gives z = 2 * -200 = -400.
        _transform.localPosition = Vector3.forward * (int)level * composeZ;
        // Zero offsets make the rect exactly fill its anchors.
        _rectTransform.offsetMax = Vector2.zero;
        _rectTransform.offsetMin = Vector2.zero;
        language = LanguageTextManager.LanguageType;
    }

    public virtual void AddWidgetListener()
    {
    }

    public virtual void FirstOpen()
    {
        RefreshView();
    }

    public virtual void Open(params object[] param)
    {
        if (isActive)
            return;
        _gameobject.SetActive(true);
        isActive = true;
        if (firstOpen)
        {
            firstOpen = false;
            FirstOpen();
        }
        RegisteEvent();
        if (tween != null)
        {
            tween.PlayForward();
        }
        // This refreshes the text only if the language changed since Init or the last RefreshView.
        // A first Open has already refreshed through FirstOpen.
        if (language != LanguageTextManager.LanguageType)
        {
            RefreshView();
        }
        MyWndManager.Instance.OpenDetail(this);
    }

    public virtual void RegisteEvent()
    {
    }

    public virtual void RemoveEvent()
    {
    }

    public virtual void RefreshView()
    {
        language = LanguageTextManager.LanguageType;
    }

    public virtual void Close()
    {
        // Closing an inactive window skips all of the base cleanup below, including the
        // OnCloseAction call.
        if (!isActive)
            return;
        MyWndManager.Instance.RemoveActiveWnds(wndID);
        _gameobject.SetActive(false);
        isActive = false;
        isFocus = false;
        RemoveEvent();
        if (tween != null)
        {
            tween.ResetToBeginning();
        }
        // OnCloseAction is not cleared here, so it runs again on every later Close.
        if(OnCloseAction!=null)
        {
            OnCloseAction();
        }
    }

    public void ShowLoadingImg()
    {
        if (loadingImg != null)
        {
            loadingImg.Open();
        }
    }

    public void CloseLoadingImg()
    {
        if (loadingImg != null)
        {
            loadingImg.Close();
        }
    }

    public virtual void OnFocus()
    {
        isFocus = true;
    }

    public virtual void LoseFocus()
    {
        isFocus = false;
    }

    public virtual void JumpTab(MyWndJumpTemple jumpTemple = null)
    {
    }
}
