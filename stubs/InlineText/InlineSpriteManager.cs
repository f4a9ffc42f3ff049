// Stand-in for the inline-sprite rich text plug-in (a Unity UI add-on): the manager of the
// inline-sprite texts under it. SaveTextfor keeps the current text of each of them.
using System.Collections.Generic;
using UnityEngine;

public class InlineSpriteManager : MonoBehaviour
{
    Dictionary<InlieSpriteText, string> m_savedTexts = new Dictionary<InlieSpriteText, string>();

    public void SaveTextfor()
    {
        m_savedTexts.Clear();
        foreach (InlieSpriteText inlineText in GetComponentsInChildren<InlieSpriteText>(true))
        {
            m_savedTexts[inlineText] = inlineText.text;
        }
    }
}
