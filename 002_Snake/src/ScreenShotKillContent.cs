/*
 * Fills and shows a kill-screenshot card. Refresh writes the area, kill count, player name and
 * player icon, and Open shows only the kill plane picked by the kill kind before activating the
 * card.
 */
using Snake.GameLogic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShotKillContent : MonoBehaviour
{
    public Image mDefultIcon;
    public Renderer mDynamicIcon;
    public Text mNameText;
    public Text mAreaText;
    public Text mKillText;

    public GameObject[] mKillPlanes;
    public void Refresh(uint area,uint killNum)
    {
        mAreaText.text = "" + area;
        mKillText.text = "" + killNum;
        mNameText.text = GlobalData.playerData.mName;
        // A default icon goes to the UI Image as a sprite, and an other icon goes onto the
        // renderer's main texture; any other icon type leaves both visibilities unchanged.
        if (GlobalData.playerData.mCurrentIconType == IconType.defult)
        {
            mDefultIcon.gameObject.SetActive(true);
            mDynamicIcon.gameObject.SetActive(false);

            this.mDefultIcon.sprite = GlobalData.playerData.GetIconTexture() as Sprite;
        }
        else if (GlobalData.playerData.mCurrentIconType == IconType.other)
        {
            this.mDefultIcon.gameObject.SetActive(false);
            this.mDynamicIcon.gameObject.SetActive(true);
            this.mDynamicIcon.material.SetTexture("_MainTex", GlobalData.playerData.GetIconTexture() as Texture2D);
        }
    }

    public void Open(GameOverShareUIController.eKill ek)
    {
        for (int i=0;i< mKillPlanes.Length;i++)
        {
            this.mKillPlanes[i].SetActive(false);
        }
        // The enum value is used as the array index, so mKillPlanes must hold one plane per kill
        // kind, in the same order.
        this.mKillPlanes[(int)ek].SetActive(true);
        this.gameObject.SetActive(true);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
