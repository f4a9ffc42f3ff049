/*
 * Keeps the client's per-cell map state for a match: who owns each cell's region and whose body
 * stands on it. Free-for-all mode uses a single-occupant MapBlock grid plus a snapshot grid. Team
 * mode uses a TeamMatchMapBlock grid, where a cell has one team region and any number of stacked
 * bodies. InitMap must run first; it fixes the mode and allocates only that mode's grids, and
 * every later call reads the stored mode to pick a grid. Minimap colours come from the same state:
 * free mode colours by owner, team mode by team.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One free-mode cell: region ownership and a single body occupant are tracked independently, each
/// with its own flag, owner id and colour.
/// </summary>
public class MapBlock
{
    public bool m_hasOwner;
    public ulong m_regionOwnerId;
    public bool m_hasBodyOn;
    public ulong m_bodyOwnerId;
    public HSVData m_regionHSVData;
    public HSVData m_bodyHSVData;
    public bool m_invisible;
    public GameObject m_bodyPrefab;

    public MapBlock()
    {

    }
    /// <summary>
    /// Field-by-field copy; HSVData and the prefab are reference types, so the copy points at the
    /// same objects as the source.
    /// </summary>
    public void Copy(MapBlock block)
    {
        m_hasOwner = block.m_hasOwner;
        m_regionOwnerId = block.m_regionOwnerId;
        m_hasBodyOn = block.m_hasBodyOn;
        m_bodyOwnerId = block.m_bodyOwnerId;
        m_regionHSVData = block.m_regionHSVData;
        m_bodyHSVData = block.m_bodyHSVData;
        m_invisible = block.m_invisible;
        m_bodyPrefab = block.m_bodyPrefab;
    }

    /// <summary>
    /// Resets only the ownership flags and ids; colours, invisibility and prefab keep their old
    /// values, so readers must check m_hasOwner and m_hasBodyOn before trusting them.
    /// </summary>
    public void Clear()
    {
        m_hasOwner = false;
        m_regionOwnerId = 0;
        m_hasBodyOn = false;
        m_bodyOwnerId = 0;
    }
}

public class TeamBodyGroup
{
    public TeamID m_teamID;
    public ulong m_OwnerId;
    public bool m_invisible;
    public HSVData m_hsvData;
    public GameObject m_bodyPrefab;
    public TeamBodyGroup()
    {
    }

}

public class TeamRegionGroup
{
    public HSVData m_hsvData;
    public TeamID m_teamID = TeamID.team_none;
    public TeamRegionGroup()
    {

    }
}


/// <summary>
/// Team-mode cell: one team region plus a list of bodies from several players.
/// </summary>
public class TeamMatchMapBlock
{
    public List<TeamBodyGroup> m_bodyGroupList = new List<TeamBodyGroup>();
    public TeamRegionGroup m_teamRegionGroup = new TeamRegionGroup();
    public TeamMatchMapBlock()
    {
    }


    /// <summary>
    /// Removes only the first entry with that owner; AddTeamBodyForPlayer never adds a user twice
    /// to one cell, so there is at most one.
    /// </summary>
    public void RemoveBodyByUserId(ulong userId)
    {
        for (int i = 0; i < m_bodyGroupList.Count; i++)
        {
            if (m_bodyGroupList[i].m_OwnerId == userId)
            {
                m_bodyGroupList.RemoveAt(i);
                return;
            }
        }
    }

    public bool IsBodyContainsUser(ulong userID)
    {
        for (int i = 0; i < m_bodyGroupList.Count; i++)
        {
            if (m_bodyGroupList[i].m_OwnerId == userID)
            {
                return true;
            }
        }
        return false;
    }

    public TeamBodyGroup GetTeamBodyByUserId(ulong userID)
    {
        for (int i = 0; i < m_bodyGroupList.Count; i++)
        {
            if (m_bodyGroupList[i].m_OwnerId == userID)
            {
                return m_bodyGroupList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Chooses the single body to display: the local player's if present, else the last one in the
    /// list, which is the most recently added; null when the cell is empty.
    /// </summary>
    public TeamBodyGroup GetShowBodyGroup()
    {
        //取出自己的body
        for (int i = 0; i < m_bodyGroupList.Count; i++)
        {
            if (m_bodyGroupList[i].m_OwnerId == NetWorkManager.onlyUserName)
            {
                return m_bodyGroupList[i];
            }
        }
        //如果没有自己的body则取最后一个
        if (m_bodyGroupList.Count > 0)
        {
            return m_bodyGroupList[m_bodyGroupList.Count - 1];
        }

        return null;
    }

}



public class MapDataManager
{
    /// <summary>
    /// Width and height stay -1 until InitMap, so every bounds check rejects all coordinates before
    /// initialisation.
    /// </summary>
    private int m_width = -1;
    private int m_height = -1;
    private MapBlock[,] m_blocks;
    /// <summary>
    /// Snapshot of m_blocks filled by SaveRecordMap and read through GetRecordMapData; it exists
    /// only in free mode.
    /// </summary>
    private MapBlock[,] m_recordBlocks;
    private TeamMatchMapBlock[,] m_teamMatchBlocks;
    private GameMode m_currentGameMode;
    public MapDataManager() 
    {
    }

    /// <summary>
    /// Modes other than the two handled here allocate no grid at all, and any later grid access
    /// then dereferences null.
    /// </summary>
    public void InitMap(int width, int height, GameMode mode)
    {
        m_currentGameMode = mode;
        m_width = width;
        m_height = height;
        if (m_currentGameMode == GameMode.FreeMode)
        {
            InitFreeModeMap();
        }
        else if (m_currentGameMode == GameMode.TeamBattleMode)
        {
            InitTeamMapData();
        }
    }

    public void InitFreeModeMap()
    {
        m_blocks = new MapBlock[m_width, m_height];
        m_recordBlocks = new MapBlock[m_width, m_height];
        for (int i = 0; i < m_width; ++i)
        {
            for (int j = 0; j < m_height; ++j)
            {
                m_blocks[i, j] = new MapBlock();
                m_recordBlocks[i, j] = new MapBlock();
            }
        }
    }

    public void InitTeamMapData()
    {
        m_teamMatchBlocks = new TeamMatchMapBlock[m_width, m_height];

        for (int x = 0; x < m_width; ++x)
        {
            for (int y = 0; y < m_height; ++y)
            {
                m_teamMatchBlocks[x, y] = new TeamMatchMapBlock();
            }
        }
    }

    //清除所有信息
    public void ClearData()
    {
        m_blocks = null;
        m_recordBlocks = null;
        m_teamMatchBlocks = null;
    }

    /// <summary>
    /// Claiming a cell for a team wipes every body on it, whichever team those bodies belong to.
    /// </summary>
    public void AddRegionForTeam(Coordinate cod, TeamID teamID, HSVData data)
    {
        TeamMatchMapBlock block = m_teamMatchBlocks[cod.x, cod.y];
        block.m_teamRegionGroup.m_teamID = teamID;
        block.m_teamRegionGroup.m_hsvData = data;
        block.m_bodyGroupList.Clear();
    }

    public void RemoveRegionForTeam(Coordinate cod, TeamID teamID)
    {
        TeamMatchMapBlock block = m_teamMatchBlocks[cod.x, cod.y];
        if (block.m_teamRegionGroup.m_teamID == teamID)
        {
            block.m_teamRegionGroup.m_teamID = TeamID.team_none;
            block.m_teamRegionGroup.m_hsvData = null;
        }
    }

    public void AddBodyForTeamPlayer(Coordinate cod, TeamID teamId, ulong userId, bool invisible, HSVData data, GameObject prafab)
    {
        if (cod.x < 0 || cod.x >= m_width || cod.y < 0 || cod.y >= m_height)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "add body out index");
            return;
        }
        TeamMatchMapBlock block = m_teamMatchBlocks[cod.x, cod.y];
        if (block.m_teamRegionGroup.m_teamID == teamId)
        {
            return;
        }

        if (!block.IsBodyContainsUser(userId))
        {
            TeamBodyGroup bodyGroup = new TeamBodyGroup();
            bodyGroup.m_OwnerId = userId;
            bodyGroup.m_hsvData = data;
            bodyGroup.m_invisible = invisible;
            bodyGroup.m_bodyPrefab = prafab;
            bodyGroup.m_teamID = teamId;
            block.m_bodyGroupList.Add(bodyGroup);
        }
    }

    public void RemoveBodyForTeamPlayer(Coordinate cod, ulong userId)
    {
    }


    //添加区域
    public void AddRegionForPlayer(Coordinate cod, ulong userName, HSVData data)
    {
        // No bounds check here, so coordinates must already be inside the grid.
        MapBlock block = m_blocks[cod.x, cod.y];
        block.m_hasOwner = true;
        block.m_regionOwnerId = userName;
        block.m_regionHSVData = data;
        
        // When the owner claims the cell their own body is removed from it, but another player's
        // body on the same cell is kept.
        if(block.m_bodyOwnerId == userName)
        {
            block.m_hasBodyOn = false;
            block.m_bodyOwnerId = 0;
            block.m_bodyPrefab = null;
        }
    }

    //移除区域
    public void RemoveRegionForPlayer(Coordinate cod, ulong userId)
    {
        // Does nothing unless this user owns the region, so a stale removal cannot clear a cell
        // someone else has since claimed.
        MapBlock block = m_blocks[cod.x, cod.y];
        if (block.m_regionOwnerId == userId)
        {
            block.m_hasOwner = false;
            block.m_regionOwnerId = 0;
        }
    }

    //移除该玩家的所有区域信息
    public void RemoveAllRegionForPlayer(ulong userId)
    {
        for (int x = 0; x < m_width; ++x)
        {
            for (int y = 0; y < m_height; ++y)
            {
                // The mode check sits inside the loop, so in team mode the whole grid is scanned
                // and nothing changes.
                if (m_currentGameMode == GameMode.FreeMode)
                {
                    MapBlock block = m_blocks[x, y];
                    if (block.m_hasOwner && block.m_regionOwnerId == userId)
                    {
                        block.m_hasOwner = false;
                        block.m_regionOwnerId = 0;
                    }
                }
            }
        }
    }

    //添加身体
    public bool AddBodyForPlayer(Coordinate cod, ulong userId, HSVData data, GameObject bodyPrefab, bool invinsible , bool isTemp = false)
    {
        // Out-of-range coordinates are logged and reported as false rather than throwing.
        if (cod.x < 0 || cod.x >= m_width || cod.y < 0 || cod.y >= m_height)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "add body out index");
            return false;
        }

        MapBlock block = m_blocks[cod.x, cod.y];
        // A player's body is never placed on their own region.
        if (block.m_hasOwner && block.m_regionOwnerId == userId)
        {
            return false;
        }

        // Free mode holds one occupant per cell, so this overwrites any other player's body
        // already on it.
        block.m_hasBodyOn = true;
        block.m_bodyOwnerId = userId;
        block.m_bodyHSVData = data;
        block.m_invisible = invinsible;
        block.m_bodyPrefab = bodyPrefab;
        return true;
    }

    /// <summary>
    /// Returns true only when a new body entry is added; it returns false when out of range, when
    /// the cell is the player's own team's region, or when the user is already on the cell.
    /// </summary>
    public bool AddTeamBodyForPlayer(Coordinate cod, ulong userId, TeamID tid, HSVData data, GameObject bodyPrefab, bool invisible, bool isTemp = false)
    {
        if (cod.x < 0 || cod.x >= m_width || cod.y < 0 || cod.y >= m_height)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "add body out index");
            return false;
        }

        TeamMatchMapBlock block = m_teamMatchBlocks[cod.x, cod.y];
        if (block.m_teamRegionGroup.m_teamID == tid)
        {
            return false;
        }

        // Several players can stand on one team cell; each is appended, so the list order is
        // arrival order, which GetShowBodyGroup depends on.
        if (!block.IsBodyContainsUser(userId))
        {
            TeamBodyGroup bodyGroup = new TeamBodyGroup();
            bodyGroup.m_OwnerId = userId;
            bodyGroup.m_teamID = tid;
            bodyGroup.m_bodyPrefab = bodyPrefab;
            bodyGroup.m_invisible = invisible;
            bodyGroup.m_hsvData = data;
            block.m_bodyGroupList.Add(bodyGroup);
            return true;
        }

        return false;
    }

    //移除身体
    public void RemoveBodyForPlayer(Coordinate cod, ulong userId)
    {
        // Clears the cell only when this user is the occupant; colour and invisibility stay as
        // they were.
        MapBlock block = m_blocks[cod.x, cod.y];
        if (block.m_bodyOwnerId == userId)
        {
            block.m_hasBodyOn = false;
            block.m_bodyOwnerId = 0;
            block.m_bodyPrefab = null;
        }
    }

    //移除队伍身体
    public void RemoveTeamBodyForPlayer(Coordinate cod, ulong userId)
    {
        TeamMatchMapBlock block = m_teamMatchBlocks[cod.x, cod.y];
        block.RemoveBodyByUserId(userId);
    }
    /// <summary>
    /// Bounds-checked getters return null for outside coordinates, so callers must handle null
    /// instead of catching exceptions.
    /// </summary>
    public MapBlock GetMapData(Coordinate cod)
    {
        if (cod.x < 0 || cod.x >= m_width || cod.y < 0 || cod.y >= m_height)
        {
            return null;
        }
        return m_blocks[cod.x, cod.y];
    }

    public TeamMatchMapBlock GetTeamMapData(Coordinate cod)
    {
        if (cod.x < 0 || cod.x >= m_width || cod.y < 0 || cod.y >= m_height)
        {
            return null;
        }
        return m_teamMatchBlocks[cod.x, cod.y];
    }

    public MapBlock GetRecordMapData(Coordinate cod)
    {
        if (cod.x < 0 || cod.x >= m_width || cod.y < 0 || cod.y >= m_height)
        {
            return null;
        }
        return m_recordBlocks[cod.x, cod.y];
    }

    public MapBlock GetMapData(ushort x, ushort y)
    {
        if (x < 0 || x >= m_width || y < 0 || y >= m_height)
        {
            return null;
        }
        return m_blocks[x, y];
    }

    /// <summary>
    /// Changes only the occupant's flag; if another player is on the cell it is left alone.
    /// </summary>
    public void SetBodyInvisible(Coordinate cod, ulong userName, bool invisible)
    {
        MapBlock block = m_blocks[cod.x, cod.y];
        if (block.m_bodyOwnerId == userName)
        {
            block.m_invisible = invisible;
        }
    }

    public void SetTeamBodyInvisible(Coordinate cod, ulong userName, bool invisible)
    {
        TeamMatchMapBlock block = m_teamMatchBlocks[cod.x, cod.y];
        TeamBodyGroup bodyGroup = block.GetTeamBodyByUserId(userName);
        if (bodyGroup != null)
        {
            bodyGroup.m_invisible = invisible;
        }
    }

    /// <summary>
    /// No bounds check: x and y must be inside the grid, and the grid for the current mode must
    /// exist. Example: in free mode a cell owned by the local player gets MINIMAP_MAIN_PLAYER and
    /// one owned by anyone else gets MINIMAP_HAS_OWNER.
    /// </summary>
    public Color32 GetMapColor32(int x, int y)
    {
        if (m_currentGameMode == GameMode.FreeMode)
        {
            if (m_blocks[x, y].m_hasOwner)
            {
                if (m_blocks[x, y].m_regionOwnerId == NetWorkManager.onlyUserName)
                {
                    return ColorConfig.MINIMAP_MAIN_PLAYER;
                }
                else
                {
                    return ColorConfig.MINIMAP_HAS_OWNER;
                }
            }
            else
            {
                return ColorConfig.MINIMAP_BG;
            }
        }
        else if (m_currentGameMode == GameMode.TeamBattleMode)
        {
            TeamMatchMapBlock block = m_teamMatchBlocks[x, y];
            // Team colours depend only on the region's team, never on the bodies standing there.
            switch (block.m_teamRegionGroup.m_teamID)
            {
                case TeamID.team_none:
                    {
                        return ColorConfig.MINIMAP_BG;
                    }
                case TeamID.team_red:
                    {
                        return ColorConfig.MINIMAP_TEAM_RED;
                    }
                case TeamID.team_yellow:
                    {
                        return ColorConfig.MINIMAP_TEAM_YELLOW;
                    }
                case TeamID.team_blue:
                    {
                        return ColorConfig.MINIMAP_TEAM_BLUE;
                    }
                default:
                    return ColorConfig.MINIMAP_BG;
            }
        }
        return ColorConfig.MINIMAP_BG;
    }
    /// <summary>
    /// Overwrites every snapshot cell with the live cell in free mode; in team mode the loops run
    /// and copy nothing.
    /// </summary>
    public void SaveRecordMap()
    {
        for (int i = 0; i < m_width; ++i)
        {
            for (int j = 0; j < m_height; ++j)
            {
                if (m_currentGameMode == GameMode.FreeMode)
                {
                    m_recordBlocks[i, j].Copy(m_blocks[i, j]);
                }
            }
        }
    }

    /// <summary>
    /// Clears each free-mode cell before releasing both grids; the team grid and the stored size
    /// are kept, so InitMap must run again before free-mode data is used.
    /// </summary>
    public void ClearMapInfo()
    {
        if (m_blocks != null)
        {
            for (int i = 0; i < m_width; ++i)
            {
                for (int j = 0; j < m_height; ++j)
                {
                    m_blocks[i, j].Clear();
                }
            }
        }

        m_blocks = null;

        if (m_recordBlocks != null)
        {
            for (int i = 0; i < m_width; ++i)
            {
                for (int j = 0; j < m_height; ++j)
                {
                    m_recordBlocks[i, j].Clear();
                }
            }
        }

        m_recordBlocks = null;
    }
}
