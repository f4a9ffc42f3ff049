/*
 * Shows a panel with the localized text for a given string id, and hides it on Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleTipUI : MonoBehaviour
{
    public Text mTip_Text;
    public void Open(string ids)
    {
        this.gameObject.SetActive(true);
        mTip_Text.text = LanguageTextManager.GetString(ids);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
