/*
 * Lists asset paths of UI content pieces, such as rank rows and item entries, under a shared
 * UI/Content folder, written with forward slashes and no file extension.
 */
using UnityEngine;

public static class UIContentPathConfig
{
    public static readonly string INGAME_RANK_CONTENT = "UI/Content/InGameRankContent";
    public static readonly string ITEM_CHARACTERBODY_CONTENT = "UI/Content/CharacterBodyContent";
    public static readonly string ITEM_CHARACTERHEAD_CONTENT = "UI/Content/CharacterHeadContent";
    public static readonly string ITEM_COLOR_CONTENT = "UI/Content/ColorContent";

    public static readonly string RANK_CONTENT = "UI/Content/RankContent";
    public static readonly string ITEM_CHARACTER_CONTENT = "UI/Content/CharacterItemContent";
}
