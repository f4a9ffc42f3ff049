/*
 * Rewarded-video ad slot identifiers for free diamonds and double share awards.
 */
using UnityEngine;

public static class VideoBlockIDConfig
{
    public static readonly string FREE_DIAMOND = "YOUR_FREE_DIAMOND_VIDEO_BLOCK_ID";
    public static readonly string SHARE_DOUBLE_AWARD = "YOUR_SHARE_DOUBLE_AWARD_VIDEO_BLOCK_ID";

}
