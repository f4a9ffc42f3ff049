/*
 * Holds the client's fixed UI colours as static readonly fields, grouped by screen: in-game
 * ranking and content, item panels, the new-player guide, network delay, the minimap, countdown,
 * mail, rank lists, general text and team battle. The fields are readonly rather than const
 * because Color and Color32 are structs, and C# cannot declare those as constants, so each one is
 * built once when the class is first used.
 */
using UnityEngine;

public static class ColorConfig
{
    /// <summary>
    /// Channels are floats from 0 to 1, so each byte value is divided by 255f. Without the f,
    /// integer division would turn 222 / 255 into 0. Rank 1 is (1, about 0.871, 0), and the
    /// three-argument constructor leaves alpha at 1.
    /// </summary>
    public static readonly Color INGAMEUI_RANK1 = new Color(1, 222 / 255f, 0);
    public static readonly Color INGAMEUI_RANK2 = new Color(247 / 255f, 169 / 255f, 0);
    public static readonly Color INGAMEUI_RANK3 = new Color(218 / 255f, 114 / 255f, 2 / 255f);
    /// <summary>
    /// Ranks 4 to 10 share colours in bands of two, two and three places, darkening from (129, 198,
    /// 222) to (65, 98, 123) out of 255.
    /// </summary>
    public static readonly Color INGAMEUI_RANK4TO5 = new Color(129 / 255f, 198 / 255f, 222 / 255f);
    public static readonly Color INGAMEUI_RANK6TO7 = new Color(103 / 255f, 158 / 255f, 182 / 255f);
    public static readonly Color INGAMEUI_RANK8TO10 = new Color(65 / 255f, 98 / 255f, 123 / 255f);
    public static readonly Color INGAMEUI_WHITE = new Color(1, 1, 1);
    public static readonly Color INGAMEUI_POOLBLUE = new Color(184 / 255f, 231 / 255f, 252 / 255f);
    public static readonly Color INGAMEUI_CONTENT_GREY = new Color(243 / 255f, 236 / 255f, 206 / 255f);
    public static readonly Color INGAMEUI_CONTENT_YELLOW = new Color(233 / 255f, 221 / 255f, 181 / 255f);
    /// <summary>
    /// Has the same channel values as INGAMEUI_RANK4TO5, but the two are separate fields, so
    /// changing one leaves the other as it is.
    /// </summary>
    public static readonly Color INGAMEUI_CONTENT_BLUE = new Color(129 / 255f, 198 / 255f, 222 / 255f);
    public static readonly Color INGAMEUI_CONTENT_GREEN = new Color(161 / 255f, 229 / 255f, 22 / 255f);

    public static readonly Color ITEM_CHARACTERBODY_TITLE_BG_GET = new Color(0 / 255f, 131 / 255f, 113 / 255f);
    public static readonly Color ITEM_CHARACTERBODY_TITLE_BG_USE = new Color(246 / 255f, 229 / 255f, 87 / 255f);
    public static readonly Color ITEM_CHARACTERBODY_TITLE_TEXT_USE = new Color(131 / 255f, 70 / 255f, 1 / 255f);

    public static readonly Color NEWPLAYER_GUIDE_POINT_ACTIVE = new Color(248 / 255f, 105 / 255f, 63 / 255f);
    public static readonly Color NEWPLAYER_GUIDE_POINT_HIDE = new Color(90 / 255f, 152 / 255f, 171 / 255f);

    /// <summary>
    /// Low, mid and high delay map to green, amber and pink.
    /// </summary>
    public static readonly Color INGAMEUI_DELAY_LOW = new Color(161 / 255f, 229 / 255f, 22 / 255f);
    public static readonly Color INGAMEUI_DELAY_MID = new Color(245 / 255f, 182 / 255f, 28 / 255f);
    public static readonly Color INGAMEUI_DELAY_HIGH = new Color(255 / 255f, 91 / 255f, 133 / 255f);
    /// <summary>
    /// Minimap values stay as Color32 bytes. The background's alpha of 180 out of 255 makes it
    /// about 71% opaque, while the other entries are fully opaque.
    /// </summary>
    public static readonly Color32 MINIMAP_BG = new Color32(44, 64, 95, 180);
    public static readonly Color32 MINIMAP_HAS_OWNER = new Color32(69, 111, 156, 255);
    public static readonly Color32 MINIMAP_MAIN_PLAYER = new Color32(127, 175, 93, 255);

    /// <summary>
    /// From here on, colours are written as Color32 bytes and cast to Color, which divides each
    /// channel by 255, so 209 becomes about 0.820.
    /// </summary>
    public static readonly Color COUNTDOWN_TEXT_COLOR_RED = (Color)new Color32(209, 61, 61, 255);

    public static readonly Color EMAIL_READBG_READCOLOR = (Color)new Color32(181, 231, 252, 255);
    public static readonly Color EMAIL_READBG_UNREADCOLOR = (Color)new Color32(255, 233, 142, 255);

    public static readonly Color EMAIL_BG_READCOLOR = (Color)new Color32(243, 253, 255, 255);
    public static readonly Color EMAIL_BG_UNREADCOLOR = (Color)new Color32(255, 251, 231, 255);

    public static readonly Color RANK_CONTENT_OTHER_BOTTOM = (Color)new Color32(255, 253, 254, 255);
    public static readonly Color RANK_CONTENT_OTHER_TOP = (Color)new Color32(184, 231, 252, 255);

    public static readonly Color RANK_CONTENT_SELF_BOTTOM = (Color)new Color32(255, 245, 196, 255);
    public static readonly Color RANK_CONTENT_SELF_TOP = (Color)new Color32(255, 233, 126, 255);

    public static readonly Color RANK_CONTENT_NAME_ORANGE = (Color)new Color32(234, 145, 27, 255);

    public static readonly Color COMMON_SHALLOW_BLUE = (Color)new Color32(90, 152, 171, 255);
    public static readonly Color COMMON_DEEP_BLUE = (Color)new Color32(51, 104, 120, 255);
    public static readonly Color COMMON_GREEN = (Color)new Color32(30, 106, 0, 255);
    public static readonly Color COMMON_BROWN = (Color)new Color32(131, 70, 1, 255);
    public static readonly Color COMMON_GARY = (Color)new Color32(80, 80, 80, 255);
    public static readonly Color COMMON_ORANGE = (Color)new Color32(80, 18, 0, 255);
    /// <summary>
    /// Shares its channel values with COMMON_BROWN.
    /// </summary>
    public static readonly Color COMMON_YELLOW = (Color)new Color32(131, 70, 1, 255);
    public static readonly Color COMMON_CLAY = (Color)new Color32(130, 74, 2, 255);

    //Team Battle
    public static readonly Color TEAM_BATTLE_TEAM_RED = (Color)new Color32(255, 107, 107, 255);
    /// <summary>
    /// Team colours come in two sets: these lighter Color values, and the darker MINIMAP_TEAM
    /// Color32 values below, each for red, yellow and blue.
    /// </summary>
    public static readonly Color TEAM_BATTLE_TEAM_YELLOW = (Color)new Color32(255, 255, 148, 255);
    public static readonly Color TEAM_BATTLE_TEAM_BLUE = (Color)new Color32(148, 155, 255, 255);

    public static readonly Color32 MINIMAP_TEAM_RED = new Color32(160, 68, 52, 255);
    public static readonly Color32 MINIMAP_TEAM_YELLOW = new Color32(168, 137, 30, 255);
    public static readonly Color32 MINIMAP_TEAM_BLUE = new Color32(31, 113, 149, 255);
    
}
