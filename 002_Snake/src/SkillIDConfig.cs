/*
 * Fixed uint identifiers for the speed-up, invisible and team order skills.
 */
using UnityEngine;

public static class SkillIDConfig
{
    public static readonly uint SPEED_UP = 60002;
    public static readonly uint INVISIBLE = 60001;
    public static readonly uint TEAMORDER = 70001;
}
