/*
 * Runs a player's photo album panel: PhotoPlane builds a fixed number of PhotoItem slots once in
 * Init, and each Open registers event and SDK callbacks that Close removes again. Loading goes in
 * steps: Open asks for the player's open id, GetOpenId passes it to MySkyNet.DownloadPhoto, and
 * the JSON reply arrives at DownloadPhotoJsonCallBack, which fills mPhotoList. Upload and delete
 * replies also arrive through SDK callbacks that change mPhotoList locally and redraw through
 * RefresUI. A slot click raises RefreshBigPhoto with its index, which selects that photo and loads
 * its full image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using LitJson;
using Snake.Friend;

/// <summary>
/// One slot in the album grid: shows a preview image, reports clicks by index and can show an
/// upload button.
/// </summary>
public class PhotoItem : MonoBehaviour
{
    public Button mClickBtn;
    public Button mAddBtn;
    public RawImage mPhotoImage;
    /// <summary>
    /// Not reset when Refresh gets no data; the click button is hidden in that case instead.
    /// </summary>
    PhotoData data;
    int mIndex;
    void Start()
    {
        MyUIEventListener.AddEventLister(mClickBtn, my_UiEventType.click, OnClick);
        MyUIEventListener.AddEventLister(mAddBtn, my_UiEventType.click, OnAdd);
    }

    void OnClick(GameObject go)
    {
        if (data != null)
        {
            // PhotoPlane handles this while open, selecting the photo at this index.
            EventManager.Instance.TriggerEvent(EventType.RefreshBigPhoto,mIndex);
        }
    }

    void OnAdd(GameObject go)
    {
        MySkyNet.UpPhotoToGDS();
        MySkyNet.OnDlogCustomEvent("personinfo-uploadphoto-click",string.Empty,string.Empty,string.Empty);
    }

    public void SetAddBtn(bool isActive)
    {
        mAddBtn.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Clears the old texture first, then starts a preview download only when data with a preview
    /// URL is given; isShow hides the whole slot.
    /// </summary>
    public void Refresh(int index, PhotoData _data = null,bool isShow = true)
    {
        mIndex = index;
        gameObject.SetActive(isShow);
        mPhotoImage.texture = null;
        if (_data != null)
        {
            data = _data;
            if (!string.IsNullOrEmpty(data.pre_imgurl))
            {
                // The texture arrives later through DownImageEnd.
                DynamicIconMgr.Instance.DownImage(data.pre_imgurl, DownImageEnd);
            }
        }
        mClickBtn.gameObject.SetActive(_data != null);
    }

    void DownImageEnd(Object tex)
    {
        mPhotoImage.texture = (Texture2D)tex;
    }

    public Text mAddPhotoBtn_text;
    public void RefreshLanguage()
    {
        mAddPhotoBtn_text.text = LanguageTextManager.GetString("IDS_FRIEND_PHOTO_UPLOAD");
    }
}

/// <summary>
/// Field names must match the JSON keys, since LitJson's JsonMapper maps members by name.
/// </summary>
public class PhotoData
{
    public string albumid;
    public string imgurl;
    public string pre_imgurl;
    public string avatar_status;
}

public class PhotoList
{
    public string status;
    public List<PhotoData> data;
    public int error_code;
}


/// <summary>
/// Upload reply payload; AddPhotoJsonCallBack converts it into a PhotoData.
/// </summary>
public class AddPhotoData
{
    public int albumId;
    public string address;
    public string smalladdress;
    public string avatar_status;
}


public class AddPhotoList
{
    public string status;
    public AddPhotoData data;
    public int error_code;
}

public class PhotoPlane : MonoBehaviour
{
    /// <summary>
    /// Slot count; mPhotoItems is sized from it once in Init.
    /// </summary>
    public int mMaxPhotoNum = 8;
    public GameObject mZanBtn;
    public GameObject mViewPhotoBtn;
    public GameObject mDeletePhotoBtn;
    public Text mNotPhotoTip_text;

    public Text mPhotoNumText;
    public Text mZanText;
    public Text mViewPhotoNumText;
    
    public RawImage mBigPhoto;
    public RectTransform mSelectBgTrans;

    public LoadingImgContent mLoadingImage;

    PhotoList mPhotoList;

    public RectTransform mChlidRoot;
    public GameObject mPrefabeItem;
    PhotoItem[] mPhotoItems;

    bool mIsSelf;
    /// <summary>
    /// Album id of the photo being deleted, kept so the delete reply can locate it by id.
    /// </summary>
    string mDeleteAlbumid;
    /// <summary>
    /// Selected photo index, -1 when none; it indexes both mPhotoList.data and mPhotoItems.
    /// </summary>
    int mSelectItemIndex;

    GridLayoutGroup mGridLayoutGroup;

    /// <summary>
    /// Must run before Open and RefreshLanguage, which use mPhotoItems and mGridLayoutGroup.
    /// </summary>
    public void Init()
    {
        MyUIEventListener.AddEventLister(mZanBtn, my_UiEventType.click, OnZanBtn);
        MyUIEventListener.AddEventLister(mViewPhotoBtn, my_UiEventType.click, OnViewPhotoBtn);
        MyUIEventListener.AddEventLister(mDeletePhotoBtn, my_UiEventType.click, OnDeletePhotoBtn);

        mPhotoItems = new PhotoItem[mMaxPhotoNum];
        for (int i = 0; i < mMaxPhotoNum; i++)
        {
            GameObject item = GameObject.Instantiate(mPrefabeItem);
            item.name = "photoItme" + i;
            item.transform.SetParent(mChlidRoot, false);
            mPhotoItems[i] = item.GetComponent<PhotoItem>();
            item.SetActive(true);
        }
        mPrefabeItem.SetActive(false);

        mGridLayoutGroup = mChlidRoot.GetComponent<GridLayoutGroup>();
        mGridLayoutGroup.constraintCount = mMaxPhotoNum;
    }

    void OnZanBtn(GameObject go)
    { 
    }

    void OnViewPhotoBtn(GameObject go)
    { 
    }

    void OnDeletePhotoBtn(GameObject go)
    {
        ComonTipUI ui = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip);
        ui.Open(LanguageTextManager.GetString("IDS_FRIEND_PHOTO_DELETEWARNING"),
            LanguageTextManager.GetString("IDS_FRIEND_PHOTO_DELETE_SUREBTN"),
            LanguageTextManager.GetString("IDS_FRIEND_PHOTO_DELETE_CANCLEBTN"),
            LanguageTextManager.GetString("IDS_FRIEND_PHOTO_DELETE_TITLE"));
        // On confirm, the selected photo's album id is remembered and deletion requested;
        // DeletePhotoJsonCallBack closes the loading image.
        ui.mEndCallBack = (bool isOk) => 
        { 
            if(isOk)
            {
                PhotoData data = mPhotoList.data[mSelectItemIndex];
                mLoadingImage.Open(null);
                mDeleteAlbumid = data.albumid;
                MySkyNet.DeleteAlbumPhoto(mDeleteAlbumid);
            }
        };
        MySkyNet.OnDlogCustomEvent("personinfo-deletephoto-click",string.Empty,string.Empty,string.Empty);
    }

    void RefreshBigPhoto(object obj)
    {
        // Index -1 means no selection and clears the big photo.
        mSelectItemIndex = (int)obj;
        if (mSelectItemIndex != -1)
        {
            PhotoData data = mPhotoList.data[mSelectItemIndex];
            DynamicIconMgr.Instance.DownImage(data.imgurl, (UnityEngine.Object tex) =>
            {
                // The download finishes later, so the texture is applied only if the same photo is
                // still at the selected index; a late download cannot overwrite a newer selection.
                if (mPhotoList != null && mSelectItemIndex >= 0 && mSelectItemIndex < mPhotoList.data.Count && mPhotoList.data[mSelectItemIndex] == data)
                    mBigPhoto.texture = (Texture2D)tex;
            });
            // The selection background is moved under the selected slot.
            mSelectBgTrans.SetParent(mPhotoItems[mSelectItemIndex].transform, false);
            mSelectBgTrans.position = mPhotoItems[mSelectItemIndex].transform.position;
        }
        else
        {
            mBigPhoto.texture = null;
        }
        // E.g. the second of five photos shows 2/5.
        mPhotoNumText.text = mSelectItemIndex == -1 ? "0/0" : string.Empty + (mSelectItemIndex + 1) + "/" + mPhotoList.data.Count;
        // Delete is offered only on one's own album with photos, and not for the first photo
        // (index 0).
        mDeletePhotoBtn.gameObject.SetActive( mIsSelf && mPhotoList != null && mPhotoList.data.Count > 0 && mSelectItemIndex!=0);
    }

    void RefreshListUI()
    {
        int photoCount = mPhotoList == null ? 0 : mPhotoList.data.Count;
        int i = 0;
        for (; i < photoCount; i++)
        {
            mPhotoItems[i].Refresh(i, mPhotoList.data[i]);
            mPhotoItems[i].SetAddBtn(false);
        }
        // Only the first empty slot can be shown, and only on one's own album, where it carries
        // the add button; e.g. 3 photos of 8 show slots 0-2 with photos, slot 3 as add, slots 4-7
        // hidden.
        bool isShow = mIsSelf;
        for (; i < mMaxPhotoNum; i++)
        {
            mPhotoItems[i].Refresh(i, null, isShow);
            mPhotoItems[i].SetAddBtn(mIsSelf && isShow);
            isShow = false;
        }

        // Height counts each visible slot as a row: the photos plus one for the add slot when own
        // and not full. E.g. 3 own photos give 4 rows of cellSize.y, 3 spacings and the top
        // padding.
        int rowNum = 0;
        if (mPhotoList != null)
        {
            rowNum = mPhotoList.data.Count;
            if (mIsSelf)
            {
                rowNum = mPhotoList.data.Count >= mMaxPhotoNum ? rowNum : mPhotoList.data.Count + 1;
            }
        }
        mChlidRoot.sizeDelta = new Vector2(0, rowNum * mGridLayoutGroup.cellSize.y + (rowNum - 1) * mGridLayoutGroup.spacing.y + mGridLayoutGroup.padding.top);
    }

    void RefresUI()
    {
        int count = mPhotoList == null ? 0 : mPhotoList.data.Count;
        // Keeps the selection if still in range, else falls back to the first photo, or -1 for an
        // empty list; e.g. after deleting the last of 5 photos while index 4 was selected,
        // selection moves to 0.
        int selectIndex = mSelectItemIndex > count - 1 ? -1 : mSelectItemIndex;
        if (selectIndex == -1)
        {
            selectIndex = count > 0 ? 0 : -1;
        }
        mSelectBgTrans.gameObject.SetActive(count > 0);
        mNotPhotoTip_text.gameObject.SetActive(count <= 0);
        RefreshBigPhoto(selectIndex);
        RefreshListUI();
    }


    void DownloadPhotoJsonCallBack(string josn)
    {
        mLoadingImage.Close();
        // The SDK reports failure as the string "false"; then the previous mPhotoList stays and
        // the panel redraws from it.
        if (josn != "false")
        {
            mPhotoList = JsonMapper.ToObject<PhotoList>(josn);
            for (int i = 0; i < mPhotoList.data.Count; i++)
            {
                // URLs are switched from http to https before any download uses them.
                mPhotoList.data[i].imgurl = mPhotoList.data[i].imgurl.Replace("http://", "https://");
                mPhotoList.data[i].pre_imgurl = mPhotoList.data[i].pre_imgurl.Replace("http://", "https://");
            }
        }

        mNotPhotoTip_text.text = mIsSelf ? LanguageTextManager.GetString("IDS_FRIEND_PHOTO_SELFNOPHOTO") : LanguageTextManager.GetString("IDS_FRIEND_PHOTO_FRIENDNOPHOTO");
        RefresUI();
    }

    void AddPhotoJsonCallBack(string josn)
    {
        // Runs only on success; a failed upload leaves the album unchanged.
        if (josn != "false")
        {
            AddPhotoList list = JsonMapper.ToObject<AddPhotoList>(josn);

            PhotoData newData = new PhotoData();
            
            newData.albumid = list.data.albumId.ToString();
            newData.imgurl = list.data.address.Replace("http://", "https://");
            newData.pre_imgurl = list.data.smalladdress.Replace("http://", "https://");
            newData.avatar_status = list.data.avatar_status;
            // The upload reply is appended locally instead of reloading the list; an empty list
            // is created if none was loaded.
            if (mPhotoList == null)
            {
                mPhotoList = new PhotoList();
                mPhotoList.data = new List<PhotoData>();
            }
            mPhotoList.data.Add(newData);
            RefresUI();
			MySkyNet.OnDlogCustomEvent("personinfo-uploadphoto-success",string.Empty,string.Empty,string.Empty);
        }
    }

    void DeletePhotoJsonCallBack(string josn)
    {
        mLoadingImage.Close();
        if (josn != "false")
        {
            // Located by album id rather than by the selected index; if it is not found, nothing
            // changes and no success event is logged.
            int deletIndex = mPhotoList.data.FindIndex(p => p.albumid == mDeleteAlbumid);
            if (deletIndex != -1)
            {
                mPhotoList.data.RemoveAt(deletIndex);
                RefresUI();
				MySkyNet.OnDlogCustomEvent("personinfo-deletephoto-success",string.Empty,string.Empty,string.Empty);
            }
        }
    }

    void GetOpenId(object obj)
    {
        // Second loading step: the open id answered for AskPlayerToOpenId starts the photo
        // download.
        string openID = (string)obj;
        MySkyNet.DownloadPhoto(openID);
    }

    public void Open(ulong playerId)
    {
        gameObject.SetActive(true);
        mLoadingImage.Open(null);
        EventManager.Instance.RegisteEvent(EventType.RefreshBigPhoto, RefreshBigPhoto);
        EventManager.Instance.RegisteEvent(EventType.RefreshPlayerToOpenId, GetOpenId);
        // These delegates are added on every Open, so each Open needs a matching Close or the
        // callbacks run more than once.
        SkyNetSDKController.DownloadPhotoJson += DownloadPhotoJsonCallBack;
        SkyNetSDKController.AddPhotoJson += AddPhotoJsonCallBack;
        SkyNetSDKController.DeletePhotoJson += DeletePhotoJsonCallBack;

        // Own album when the id matches the local player's mAwardPlayerID; this enables the upload
        // slot and the delete button.
        mIsSelf = (playerId == GlobalData.playerData.mAwardPlayerID);
        // Reset so the first RefresUI selects photo 0, or none for an empty album.
        mSelectItemIndex = -1;
        EventManager.Instance.TriggerEvent(EventType.AskPlayerToOpenId, playerId);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        SkyNetSDKController.DownloadPhotoJson -= DownloadPhotoJsonCallBack;
        SkyNetSDKController.AddPhotoJson -= AddPhotoJsonCallBack;
        SkyNetSDKController.DeletePhotoJson -= DeletePhotoJsonCallBack;
        EventManager.Instance.RemoveEventHandel(EventType.RefreshPlayerToOpenId,GetOpenId);
        EventManager.Instance.RemoveEventHandel(EventType.RefreshBigPhoto, RefreshBigPhoto);
    }

    public void Clear()
    {
        // Nothing is cached before the first successful load or upload.
        if (mPhotoList == null)
            return;
        for (int i = 0; i < mPhotoList.data.Count;i++)
        {
            PhotoData data = mPhotoList.data[i];
            if (!string.IsNullOrEmpty(data.imgurl))
            {
                DynamicIconMgr.Instance.RemoveImage(data.imgurl);
            }
            if (!string.IsNullOrEmpty(data.pre_imgurl))
            {
                DynamicIconMgr.Instance.RemoveImage(data.pre_imgurl);
            }
        }
        // Both cached images of every photo are removed above, and dropping the list makes the
        // next load start empty.
        mPhotoList = null;
    }

    public Text mPhotoTitle_text;
    public void RefreshLanguage()
    {
        mPhotoTitle_text.text = LanguageTextManager.GetString("IDS_FRIEND_PHOTO_TITLE");
        // Needs Init to have created the slots.
        for (int i = 0; i < mMaxPhotoNum; i++ )
        {
            mPhotoItems[i].RefreshLanguage();
        }
    }

}
