/*
 * Unity component that tags a scene object with the id of its owner and its team, starting at
 * team_none.
 */
using UnityEngine;


public class GameRenderObj : MonoBehaviour
{
    private ulong m_OwnerId;
    public ulong OwnerId
    {
        get { return m_OwnerId; }
        set { m_OwnerId = value; }
    }

    private TeamID m_teamId = TeamID.team_none;
    public TeamID TeamID
    {
        get { return m_teamId; }
        set { m_teamId = value; }
    }
}
