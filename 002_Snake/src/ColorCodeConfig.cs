/*
 * Keeps Unity rich-text colour tags as strings for building coloured text: an opening tag such as
 * INGAMEUI_CONTENT_YELLOW goes before the text and COLOR_END after it. Hex values read RRGGBBAA.
 */
using UnityEngine;

public static class ColorCodeConfig
{
    public static readonly string COLOR_END = "</color>";
    public static readonly string INGAMEUI_CONTENT_YELLOW = "<color=#E8DDB5FF>";
    public static readonly string INGAMEUI_CONTENT_BLUE = "<color=#80C4DCFF>";
    public static readonly string GAMEOVER_ENEMY_NAME = "<color=#EC4B74FF>";

    public static readonly string NEWPLAYER_GUIDE_TXT_HIGH = "<color=#f8693fff>";
    public static readonly string NEWPLAYER_GUIDE_TXT_NORMAL = "<color=#336878ff>";

    public static readonly string ROOMCHAT_GUIDE_TXT_COINNOTNEEDRED = "<color=#F83F3FFF>";
    public static readonly string ROOMCHAT_GUIDE_TXT_COINNEEDRED = "<color=#FFFFFFFF>";
}
