// Stand-in for the inline-sprite rich text plug-in (a Unity UI add-on): the text that also
// shows sprites inline (none are drawn here); its links are clicked as InlieText's are.
public class InlieSpriteText : InlieText
{
}
