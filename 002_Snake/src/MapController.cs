/*
 * Keeps the visible tiles of a grid map in step with the map data held by a MapDataManager, and
 * fills the area a player has enclosed. After InitMap, Update works out each frame which grid
 * cells the main camera can see. It releases pooled body and region tiles for cells that left the
 * view, then creates, recolors or removes tiles for cells in view from the block data, with
 * separate rules for free mode and team mode. The public Add and Remove methods change only the
 * data, so the tiles follow at the next refresh. A second pair of arrays holds a snapshot scene
 * around a death point, built by RecoverPlayDieScene from the data saved by SaveRecordMap and
 * released by ClearRecordObjs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Snake.BasicTypes;
using System;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Grid cell (x, y) maps to world X and Z through UNIT_VALUE, and world Y is used only for layering
/// heights. Play tiles and record tiles live in separate arrays and on separate layers.
/// </summary>
public class MapController : MonoBehaviour
{
    /// <summary>
    /// World size of one grid cell. Cell (x, y) spans x*0.1 to (x+1)*0.1 on world X and y*0.1 to
    /// (y+1)*0.1 on world Z, so a 100 by 80 map covers 10 by 8 world units.
    /// </summary>
    private const float UNIT_VALUE = 0.1f;
    private const float BODY_POS_Y = 0f;
    private const float REGION_POS_Y = 0f;
    /// <summary>
    /// Safe region effects sit 0.1 above the body and region tiles, which are both at height 0.
    /// </summary>
    private const float SAFE_REGION_POS_Y = 0.1f;

    /// <summary>
    /// Region tiles are taken from GameObjectPool with this prefab and are never instantiated
    /// directly.
    /// </summary>
    public GameObject m_regionPrefab;
    public GameObject m_bodyPrefab;
    /// <summary>
    /// Start instantiates this prefab exactly three times into m_safeRegionObjGroup.
    /// </summary>
    public GameObject m_safeRegionEffectPrefab;

    /// <summary>
    /// The floor object, which InitMap scales, centers and retiles to the map size.
    /// </summary>
    public GameObject m_mapObject;
    /// <summary>
    /// InitMap switches this object and the next one on or off from activity availability.
    /// </summary>
    public GameObject m_ChinesedStyleObject;
    public GameObject m_ValentineDayStyleObject;

    /// <summary>
    /// Instantiated by RecoverPlayDieScene at the death point and destroyed by ClearRecordObjs.
    /// </summary>
    public GameObject m_recoverDeadEffectPrefab;

    private MapDataManager m_mapDataManager;

    /// <summary>
    /// Set by InitMap. It selects the refresh routine and the branch in PlayDeadAnimForAllRegion.
    /// </summary>
    private GameMode m_currentGameMode;

    /// <summary>
    /// View rect of the latest refresh, in cell indices and inclusive on all four sides. It can
    /// extend past the map edges, including below zero.
    /// </summary>
    private GameViewRect m_gameViewRect;

    /// <summary>
    /// Set by InitMap and cleared by OnGameOver. Update refreshes tiles only while it is true.
    /// </summary>
    private bool m_Inited = false;

    /// <summary>
    /// Play-layer region tiles indexed [x, y], where null means the cell has no tile. InitMap
    /// allocates the array and OnGameOver sets it to null.
    /// </summary>
    private PlayerRegionController[,] m_regionObjList;

    /// <summary>
    /// Play-layer body tiles, indexed and managed the same way as m_regionObjList.
    /// </summary>
    private PlayerBodyController[,] m_bodyObjList;

    /// <summary>
    /// Three effects, matching the three positions that SetupSafeRegion reads.
    /// </summary>
    private GameObject[] m_safeRegionObjGroup = new GameObject[3];

    public MapDataManager MapDataManager
    {
        get
        {
            return m_mapDataManager;
        }
    }

    /// <summary>
    /// Border pieces of the map. Start moves them to the shared layer, and InitMapMask positions
    /// the walls and the corners it handles.
    /// </summary>
    public GameObject m_mapLeftBottom;
    public GameObject m_mapLeft;
    public GameObject m_mapRight;
    public GameObject m_mapTop;
    public GameObject m_mapBottom;
    public GameObject m_mapLeftTop;
    public GameObject m_mapRightTop;
    public GameObject m_mapRightBottom;

    /// <summary>
    /// Layer indices resolved by name in Start. They decide which camera draws the play tiles, the
    /// record tiles and the shared map pieces.
    /// </summary>
    private int m_gamePlayLayer;
    private int m_gameRecordLayer;
    private int m_gameInCommonLayer;

    /// <summary>
    /// Rect of the previous refresh. Cells inside it but outside m_gameViewRect have their tiles
    /// released.
    /// </summary>
    private GameViewRect m_oldViewRect;

    private Stack<Coordinate> m_pointStack = new Stack<Coordinate>(1000);

    private Vector3 m_eventPos;
    /// <summary>
    /// Id whose bodies and regions RecoverPlayDieScene shows along with the local player's.
    /// </summary>
    private ulong m_murderId;

    /// <summary>
    /// Tiles of the death scene, kept on the record layer. They are separate from the play arrays,
    /// so the per-frame refresh never reads or releases them.
    /// </summary>
    private PlayerRegionController[,] m_recordRegionObjList;
    private PlayerBodyController[,] m_recordBodyObjList;

    private GameObject m_recoverDeadEffectObj;

    /// <summary>
    /// Both sizes are 0 while no map is set, so the whole-map loops run zero times then.
    /// </summary>
    private int m_mapSizeX = 0;
    private int m_mapSizeY = 0;

    /// <summary>
    /// Creates the data manager, moves the static map pieces to the shared layer, and creates the
    /// three safe region effects hidden. LayerMask.NameToLayer returns -1 for a layer name that is
    /// not defined.
    /// </summary>
    void Start ()
	{
        m_mapDataManager = new MapDataManager();
        m_gamePlayLayer = LayerMask.NameToLayer("GamePlay");
        m_gameRecordLayer = LayerMask.NameToLayer("GameRecord");
        m_gameInCommonLayer = LayerMask.NameToLayer("GameInCommon");
        m_mapObject.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_ChinesedStyleObject.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_ValentineDayStyleObject.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapLeftBottom.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapLeft.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapRight.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapTop.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapBottom.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapLeftTop.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapRightTop.transform.ChangeLayerRecursively(m_gameInCommonLayer);
        m_mapRightBottom.transform.ChangeLayerRecursively(m_gameInCommonLayer);


        for (int i = 0; i < 3; i++)
        {
            GameObject go = GameObject.Instantiate(m_safeRegionEffectPrefab) as GameObject;
            m_safeRegionObjGroup[i] = go;
        }

        // With show false the effects are only deactivated, so they exist but stay hidden until a
        // game turns them on.
        SetupSafeRegion(false);
    }

    /// <summary>
    /// With show false, all three effects are hidden and posArray is ignored. With show true and an
    /// array, the array needs at least three entries because posArray[0..2] are read. Positions are
    /// in cell units, so (50, 30) places an effect at world (5, 0.1, 3). With show true and no
    /// array, the effects reappear at their previous positions.
    /// </summary>
    public void SetupSafeRegion(bool show, Vector2f[] posArray = null)
    {
        for (int i = 0; i < 3; i++)
        {
            m_safeRegionObjGroup[i].SetActive(show);
            if (show && posArray != null)
            {
                m_safeRegionObjGroup[i].transform.SetParent(transform);
                m_safeRegionObjGroup[i].transform.position = new Vector3((float)posArray[i].x * UNIT_VALUE, SAFE_REGION_POS_Y, (float)posArray[i].y * UNIT_VALUE);
            }
        }
    }

    /// <summary>
    /// Nothing is refreshed before InitMap or after OnGameOver, because the tile arrays do not
    /// exist then.
    /// </summary>
    void Update ()
    {
        if (m_Inited)
        {
            RefreshGameObjectsInView();
        }
    }
	
    /// <summary>
    /// 依据当前可视的view rect刷新地图上的物体
    /// </summary>
    private void RefreshGameObjectsInView()
    {
        // The previous rect is saved before the new one replaces it, so the update routine can
        // release tiles that scrolled out. Modes other than FreeMode and TeamBattleMode get no
        // tile updates.
        GameViewRect newViewRect = GetCurrentViewRect();

        m_oldViewRect = m_gameViewRect;
        m_gameViewRect = newViewRect;

        switch(m_currentGameMode)
        {
            //自由模式下的视口更新
            case GameMode.FreeMode:
                UpdateDisplayAccrodingViewRect(m_gameViewRect);
                break;
            //团队模式下的视口更新
            case GameMode.TeamBattleMode:
                UpdateTeamGameDisplayAccordingViewRect(m_gameViewRect);
                break;
        }
    }

    /// <summary>
    /// 团队模式下依据view rect 更新显示
    /// </summary>
    private void UpdateTeamGameDisplayAccordingViewRect(GameViewRect viewRect)
    {
        //删除不在视口内的资源
        for (int i = m_oldViewRect.viewLeft; i <= m_oldViewRect.viewRight; i++)
        {
            for (int j = m_oldViewRect.viewButtom; j <= m_oldViewRect.viewTop; j++)
            {
                // Old-rect cells can lie off the map near an edge. They are skipped before
                // indexing, because the arrays span only 0 to size-1 on each axis.
                if (i < 0 || j < 0 || i >= m_mapSizeX || j >= m_mapSizeY)
                    continue;
                // Only cells that fell outside the new rect are released here. Cells in both rects
                // keep their tiles and are updated by the second pass. The pool is called directly
                // because either slot may be empty.
                if (i < viewRect.viewLeft || i > viewRect.viewRight || j < viewRect.viewButtom || j > viewRect.viewTop)
                {
                    //被移除视口区域
                    PlayerRegionController prc = m_regionObjList[i, j];
                    PlayerBodyController pbc = m_bodyObjList[i, j];
                    if (prc != null)
                    {
                        GameObjectPool.Instance.Release(prc.gameObject);
                        m_regionObjList[i, j] = null;
                    }
                    if (pbc != null)
                    {
                        GameObjectPool.Instance.Release(pbc.gameObject);
                        m_bodyObjList[i, j] = null;
                    }
                }
            }
        }

        //刷新视口内资源
        for (int i = viewRect.viewLeft; i <= viewRect.viewRight; i++)
        {
            for (int j = viewRect.viewButtom; j <= viewRect.viewTop; j++)
            {
                // Negative indices are filtered because the ushort casts below would wrap them. A
                // cell for which the data manager returns no block is skipped before the tile
                // arrays are read.
                if (i < 0 || j < 0)
                    continue;
                Coordinate cood;
                cood = new Coordinate();
                cood.x = (ushort)i;
                cood.y = (ushort)j;
                TeamMatchMapBlock block = m_mapDataManager.GetTeamMapData(cood);
                if (block == null)
                    continue;
                PlayerBodyController pbc = m_bodyObjList[i, j];
                PlayerRegionController prc = m_regionObjList[i, j];
                // GetShowBodyGroup picks the group drawn when several bodies share the cell. An
                // existing body tile is always kept in step, including its visibility. A new tile
                // is created only when the body is visible or belongs to the main player's team,
                // so an invisible body of another team gets no tile.
                if (block.m_bodyGroupList.Count > 0)
                {
                    TeamBodyGroup bodyGroup = block.GetShowBodyGroup();
                    if (pbc != null)
                    {
                        // The tile is replaced rather than recolored so the new owner's own prefab
                        // is used. pbc is re-read so that the visibility check below applies to
                        // the new tile.
                        if (pbc.OwnerId != bodyGroup.m_OwnerId)
                        {
                            //需要更换对象
                            RemoveBodyObj(cood);
                            CreateBody(cood, bodyGroup.m_OwnerId, bodyGroup.m_hsvData, bodyGroup.m_invisible, bodyGroup.m_bodyPrefab);
                            pbc = m_bodyObjList[i, j];
                        }
                        if (pbc.Invisible != bodyGroup.m_invisible)
                        {
                            pbc.SetInVisible(bodyGroup.m_invisible);
                        }
                    }
                    else if (!bodyGroup.m_invisible || bodyGroup.m_teamID == GamePlayManager.Instance.PlayerManager.MainPlayerTeamId)
                    {
                        //隐身的身体只对本队可见
                        CreateBody(cood, bodyGroup.m_OwnerId, bodyGroup.m_hsvData, bodyGroup.m_invisible, bodyGroup.m_bodyPrefab, false, bodyGroup.m_teamID);
                    }

                    // Under any body the main player's team can see, the ground tile is removed.
                    // Under an invisible body of another team, the tile is kept, or created from
                    // the cell's team region, so the cell shows team ground instead of the body.
                    if (prc != null)
                    {
                        if (!bodyGroup.m_invisible || bodyGroup.m_teamID == GamePlayManager.Instance.PlayerManager.MainPlayerTeamId)
                        {
                            RemoveRegionObj(cood);
                        }
                    }
                    else if (block.m_teamRegionGroup.m_teamID != TeamID.team_none && bodyGroup.m_invisible && bodyGroup.m_teamID != GamePlayManager.Instance.PlayerManager.MainPlayerTeamId)
                    {
                        CreateTeamRegion(cood, block.m_teamRegionGroup.m_teamID, block.m_teamRegionGroup.m_hsvData);
                    }
                }
                else
                {
                    //没有身体
                    if (pbc != null)
                    {
                        RemoveBodyObj(cood);
                    }

                    // With no body, the cell shows its team region. An existing tile of another
                    // team is recolored in place and replays its birth animation instead of
                    // returning to the pool. team_none clears the tile.
                    if (block.m_teamRegionGroup.m_teamID != TeamID.team_none)
                    {
                        if (prc != null)
                        {
                            if (prc.TeamID != block.m_teamRegionGroup.m_teamID)
                            {
                                prc.TeamID = block.m_teamRegionGroup.m_teamID;
                                prc.SetColor(block.m_teamRegionGroup.m_hsvData);
                                prc.PlayBirthAnim();
                            }
                        }
                        else
                        {
                            CreateTeamRegion(cood, block.m_teamRegionGroup.m_teamID, block.m_teamRegionGroup.m_hsvData);
                        }
                    }
                    else
                    {
                        if (prc != null)
                        {
                            RemoveRegionObj(cood);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 依据view rect 更新显示
    /// </summary>
    private void UpdateDisplayAccrodingViewRect(GameViewRect viewRect)
    {
        //删除不在视口内的资源
        for(int i = m_oldViewRect.viewLeft;i<= m_oldViewRect.viewRight;i++)
        {
            for(int j = m_oldViewRect.viewButtom; j <= m_oldViewRect.viewTop;j++)
            {
                // The same bounds rule as the team pass applies; this pass reads MapBlock data
                // instead of team blocks.
                if (i < 0 || j < 0 || i >= m_mapSizeX || j >= m_mapSizeY)
                    continue;
                if (i < viewRect.viewLeft || i > viewRect.viewRight || j < viewRect.viewButtom || j > viewRect.viewTop)
                {
                    //被移除视口区域
                    PlayerRegionController prc = m_regionObjList[i, j];
                    PlayerBodyController pbc = m_bodyObjList[i, j];
                    if(prc!=null)
                    {
                        GameObjectPool.Instance.Release(prc.gameObject);
                        m_regionObjList[i, j] = null;
                    }
                    if(pbc!=null)
                    {
                        GameObjectPool.Instance.Release(pbc.gameObject);
                        m_bodyObjList[i, j] = null;
                    }
                }
            }
        }

        //刷新视口内资源
        for(int i = viewRect.viewLeft; i <= viewRect.viewRight; i++)
        {
            for(int j = viewRect.viewButtom;j<= viewRect.viewTop;j++)
            {
                // As in the team pass, negative indices would wrap in the ushort casts, so they
                // are skipped.
                if (i < 0 || j < 0)
                    continue;
                Coordinate cood;
                cood = new Coordinate();
                cood.x = (ushort)i;
                cood.y = (ushort)j;
                MapBlock block = m_mapDataManager.GetMapData(cood);
                if (block == null)
                continue;
                PlayerBodyController pbc = m_bodyObjList[i, j];
                PlayerRegionController prc = m_regionObjList[i, j];
                // Unlike team mode, a missing body tile is created whether or not the body is
                // invisible, and the tile's SetInVisible handles how it shows.
                if (block.m_hasBodyOn)
                {
                    if (pbc != null)
                    {
                        // On an owner change the tile is swapped, and pbc is re-read so the
                        // visibility check below applies to the new one.
                        if (pbc.OwnerId != block.m_bodyOwnerId)
                        {
                            //需要更换对象
                            RemoveBodyObj(cood);
                            CreateBody(cood,block.m_bodyOwnerId,block.m_bodyHSVData,block.m_invisible,block.m_bodyPrefab);
                            pbc = m_bodyObjList[i, j];
                        }
                        if(pbc.Invisible!=block.m_invisible)
                        {
                            pbc.SetInVisible(block.m_invisible);
                        }
                    }
                    else
                    {
                        CreateBody(cood, block.m_bodyOwnerId, block.m_bodyHSVData, block.m_invisible,block.m_bodyPrefab);
                    }

                    // An existing region tile survives only under an invisible body of someone
                    // other than NetWorkManager.onlyUserName. Under any other body it is removed.
                    if (prc != null)
                    {
                        if (block.m_invisible && block.m_bodyOwnerId != NetWorkManager.onlyUserName)
                        {
                            //保留，不做改动
                        }
                        else
                        {
                            RemoveRegionObj(cood);
                        }
                    }

                    // prc still holds the value read before any removal above. A region tile is
                    // created only when the cell has a region owner and the body on it is
                    // invisible and belongs to another player.
                    if(prc==null)
                    {
                        if(block.m_hasOwner&&block.m_invisible&&block.m_bodyOwnerId!=NetWorkManager.onlyUserName)
                        CreateRegion(cood, block.m_regionOwnerId, block.m_regionHSVData);
                    }
                }
                else
                {
                    //没有身体
                    if(pbc!=null)
                    {
                        RemoveBodyObj(cood);
                    }

                    // When the owner changes, the tile is reused: it takes the new owner and color
                    // and replays its birth animation.
                    if (block.m_hasOwner)
                    {
                        if (prc != null)
                        {
                            if (prc.OwnerId != block.m_regionOwnerId)
                            {
                                prc.OwnerId = block.m_regionOwnerId;
                                prc.SetColor(block.m_regionHSVData);
                                prc.PlayBirthAnim();
                            }
                        }
                        else
                        {
                            CreateRegion(cood, block.m_regionOwnerId, block.m_regionHSVData);
                        }
                    }
                    else
                    {
                        if (prc != null)
                        {
                            RemoveRegionObj(cood);
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Expects a tile in the slot; every caller checks for one first. The slot is cleared so later
    /// passes treat the cell as empty.
    /// </summary>
    private void RemoveRegionObj(Coordinate cood)
    {
        GameObjectPool.Instance.Release(m_regionObjList[cood.x, cood.y].gameObject);
        m_regionObjList[cood.x, cood.y] = null;
    }

    private void RemoveBodyObj(Coordinate cood)
    {
        GameObjectPool.Instance.Release(m_bodyObjList[cood.x, cood.y].gameObject);
        m_bodyObjList[cood.x, cood.y] = null;
    }

    /// <summary>
    /// Takes a tile from the pool, sets its owner, team, color and visibility, and writes it into
    /// the play or record array for the cell. The slot is overwritten without releasing an older
    /// tile, so callers remove any existing tile first. Record tiles skip to the end of their birth
    /// animation instead of playing it.
    /// </summary>
    private void CreateBody(Coordinate cod, ulong ownerId, HSVData data,bool invisible,GameObject bodyPrefab, bool isRecord = false, TeamID teamId = TeamID.team_none)
    {
        GameObject bodyObj = GameObjectPool.Instance.AcquireLocal(bodyPrefab,Vector3.zero,Quaternion.identity);
        PlayerBodyController pbc = bodyObj.GetComponent<PlayerBodyController>();
        pbc.OwnerId = ownerId;
        pbc.TeamID = teamId;
        pbc.SetColor(data);
        pbc.SetInVisible(invisible,isRecord);
        if (isRecord)
        {
            pbc.PlayToBirthEnd();
        }
        else
        {
            pbc.PlayBirthAnim();
        }
        bodyObj.transform.parent = this.transform;
        // Tiles sit at the cell center. For example, cell (3, 7) goes to world (0.35, 0, 0.75).
        Vector3 pos = new Vector3(cod.x * UNIT_VALUE + UNIT_VALUE * 0.5f, BODY_POS_Y, cod.y * UNIT_VALUE + UNIT_VALUE * 0.5f);
        bodyObj.transform.position = pos;

        // The layer decides which camera renders the tile. Record tiles go into the record array
        // so that ClearRecordObjs can release them.
        if(isRecord)
        {
            bodyObj.transform.ChangeLayerRecursively(m_gameRecordLayer);
            m_recordBodyObjList[cod.x, cod.y] = pbc;
        }
        else
        {
            bodyObj.transform.ChangeLayerRecursively(m_gamePlayLayer);
            m_bodyObjList[cod.x, cod.y] = pbc;
        }

    }

    /// <summary>
    /// Follows the same rules as CreateBody, but for ground tiles. The owner is set after the
    /// animation starts and before the tile is placed.
    /// </summary>
    private void CreateRegion(Coordinate cod, ulong ownerId, HSVData data, bool isRecord = false)
    {
        GameObject regionObj = GameObjectPool.Instance.AcquireLocal(m_regionPrefab, Vector3.zero, Quaternion.identity);
        PlayerRegionController prc = regionObj.GetComponent<PlayerRegionController>();
        prc.SetColor(data);
        if (isRecord)
        {
            prc.PlayToBirthEnd();
        }
        else
        {
            prc.PlayBirthAnim();
        }
        prc.OwnerId = ownerId;
        regionObj.transform.parent = this.transform;
        Vector3 pos = new Vector3(cod.x * UNIT_VALUE + UNIT_VALUE * 0.5f, REGION_POS_Y, cod.y * UNIT_VALUE + UNIT_VALUE * 0.5f);
        regionObj.transform.position = pos;
        if(isRecord)
        {
            m_recordRegionObjList[cod.x, cod.y] = prc;
            regionObj.transform.ChangeLayerRecursively(m_gameRecordLayer);
        }
        else
        {
            m_regionObjList[cod.x, cod.y] = prc;
            regionObj.transform.ChangeLayerRecursively(m_gamePlayLayer);
        }
    }

    /// <summary>
    /// Team region tiles carry their TeamID and an OwnerId of 0. They always go to the play array
    /// and the play layer.
    /// </summary>
    private void CreateTeamRegion(Coordinate cod, TeamID teamId, HSVData data)
    {
        GameObject regionObj = GameObjectPool.Instance.AcquireLocal(m_regionPrefab, Vector3.zero, Quaternion.identity);
        PlayerRegionController prc = regionObj.GetComponent<PlayerRegionController>();
        prc.PlayBirthAnim();
        prc.SetColor(data);
        prc.OwnerId = 0;
        prc.TeamID = teamId;
        regionObj.transform.parent = this.transform;
        Vector3 pos = new Vector3(cod.x * UNIT_VALUE + UNIT_VALUE * 0.5f, REGION_POS_Y, cod.y * UNIT_VALUE + UNIT_VALUE * 0.5f);
        regionObj.transform.position = pos;
        m_regionObjList[cod.x, cod.y] = prc;
        regionObj.transform.ChangeLayerRecursively(m_gamePlayLayer);
    }

    /// <summary>
    /// Covers 1.3 times the camera's half extents. With ortho size 5 on a 1920 by 1080 screen,
    /// aspectSize is about 8.889. At camera x 10, left is (10 - 11.556) / 0.1, which truncates
    /// toward zero to -15, and right is 215. Negative and past-edge values are handled by the
    /// callers.
    /// </summary>
    private GameViewRect GetCurrentViewRect()
    {
        Vector3 camPos = Camera.main.transform.position;
        float currOrthographicSize = Camera.main.orthographicSize;
        float aspectSize = currOrthographicSize * Screen.width / Screen.height;
        return new GameViewRect
        {
            viewLeft = (int)((camPos.x - 1.3f * aspectSize) / UNIT_VALUE),
            viewRight = (int)((camPos.x + 1.3f * aspectSize) / UNIT_VALUE),
            viewTop = (int)((camPos.z + 1.3f * currOrthographicSize) / UNIT_VALUE),
            viewButtom = (int)((camPos.z - 1.3f * currOrthographicSize) / UNIT_VALUE),
        };
    }


    /// <summary>
    /// Stores the death point and killer id, then has the data manager snapshot the map.
    /// RecoverPlayDieScene reads that snapshot and m_murderId, so this call comes first.
    /// </summary>
    public void SaveRecordMap(Vector3 eventPos,  ulong murderId)
    {
        m_eventPos = eventPos;

        m_murderId = murderId;

        m_mapDataManager.SaveRecordMap();
    }

    /// <summary>
    /// Gives the same extent as GetCurrentViewRect, but centered on the death point instead of the
    /// camera. It uses the camera's current orthographic size.
    /// </summary>
    private GameViewRect GetPlayerDieViewRect(Vector3 eventPos)
    {
        float currOrthographicSize = Camera.main.orthographicSize;
        float aspectSize = currOrthographicSize * Screen.width / Screen.height;
        return new GameViewRect
        {
            viewLeft = (int)((eventPos.x - 1.3f * aspectSize) / UNIT_VALUE),
            viewRight = (int)((eventPos.x + 1.3f * aspectSize) / UNIT_VALUE),
            viewTop = (int)((eventPos.z + 1.3f * currOrthographicSize) / UNIT_VALUE),
            viewButtom = (int)((eventPos.z - 1.3f * currOrthographicSize) / UNIT_VALUE),
        };
    }

    /// <summary>
    /// Builds record tiles from the saved snapshot around the death point, showing only cells of
    /// the local player or the saved killer. It adds tiles without clearing earlier ones, so
    /// ClearRecordObjs is expected between scenes.
    /// </summary>
    public void RecoverPlayDieScene(Vector3 eventPos)
    {
        GameViewRect viewRect = GetPlayerDieViewRect(eventPos);
        for(int i = viewRect.viewLeft;i<=viewRect.viewRight;i++)
        {
            for(int j = viewRect.viewButtom; j <= viewRect.viewTop; j++)
            {
                if (i < 0 || j < 0)
                    continue;
                Coordinate cood;
                cood = new Coordinate();
                cood.x = (ushort)i;
                cood.y = (ushort)j;
                MapBlock block = m_mapDataManager.GetRecordMapData(cood);
                if (block == null)
                    continue;
                // A body of either shown player takes the cell, and the continue skips its region.
                // A body of anyone else falls through, so the ground beneath it can still be
                // shown.
                if(block.m_hasBodyOn)
                {
                    //只显示自己的body 和  killer的body
                    if(block.m_bodyOwnerId == NetWorkManager.onlyUserName || block.m_bodyOwnerId == m_murderId)
                    {
                        CreateBody(cood, block.m_bodyOwnerId, block.m_bodyHSVData, block.m_invisible, block.m_bodyPrefab, true);
                        continue;
                    }
                }
                //显示场景中有region存在，且region是自己的或者杀手的
                if(block.m_hasOwner)
                {
                    if(block.m_regionOwnerId==NetWorkManager.onlyUserName||block.m_regionOwnerId==m_murderId)
                    CreateRegion(cood, block.m_regionOwnerId, block.m_regionHSVData,true);
                }
            }
        }

        // The marker effect goes slightly above the tiles at the death point, on the record layer,
        // so only the camera drawing the record scene sees it.
        m_recoverDeadEffectObj = GameObject.Instantiate(m_recoverDeadEffectPrefab) as GameObject;
        m_recoverDeadEffectObj.transform.position = new Vector3(eventPos.x,0.05f,eventPos.z);
        m_recoverDeadEffectObj.transform.ChangeLayerRecursively(m_gameRecordLayer);
    }

    /// <summary>
    /// Releases every record tile and destroys the death marker. Its loops use m_mapSizeX and
    /// m_mapSizeY, which OnGameOver sets to 0, so tiles are released only while the map is still
    /// sized.
    /// </summary>
    public void ClearRecordObjs()
    {
        for(int i = 0;i<m_mapSizeX;i++)
        {
            for(int j = 0;j<m_mapSizeY;j++)
            {
                if(null!=m_recordBodyObjList[i,j])
                {
                    GameObjectPool.Instance.Release(m_recordBodyObjList[i, j].gameObject);
                    m_recordBodyObjList[i, j] = null;
                }

                if(null!=m_recordRegionObjList[i,j])
                {
                    GameObjectPool.Instance.Release(m_recordRegionObjList[i, j].gameObject);
                    m_recordRegionObjList[i, j] = null;
                }
            }
        }
        GameObject.Destroy(m_recoverDeadEffectObj);
    }

    /// <summary>
    /// Starts a map of the given size. A running map is torn down first through OnGameOver. It then
    /// sizes the floor, allocates all four tile arrays, initializes the data manager and places the
    /// borders before Update is allowed to refresh.
    /// </summary>
    public void InitMap(int mapSizeX,int mapSizeY, GameMode mode)
    {

        if (m_Inited)
        {
            OnGameOver();
        }

        m_currentGameMode = mode;
        // For a 100 by 80 map, the floor gets scale (100, 1, 80) and is centered at world (5, -1,
        // 4), one unit below the tiles.
        m_mapObject.transform.localScale = new Vector3(mapSizeX, 1f, mapSizeY);
        m_mapObject.transform.position = new Vector3((mapSizeX * UNIT_VALUE) / 2, -1f, (mapSizeY * UNIT_VALUE) / 2);

        MeshRenderer mr = m_mapObject.GetComponent<MeshRenderer>();
        // The texture repeats once per three cells, so a 100 by 80 map tiles it about 33.3 by 26.7
        // times.
        mr.material.SetTextureScale("_MainTex",new Vector2(mapSizeX / 3f,mapSizeY / 3f));

        m_mapSizeX = mapSizeX;
        m_mapSizeY = mapSizeY;

        m_regionObjList = new PlayerRegionController[m_mapSizeX, m_mapSizeY];

        m_bodyObjList = new PlayerBodyController[m_mapSizeX, m_mapSizeY];

        m_recordRegionObjList = new PlayerRegionController[m_mapSizeX, m_mapSizeY];
        m_recordBodyObjList = new PlayerBodyController[m_mapSizeX, m_mapSizeY];

        m_mapDataManager.InitMap(m_mapSizeX, m_mapSizeY, m_currentGameMode);

        InitMapMask(mapSizeX, mapSizeY);


        m_Inited = true;

        // Each style object is shown only while its activity, looked up by id, is available.
        MiroToActivityData miroto = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        if(null != m_ChinesedStyleObject)
        {
            m_ChinesedStyleObject.SetActive(miroto.isActivityAvaible(10010.ToString()));
        }
        if (null != m_ValentineDayStyleObject)
        {
            m_ValentineDayStyleObject.SetActive(miroto.isActivityAvaible(10011.ToString()));
        }
    }

    /// <summary>
    /// Places the side walls just inside the map edge, 0.05 from it, and scales them to size minus
    /// 2 so that the corner pieces fill the ends. mapSizeY / 2 is integer division, so an 81-cell
    /// side centers at 40 * 0.1 = 4.0.
    /// </summary>
    void InitMapMask(int mapSizeX,int mapSizeY)
    {
        //左侧墙面
        m_mapLeft.transform.localPosition = new Vector3(0.05f, -0.9f, mapSizeY / 2 * UNIT_VALUE);
        m_mapLeft.transform.localScale = new Vector3(mapSizeY - 2, 1f, 1f);
        //右侧墙面
        m_mapRight.transform.localPosition = new Vector3(mapSizeX * UNIT_VALUE - 0.05f, -0.9f, mapSizeY / 2 * UNIT_VALUE);
        m_mapRight.transform.localScale = new Vector3(mapSizeY - 2, 1f, 1f);
        //上侧墙面
        m_mapTop.transform.localPosition = new Vector3(mapSizeX / 2 * UNIT_VALUE, -0.9f, mapSizeY * UNIT_VALUE - 0.05f);
        m_mapTop.transform.localScale = new Vector3(mapSizeX - 2, 1f, 1f);
        //下侧墙面
        m_mapBottom.transform.localPosition = new Vector3(mapSizeX / 2 * UNIT_VALUE, -0.9f, 0.05f);
        m_mapBottom.transform.localScale = new Vector3(mapSizeX - 2, 1f, 1f);

        //左侧上角
        m_mapLeftTop.transform.localPosition = new Vector3(0.05f, -0.9f, mapSizeY * UNIT_VALUE - 0.05f);
        m_mapLeftTop.transform.localScale = new Vector3(1f, 1f, 1f);
        //右侧下角
        m_mapRightBottom.transform.localPosition = new Vector3(mapSizeX * UNIT_VALUE - 0.05f, -0.9f, 0.05f);
        m_mapRightBottom.transform.localScale = new Vector3(1f, 1f, 1f);
        //右侧上角
        m_mapRightTop.transform.localPosition = new Vector3(mapSizeX * UNIT_VALUE - 0.05f, -0.9f, mapSizeY * UNIT_VALUE - 0.05f);
        m_mapRightTop.transform.localScale = new Vector3(1f, 1f, 1f);


    }


    /// <summary>
    /// Stops the refresh, clears the map data, hides the safe regions and returns all play tiles to
    /// the pool. After this the play arrays are null and the sizes are 0, so InitMap must run
    /// before any method that indexes the play arrays.
    /// </summary>
    public void OnGameOver()
    {
        m_Inited = false;
        m_mapDataManager.ClearData();
        SetupSafeRegion(false);
        for (int i = 0; i < m_mapSizeX; i++)
        {
            for (int j = 0; j < m_mapSizeY; j++)
            {
                PlayerRegionController prc = m_regionObjList[i, j];
                PlayerBodyController pbc = m_bodyObjList[i, j];
                if (prc != null)
                {
                    GameObjectPool.Instance.Release(prc.gameObject);
                }
                if (pbc != null)
                {
                    GameObjectPool.Instance.Release(pbc.gameObject);
                }
            }
        }

        m_regionObjList = null;
        m_bodyObjList = null;

        m_mapSizeX = 0;
        m_mapSizeY = 0;
    }

    /// <summary>
    /// Updates the data and replays the birth animation on an existing tile. Color and ownership of
    /// that tile change at the next refresh, and a cell with no tile gets one only if it is in view
    /// then.
    /// </summary>
    public void AddRegionForPlayer(Coordinate cod, ulong userName, HSVData data)
    {
        m_mapDataManager.AddRegionForPlayer(cod, userName, data);
        PlayerRegionController region = m_regionObjList[cod.x, cod.y];
        //播放动画
        if (null != region)
            region.PlayBirthAnim();
    }
    /// <summary>
    /// This method and the Add and Remove methods below change only the data. Tiles catch up at the
    /// next refresh.
    /// </summary>
    public void RemoveRegionForPlayer(Coordinate cod, ulong userId)
    {
        m_mapDataManager.RemoveRegionForPlayer(cod, userId);
    }

    public void RemoveAllRegionForPlayer(ulong userId)
    {
        m_mapDataManager.RemoveAllRegionForPlayer(userId);
    }

    public void AddRegionForTeam(Coordinate cod, TeamID tid, HSVData data)
    {
        m_mapDataManager.AddRegionForTeam(cod, tid, data);
    }

    /// <summary>
    /// Returns whatever the data manager reports for the addition.
    /// </summary>
    public bool AddBodyForPlayer(Coordinate cod, ulong userName, HSVData data, GameObject bodyPrefab , bool invisible , bool isTempBody = false)
    {
        return m_mapDataManager.AddBodyForPlayer(cod, userName, data, bodyPrefab, invisible, isTempBody);
    }

    public bool AddTeamBodyForPlayer(Coordinate cod, ulong userId, TeamID tid, HSVData data, GameObject bodyPrefab, bool invisible, bool isTemp = false)
    {
        return m_mapDataManager.AddTeamBodyForPlayer(cod, userId, tid, data, bodyPrefab, invisible, isTemp);
    }

    public void RemoveBodyForPlayer(Coordinate cod, ulong userId)
    {
        m_mapDataManager.RemoveBodyForPlayer(cod, userId);
    }

    public void RemoveTeamBodyForPlayer(Coordinate cod, ulong userId)
    {
        m_mapDataManager.RemoveTeamBodyForPlayer(cod, userId);
    }

    /// <summary>
    /// Plays only on a tile that exists and is owned by userName. Off-screen cells have no tile, so
    /// nothing happens for them.
    /// </summary>
    public void PlayDeadAnimForRegion(Coordinate cod, ulong userName)
    {
        PlayerRegionController prc = m_regionObjList[cod.x, cod.y];
        if(prc!=null&&prc.OwnerId == userName)
        {
            prc.PlayDeadAnim();
        }
    }

    /// <summary>
    /// Walks only the current view rect, since tiles exist only there. Only FreeMode is handled; in
    /// other modes the loop finds no case and does nothing.
    /// </summary>
    public void PlayDeadAnimForAllRegion(ulong userName)
    {
        for (int i = m_gameViewRect.viewLeft; i <= m_gameViewRect.viewRight; i++)
        {
            for (int j = m_gameViewRect.viewButtom; j <= m_gameViewRect.viewTop; j++)
            {
                if (i < 0 || j < 0)
                    continue;
                Coordinate cood;
                cood = new Coordinate();
                cood.x = (ushort)i;
                cood.y = (ushort)j;
                // The continue inside this switch moves on to the next j of the enclosing loop.
                switch(m_currentGameMode)
                {
                    case GameMode.FreeMode:
                        MapBlock block = m_mapDataManager.GetMapData(cood);
                        if (block == null)
                            continue;
                        if (block.m_hasOwner && block.m_regionOwnerId == userName)
                        {
                            PlayerRegionController prc = m_regionObjList[cood.x, cood.y];
                            if (null != prc)
                            {
                                prc.PlayDeadAnim();
                            }
                        }
                         break;
                }
            }
        }
    }

    /// <summary>
    /// Like PlayDeadAnimForRegion, this acts only on an existing body tile owned by userName.
    /// </summary>
    public void PlayDeadAnimForBody(Coordinate cod,ulong userName)
    {
        PlayerBodyController pbc = m_bodyObjList[cod.x, cod.y];
        if(null!=pbc&&pbc.OwnerId == userName)
        {
            pbc.PlayDeadAnim();
        }
    }

    void OnDrawGizmos()
    {
    }

    public Color32 GetMapColor(int x, int y)
    {
        return m_mapDataManager.GetMapColor32(x, y);
    }

    /// <summary>
    /// param pos world space pos
    /// return value is 0~1
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector2 GetPosInMiniMap(Vector3 pos)
    {
        // Divides by the map's world size. For a 100 by 80 map, world (5, 0, 4) maps to (0.5,
        // 0.5). Positions off the map fall outside 0 to 1.
        return new Vector2(pos.x / (m_mapSizeX * UNIT_VALUE), pos.z / (m_mapSizeY * UNIT_VALUE));
    }

    public bool IsPosOutOfMap(Vector3 pos)
    {
        // The map spans 0 inclusive to size*0.1 exclusive on X and Z. For 100 cells, x 9.99 is
        // inside and x 10.0 is outside.
        if (pos.x >= m_mapSizeX * UNIT_VALUE || pos.x < 0 || (pos.z >= m_mapSizeY * UNIT_VALUE) || pos.z < 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills tempRegions from point through the cells owned by neither region nor body of userId.
    /// Any cell reached outside minXY..maxXY means the area reaches past the player's bounds, and
    /// false is returned. Cells reached are recorded in otherRegions too. Near x or y = 0 the
    /// ushort wrap turns -1 into 65535, which fails the bounds check.
    /// </summary>
    private bool floodSeedFill(Coordinate point, Dictionary<Coordinate, int> tempRegions, ulong userId, Coordinate minXY, Coordinate maxXY, Dictionary<Coordinate, int> otherRegions)
    {
        // The four neighbors are left, right, down and up, built with ushort arithmetic. Each call
        // recurses, so recursion depth grows with the number of cells reached.
        Coordinate[] culs = new Coordinate[4];
        for (int k = 0; k < culs.Length; k++)
        {
            culs[k] = new Coordinate();
        }
        // The point is marked before its neighbors are checked so the recursion never returns to
        // it.
        tempRegions[point] = 0;
        culs[0].x = (ushort)(point.x - 1);
        culs[0].y = point.y;
        culs[1].x = (ushort)(point.x + 1);
        culs[1].y = point.y;

        culs[2].x = point.x;
        culs[2].y = (ushort)(point.y - 1);
        culs[3].x = point.x;
        culs[3].y = (ushort)(point.y + 1);
        for (int i = 0; i < culs.Length; i++)
        {
            Coordinate curr = culs[i];
            // The first neighbor outside the bounds ends the whole fill at once. tempRegions is
            // then left partly filled, and DoFill discards it.
            if (curr.x < minXY.x || curr.x > maxXY.x || curr.y < minXY.y || curr.y > maxXY.y)
            {
                return false;
            }

            if (curr.x >= 0 && curr.x < m_mapSizeX && curr.y >= 0 && curr.y < m_mapSizeY)
            {
                if (tempRegions.ContainsKey(curr))
                {
                    continue;
                }
                MapBlock block = m_mapDataManager.GetMapData(curr);
                // Cells holding the player's region or body act as walls; every other cell is
                // spread into.
                if (block.m_regionOwnerId != userId && block.m_bodyOwnerId != userId)
                {
                    // The indexer is used so a cell reached from two seeds is simply recorded again.
                    otherRegions[curr] = 0;
                    if (!floodSeedFill(curr, tempRegions, userId, minXY, maxXY, otherRegions))
                    {
                        return false;
                    }
                }
            }
        }
        return true;

    }

    /// <summary>
    /// Fills the area the player has closed off. It finds the bounding box of all cells holding
    /// userId's region or body, and separately of the body cells. Each unowned cell within one cell
    /// of the body box seeds a flood, and a flood that stays inside the overall box is enclosed.
    /// Its cells, plus bodyList, become the player's region through AddRegionForPlayer.
    /// </summary>
    public void DoFill(Coordinate beginPoint, Coordinate endPoint, ulong userId, List<Coordinate> bodyList, HSVData hsvData)
    {
        Dictionary<Coordinate, int> otherRegions = new Dictionary<Coordinate, int>();
        ushort maxX = 0;
        ushort maxY = 0;
        ushort minX = (ushort)(m_mapSizeX - 1);
        ushort minY = (ushort)(m_mapSizeY - 1);
        ushort bodyMaxX = 0;
        ushort bodyMaxY = 0;
        ushort bodyMinX = (ushort)(m_mapSizeX - 1);
        ushort bodyMinY = (ushort)(m_mapSizeY - 1);

        // The min values start at size-1 and the max values at 0. If the player owns no cell, min
        // exceeds max and every flood fails at its first neighbor.
        for (ushort i = 0; i < m_mapSizeX; i++)
        {
            for (ushort j = 0; j < m_mapSizeY; j++)
            {
                MapBlock block = m_mapDataManager.GetMapData(i, j);
                // Because of the else-if, a cell whose region is already the player's counts
                // toward the overall box but not the body box, even if the body is also on it.
                if (block.m_regionOwnerId == userId)
                {
                    minX = Math.Min(i, minX);
                    maxX = Math.Max(i, maxX);
                    minY = Math.Min(j, minY);
                    maxY = Math.Max(j, maxY);
                }
                else if (block.m_bodyOwnerId == userId)
                {
                    minX = Math.Min(i, minX);
                    maxX = Math.Max(i, maxX);
                    minY = Math.Min(j, minY);
                    maxY = Math.Max(j, maxY);
                    bodyMinX = Math.Min(i, bodyMinX);
                    bodyMaxX = Math.Max(i, bodyMaxX);
                    bodyMinY = Math.Min(j, bodyMinY);
                    bodyMaxY = Math.Max(j, bodyMaxY);
                }
            }
        }

        // The body box grows by one cell on each side, clamped to the map, so cells just outside
        // the new body line are also tried as seeds.
        if (bodyMinX > 0)
        {
            bodyMinX--;
        }
        if (bodyMaxX < m_mapSizeX - 1)
        {
            bodyMaxX++;
        }
        if (bodyMinY > 0)
        {
            bodyMinY--;
        }
        if (bodyMaxY < m_mapSizeY - 1)
        {
            bodyMaxY++;
        }
        Coordinate minXY = new Coordinate();
        minXY.x = minX;
        minXY.y = minY;
        Coordinate maxXY = new Coordinate();
        maxXY.x = maxX;
        maxXY.y = maxY;
        Dictionary<Coordinate, int> tempRegions = new Dictionary<Coordinate, int>();

        // Example: if the player owns a hollow square border from (10, 10) to (14, 14), a seed at
        // (12, 12) floods the 3 by 3 interior and stays inside the box, so those 9 cells are
        // added. A seed at (9, 12) has neighbor (8, 12) outside the box and fails.
        for (ushort i = bodyMinX; i <= bodyMaxX; i++)
        {
            for (ushort j = bodyMinY; j <= bodyMaxY; j++)
            {
                MapBlock block = m_mapDataManager.GetMapData(i, j);
                if (block.m_regionOwnerId != userId && block.m_bodyOwnerId != userId)
                {
                    Coordinate point = new Coordinate();
                    point.x = i;
                    point.y = j;
                    // A cell recorded during an earlier flood is not seeded again, whether that
                    // flood succeeded or failed.
                    if (!otherRegions.ContainsKey(point))
                    {
                        Dictionary<Coordinate, int> tempr = new Dictionary<Coordinate, int>();
                        // A true result means the flood never left the overall box, so the reached
                        // cells are enclosed and are added.
                        bool isConnectWithOutSide = floodSeedFill(point, tempr, userId, minXY, maxXY, otherRegions);
                        if (isConnectWithOutSide)
                        {
                            foreach (Coordinate c in tempr.Keys)
                            {
                                tempRegions[c] = 0;
                            }
                        }
                    }
                }
            }
        }

        //加上身体的范围
        for (int i = 0; i < bodyList.Count; i++)
        {
            // The body cells are added too, so the line the player drew becomes region along with
            // the area it encloses.
            tempRegions[bodyList[i]] = 0;
        }

        // Every collected cell goes through AddRegionForPlayer, which updates the data and replays
        // birth animations on tiles already shown.
        foreach (Coordinate c in tempRegions.Keys)
        {
            AddRegionForPlayer(c, userId, hsvData);
        }
    }

}
