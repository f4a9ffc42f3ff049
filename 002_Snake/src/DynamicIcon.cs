/*
 * Shows an icon that may be a Sprite or a Texture2D, with a spinner while no icon is given.
 * SetIcon applies a non-null object at once. A null object turns on the spinner and sets a pending
 * flag instead. Update then applies the stored object once the flag is set and the object is
 * present.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicIcon : MonoBehaviour
{
    public Image mIcon;
    public RawImage mRawIcon;
    public GameObject mMaskRawImage;
    public uTools.uTweenRotation mTr;

    bool isRawImage;
    bool isUpdate = false;
    Object texture;


    void UpdateIcon()
    {
        if (isUpdate && texture != null)
        {
            if (isRawImage)
            {
                mRawIcon.texture = texture as Texture2D;
            }
            else
            {
                mIcon.sprite = texture as Sprite;
            }
            isUpdate = false;
            mTr.gameObject.SetActive(false);
        }

    }

    public void SetIcon(Object _texture)
    {
        // A Texture2D goes to the masked RawImage, and anything else is treated as a Sprite. Null
        // counts as not raw, so the Image branch is shown.
        isRawImage = _texture as Texture2D != null ? true : false;
        texture = _texture;
        if (texture == null)
        {
            isUpdate = true;
            mTr.gameObject.SetActive(true);
            mTr.Play(true);
        }
        else
        {
            if (isRawImage)
            {
                mRawIcon.texture = texture as Texture2D;
            }
            else
            {
                mIcon.sprite = texture as Sprite;
            }
            mTr.gameObject.SetActive(false);
        }

        mMaskRawImage.SetActive(isRawImage);
        mIcon.gameObject.SetActive(!isRawImage);
    }

    /// <summary>
    /// Polls every frame; UpdateIcon does nothing unless both the pending flag and a stored object
    /// are set.
    /// </summary>
    private void Update()
    {
        UpdateIcon();
    }
}
