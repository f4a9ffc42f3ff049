/*
 * Sign-in reward cell: Open fills the inherited item cell and its day label, and SignIn shows the
 * inherited lock object when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInContent : CommonItemEx
{
    public Text m_dayTxt;
    public void Open(int day, uint itemId, uint count, bool isSign, bool isShowNumText = true, bool showText=false,bool isApplySize = false)
    {
        base.Open(itemId, count, isSign, isShowNumText, showText, isApplySize);
        m_dayTxt.text = day.ToString();
    }

    public void SignIn()
    {
        if (mLockObj != null)
        {
            mLockObj.SetActive(true);
        }
    }

}
