/*
 * Avatar picker panel: the player picks one of the configured default icons or the downloaded
 * external icon, and a marker moves to the choice. Closing the panel sends the choice as a
 * ChangedAvatar_CTS through the event manager. Open loads the current choice from
 * GlobalData.playerData and fills button sprites from the default-icon config; Init must run once
 * for the buttons to respond. Default buttons are matched to config rows by position, so button i
 * stands for dataTable[i].
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;
public class PlayerIconContent:MonoBehaviour
{
    public DynamicIcon mOtherIcon;
    public GameObject mSelectPhonoBtn;
    public GameObject mOtherIconBtn;
    public GameObject mCloseBtn;
    public Button[] mDefultIconBtn;
    public Transform mSelectIcon;
    /// <summary>
    /// Selected source; only defult and other are acted on by the marker and by Close.
    /// </summary>
    IconType mIconType;
    /// <summary>
    /// Config id of the chosen default icon, not a button index.
    /// </summary>
    int mDefultId=0;
    System.Action mCloseAction;
    public GameObject mDynamicIconObj;
    public Text mTitle_text;
    public Text mSystemTitle_text;
    public Text mPhonoTitle_text;
    public void Init()
    {
        MyUIEventListener.AddEventLister(mCloseBtn, my_UiEventType.click, OnCloseBtn, true);
        MyUIEventListener.AddEventLister(mOtherIconBtn, my_UiEventType.click, OnOtherIconBtn, true);
        MyUIEventListener.AddEventLister(mSelectPhonoBtn, my_UiEventType.click, OnSelectPhonoBtn, true);
        for (int i = 0; i < mDefultIconBtn.Length; i++)
        {
            MyUIEventListener.AddEventLister(mDefultIconBtn[i].gameObject, my_UiEventType.click, OnDefultIconBtn, true);
        }
    }
    void OnDefultIconBtn(GameObject go)
    {
        DefaultIconEntry[] temples = ConfigContainer.Instance.GetScriptableObject<DefaultHeadAddressDataBase>(eConfigType.defaultIcon).dataTable;
        for (int i = 0; i < mDefultIconBtn.Length; i++)
        {
            // If the clicked object matches no button, the type and id stay as they were, though
            // the marker is still refreshed.
            if (mDefultIconBtn[i].gameObject==go)
            {
                mIconType = IconType.defult;
                mDefultId =temples[i].id;
                break;
            }
        }
        RefreshSelectIcon();
    }
    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    void OnOtherIconBtn(GameObject go)
    {
        mIconType = IconType.other;
        RefreshSelectIcon();
    }
    void OnSelectPhonoBtn(GameObject go)
    {
        MySkyNet.OpenLocalPhono();
    }

    /// <summary>
    /// Download callback; anything that is not a Texture2D reaches SetIcon as null.
    /// </summary>
    void RefreshIcon(System.Object obj)
    {
        mOtherIcon.SetIcon(obj as Texture2D);
    }

    void RefreshSelectIcon()
    {
        DefaultIconEntry[] temples = ConfigContainer.Instance.GetScriptableObject<DefaultHeadAddressDataBase>(eConfigType.defaultIcon).dataTable;
        if (mIconType == IconType.defult)
        {
            // The id is looked up in the config to find its button position, so an id missing from
            // the table leaves the marker where it was.
            for (int i = 0; i < temples.Length; i++)
            {
                if (temples[i].id==mDefultId)
                {
                    mSelectIcon.position = mDefultIconBtn[i].transform.position;
                    break;
                }
            }
        }
        else if (mIconType == IconType.other)
        {
            mSelectIcon.position = mOtherIconBtn.transform.position;
        }
    }
    public void RefreshView()
    {
        mTitle_text.text=LanguageTextManager.GetString("IDS_CHANGEHEAD_MYHEAD");
        mSystemTitle_text.text=LanguageTextManager.GetString("IDS_CHANGEHEAD_DEFAULT");
        mPhonoTitle_text.text=LanguageTextManager.GetString("IDS_CHANGEHEAD_THIRDPARTY");
    }

    public void Open(System.Action _closeAction = null)
    {
        gameObject.SetActive(true);
        mIconType = GlobalData.playerData.mCurrentIconType;
        mDefultId = GlobalData.playerData.mDefultIconId;
        DefaultIconEntry[] temples = ConfigContainer.Instance.GetScriptableObject<DefaultHeadAddressDataBase>(eConfigType.defaultIcon).dataTable;
        for (int i = 0; i < temples.Length; i++)
        {
            // Each button's sprite is taken from a SpriteRenderer asset loaded through Resources
            // at the row's res path.
            mDefultIconBtn[i].GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>(temples[i].res).sprite;
        }
        RefreshSelectIcon();

        DynamicIconMgr.Instance.DownImage(GlobalData.playerData.mIconUrl,RefreshIcon);
        mCloseAction = _closeAction;

        // The downloaded-icon option is shown only for wx and qq logins.
        mDynamicIconObj.SetActive(GlobalData.playerData.mLonginMode == LoginMode.wx || GlobalData.playerData.mLonginMode== LoginMode.qq);
    }
    void Close()
    {
        gameObject.SetActive(false);
        if (mIconType == IconType.defult)
        {
            ChangedAvatar_CTS temp = new ChangedAvatar_CTS();
            // avatarType carries the default icon id, and 0 marks a URL avatar; RankContent makes
            // the same split when it chooses between downloading and a default icon.
            temp.avatarType = (uint)mDefultId;
            temp.avatarUrl = string.Empty;
            EventManager.Instance.TriggerEvent(EventType.cmdHeadUrl, temp);
        }
        else if (mIconType == IconType.other)
        {
            ChangedAvatar_CTS temp = new ChangedAvatar_CTS();
            temp.avatarType = 0;
            temp.avatarUrl =GlobalData.playerData.mIconUrl;
            EventManager.Instance.TriggerEvent(EventType.cmdHeadUrl, temp);
        }
        // The close callback runs once and is cleared, so a later Close without a new Open does
        // not call it again.
        if (mCloseAction!=null)
        {
            mCloseAction();
            mCloseAction = null;
        }
    }
}
