/*
 * Fixed int identifiers for the red, yellow and blue teams.
 */
using UnityEngine;

public static class TeamColorConfig
{
    public static readonly int TEAM_RED_ID = 30001;
    public static readonly int TEAM_YELLOW_ID = 30003;
    public static readonly int TEAM_BLUE_ID = 30006;

}
