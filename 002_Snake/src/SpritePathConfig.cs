/*
 * Lists asset paths of sprites under Sprites/Other: sex icons, large buttons in four colours, and
 * the merge done and merge progress images. The paths carry no extension and keep the exact case
 * of the asset names.
 */
using UnityEngine;

public static class SpritePathConfig
{
    public static readonly string FEMALE_SEX_ICON = "Sprites/Other/FemaleSexIcon";
    public static readonly string MALE_SEX_ICON = "Sprites/Other/MaleSexIcon";

    public static readonly string GRAYBIGBTN = "Sprites/Other/grayBigBtn";
    public static readonly string GREENBIGBTN = "Sprites/Other/greenBigBtn";
    public static readonly string ORANGEBIGBTN = "Sprites/Other/orangeBigBtn";
    public static readonly string YELLOWBIGBTN = "Sprites/Other/yellowBigBtn";
    public static readonly string MERGEDONE = "Sprites/Other/merge_done";
    public static readonly string MERGEPROGRESS = "Sprites/Other/merge_progress";
}
