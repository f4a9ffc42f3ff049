// Stand-in for the inline-sprite rich text plug-in (a Unity UI add-on): a Text whose
// <a href=...>...</a> links can be clicked; a click raises onHrefClick with the href of the
// first link in the text.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class InlieText : Text, IPointerClickHandler
{
    public class HrefClickEvent : UnityEvent<string> { }

    static readonly Regex s_hrefRegex = new Regex(@"<a href=([^>\n\s]+)>(.*?)(</a>)", RegexOptions.Singleline);

    public HrefClickEvent onHrefClick = new HrefClickEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        Match match = s_hrefRegex.Match(text ?? string.Empty);
        if (match.Success)
        {
            onHrefClick.Invoke(match.Groups[1].Value);
        }
    }
}
