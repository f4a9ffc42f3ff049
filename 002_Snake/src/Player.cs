/*
 * A Unity component that represents one snake player on a grid map. A server create message sets
 * it up through InitPlayer or InitPlayerWithTeamMode, which fill the identity, config entries and
 * region run list, then call CreateRegion, CreateBody and CreateHead in that order. While the
 * state is Alive, Update turns and moves the head in world space at 0.1 world units per grid cell.
 * UpdateAfterMove then lays temporary body cells on each cell the head leaves, and OnMoveCommond
 * replaces those temporaries with permanent body cells between command points. Every map change
 * goes through GamePlayManager's MapController, and m_mode chooses the free or team variant of
 * each call. OnDieCommond moves to Dying, and a coroutine waits, sets Died and tears down the
 * objects and map data. SetColor and SetHSVData supply values that CreateHead and AddBody read, so
 * they take effect only when set before init.
 */
using Snake.BasicTypes;
using Snake.GameLogic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = Snake.BasicTypes.Vector2;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 玩家
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// 玩家游戏模式（现在是两种）
    /// </summary>
    public enum PlayerMode
    {
        FreeMode,                                       //自由PK模式
        TeamBattle,                                     //组队PK模式
    }
    /// <summary>
    /// 玩家状态
    /// </summary>
    public enum PlayerState
    {
        None,                                           //无（数据还未初始化，出生动画还没开始）
        Borning,                                        //出生（未使用，出生动画和普通的状态一样）
        Alive,                                          //普通
        Dying,                                          //死亡前状态
        Died,                                           //已死亡
        Leaving,                                        //离开
    }

    //黄金数据
    private const float DIE_DURATION = 0.6f;            //白~~死亡时间
    /// <summary>
    /// World Y heights keep the head above the body layer and the region layer at ground level.
    /// </summary>
    private const float HEAD_POS_Y = 2.0f;              //头高度
    private const float BODY_POS_Y = 1.0f;              //身体高度
    private const float REGION_POS_Y = 0.0f;            //领地高度
    /// <summary>
    /// World units per grid cell: cell (x, y) maps to world x = x*0.1 and z = y*0.1. The server
    /// moveSpeed is scaled by the same factor.
    /// </summary>
    private const float UNIT_VALUE = 0.1f;              //速度（统一大小单位量）
    /// <summary>
    /// 移动速度
    /// </summary>
    public float MOVE_SPEED = 0.5f;
    /// <summary>
    /// 隐身特效预制件
    /// </summary>
    public GameObject m_InvisibleEffectPrefab;          //隐身特效obj
    /// <summary>
    /// 玩家ui使用的预制件，以及实例化的游戏物体和controller
    /// </summary>
    public GameObject m_headBarPrefab;
    /// <summary>
    /// 分数Animator预制件
    /// </summary>
    public GameObject m_scorePrefab;                    //分数prefab
    /// <summary>
    /// Filled from the create message's run-length region entries and consumed once by
    /// CreateRegion.
    /// </summary>
    private List<Vector2> m_regionPointList = new List<Vector2>();//领地收到玩家的创建数据为一系列点（范围内的非边界点）
    /// <summary>
    /// Raw body points from the create message. The list is assigned by reference, not copied.
    /// </summary>
    private List<Vector2> m_bodyList = new List<Vector2>();
    /// <summary>
    /// Permanent body cells the map accepted. Invisibility, the death animation and teardown all
    /// walk this list, so only accepted cells are stored here.
    /// </summary>
    private List<Coordinate> m_bodyDataList = new List<Coordinate>();
    /// <summary>
    /// Filled by UpdateAfterMove as the head crosses cells. Those cells are taken off the map at
    /// every OnMoveCommond, and the list is cleared there.
    /// </summary>
    private List<Coordinate> m_tempBodyDataList = new List<Coordinate>();//所有临时身体节点
    /// <summary>
    /// Spawn cell in grid units. It is read only by CreateHead to place the head.
    /// </summary>
    private UnityEngine.Vector2 m_headPos;
    private GameObject m_headObj;
    private PlayerMode m_mode;                          //玩家模式

    //场景物件与组建
    private GameObject m_lightObj;                      //光圈
    private GameObject m_DeadHeadObj;                   //死亡特效物体
    private GameObject m_SpeedUpEffectObj;              //加速光圈
    private GameObject m_invisibleEffectObj;            //隐身特效
    private PlayerHeadController m_headController;

    //定位与领地计算相关
    private Coordinate m_lastCod = new Coordinate(){ x = ConstantManager.INVALID_DATA_USHORT, y = ConstantManager.INVALID_DATA_USHORT};        //上一个坐标（行走中有变化才会更新，折线或首次获取数据后更新）
    private Coordinate m_lastTempBodyCod;                                                                                   //上一个临时坐标

    //视觉资源（显现相关）
    private CharacterItemEntry m_headEntry;
    private CharacterItemEntry m_footEntry;
    private CharacterItemEntry m_lightEntry;
    private CharacterHeadAnimDataEntry m_animEntry;
    //动作相关
    private CmdControl m_currentDirection;              //当前方向
    /// <summary>
    /// Update turns the head toward this value by at most 20 degrees per frame.
    /// </summary>
    private Quaternion m_headTargetRotation;            //头部目标朝向
    private bool isSpeedUp;                             //是否加速中
    /// <summary>
    /// Only Alive lets Update move the head and lets OnReceiveCmdControl forward input.
    /// </summary>
    private PlayerState m_state = PlayerState.None;     //心跳玩家的状态用的（控制是否执行update的MOVE()）

    //游戏数据
    private int m_headId = -1;                          //头部id
    private int m_footId = -1;                          //足部id
    private int m_lightId = -1;                         //光环这样的光圈id

    //颜色相关
    private Color m_selfColor;                          //名字颜色
    private HSVData m_selfHSVData;                      //身体与领地颜色数据

    //数据更改相关
    private bool m_invisible = false;                    //是否隐身
    private ulong m_userID;                              //该角色玩家的UserId(后台账号，不会变)
    private ulong m_playerID;                            //该角色玩家的PlayerId(游戏中的角色ID，一个user可以对应多个)
    private TeamID m_teamID = TeamID.team_none;          //该角色的TeamId（如果为组队模式，就会赋值）
    /// <summary>
    /// Tells whether the last command point lies in this player's own region. OnMoveCommond uses it
    /// to choose which end a body segment is built from.
    /// </summary>
    private bool m_lastCmdPosInRegion = false;           //命令点是否在领地内的标记
    private string m_nickName = string.Empty;            //昵称
    private bool m_isInvisibleWhenDied;                  //死亡时是否隐身
    private MainPlayerDiedInfo deadInfo;                 //死亡信息
    private bool m_firstInit = true;                     //是否首次初始化

    //UI
    private PlayerHeadBarController m_headBarController;    //玩家名字与图标跟随头像
    private GameObject m_scoreObj;                          //分数物体
    private PlayerScoreController m_playerScoreController;  //分数物体的controller
    private Animator m_scoreAnimator;
    private bool m_isNewplayerGuide = false;                //新手指引（新手指引不显示）

    //数据更改相关
    int m_rank = 0;                                         // 1,2,3表示玩家的杀戮榜排名
    bool m_isMostKill;                                      // 曾经击杀数最多
    bool m_isLegendary = false;                             // 传奇玩家
    #region //待数据更改触发的显示变化
    /// <summary>
    /// Grid cell of the last direction command. It is the fixed end of the next permanent body
    /// segment.
    /// </summary>
    private Vector2 m_lastCommondPos = new Vector2();
    public Vector3 GetHeadPos()
    {
        return m_headObj.transform.position;
    }
    
    public int HeadId { get { return m_headId; } }
    public ulong PlayerId { get { return m_playerID; } }
    public TeamID SelfTeamID { get { return m_teamID; } }
    public bool Invisible { get { return m_invisible; } }
    public ulong UserId { get { return m_userID; } }
    public string NickName { get { return m_nickName; } }
    /// <summary>
    /// Each setter below stores its flag and refreshes the head bar icon right away.
    /// </summary>
    public int Rank
    {
        get { return m_rank; }
        set
        {
            m_rank = value;
            UpdateHeadBar();
        }
    }
    public bool IsMostKill
    {
        get { return m_isMostKill; }
        set
        {
            m_isMostKill = value;
            UpdateHeadBar();
        }
    }
    public bool IsLegendary
    {
        get { return m_isLegendary; }
        set
        {
            m_isLegendary = value;
            UpdateHeadBar();
        }
    }
    #endregion
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Picks a single icon by priority: rank 1, 2 or 3 first, then most kills, then legendary, else
    /// none. For example, rank 2 with the legendary flag set shows the second-place icon. Before
    /// CreateHead has made the controller this does nothing, and CreateHead calls it at its end so
    /// earlier settings still show.
    /// </summary>
    void UpdateHeadBar()
    {
        if(null != m_headBarController)
        {
            if (m_rank == 1)
            {
                m_headBarController.Show1stIcon();
            }
            else if (m_rank == 2)
            {
                m_headBarController.Show2ndIcon();
            }
            else if (m_rank == 3)
            {
                m_headBarController.Show3rdIcon();
            }
            else if (m_isMostKill)
            {
                m_headBarController.ShowMostKillIcon();
            }
            else if (m_isLegendary)
            {
                m_headBarController.ShowLegendIcon();
            }
            else
            {
                m_headBarController.ShowNone();
            }
        }
    }

    /// <summary>
    /// 显示分数
    /// </summary>
    /// <param name="text"></param>
    public void ShowScore(string text)
    {
        // The score object is created on the first call and reused afterwards. Once it exists,
        // Move places it above the head each frame.
        if (m_scoreObj == null)
        {
            m_scoreObj = Instantiate(m_scorePrefab);

            m_scoreObj.transform.SetParent(MyWndManager.Instance.m_low_canvas.transform, false);
            m_playerScoreController = m_scoreObj.GetComponent<PlayerScoreController>();
        }

        m_playerScoreController.PlayScore(text);
    }
    /// <summary>
    /// 根据方向设置旋转角度
    /// </summary>
    /// <param name="direction"></param>
    void SetHeadRotationByDirection(CmdControl direction)
    {
        // A missing head is only logged. The target rotation is still stored below.
        if (null == m_headObj)
        {
            Debug.LogError("commond arrive , state is " + m_state);
        }
        // Yaw per direction: Up 180, Down 0, Left 90, Right 270, to match the Move axes (Up +z,
        // Down -z, Left -x, Right +x). Any other value keeps the previous target.
        if(direction == CmdControl.Up)
        {
            m_headTargetRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        
        else if (direction == CmdControl.Down)
        {
            m_headTargetRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (direction == CmdControl.Left)
        {
            m_headTargetRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        else if (direction == CmdControl.Right)
        {
            m_headTargetRotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
    }
    /// <summary>
    /// 玩家初始化（发过来的数据）
    /// </summary>
    /// <param name="playerCreateSTC"></param>
    public void InitPlayer(PlayerCreate_STC playerCreateSTC)//创建角色
    {
        // AddBody, SetBodyInbisible, RemoveBody, isCodInRegion and DestroyObjAndData all branch on
        // this mode.
        m_mode = PlayerMode.FreeMode;               //游戏模式赋值（自由PK）。我方角色的mode关联的mode（GamePlayMagager的enum）:mapController容器不同，维护方式（判断数据与显现）不同
        
        m_isNewplayerGuide = NewplayerGuideManager.isActive;
        // Example: a server moveSpeed of 5 gives 0.5 world units per second, which is 5 grid cells
        // per second.
        MOVE_SPEED = playerCreateSTC.moveSpeed * UNIT_VALUE;
        //另做一份记录的数据
        m_lastCod.x = ConstantManager.INVALID_DATA_USHORT;      //临时变量，代表无领地的标记（创建后两者都为0，0是一个有效的值，因此使用65535代表初始值）
        m_lastCod.y = ConstantManager.INVALID_DATA_USHORT;

        //触发播放（发包或时间到了清空后开始播放的带特效动画）的协程，进行强行停止
        StopAllCoroutines();
        //（领地）列表数据清空
        m_regionPointList.Clear();

        m_userID = playerCreateSTC.userId;                                  //将数据内userid赋值给该实例
        m_playerID = playerCreateSTC.playerId;                              //将数据内Id赋值给该实例
        m_nickName = playerCreateSTC.tempNickName;                        //将数据，tempNickName内赋值给该实例
        // The head, foot and halo ids select config entries. The foot entry's model is passed to
        // the map for every body cell.
        m_headId = (int)playerCreateSTC.headId;                             //将数据内headid赋值给该实例
        m_footId = (int)playerCreateSTC.bodyId;                             //将数据内bodyId赋值给该实例（身体部分名称是body）
        m_lightId = (int)playerCreateSTC.haloId;                            //将数据内haloid赋值给该实例
        m_invisible = playerCreateSTC.invisible;                            //将数据内隐身赋值给该实例（因为服务器消息，该值也受到更改，还会改到body相关）

        // A zero head id is replaced by a fixed id, so the config and animation lookups below run
        // with a nonzero key.
        if(m_headId == 0)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "headId is 0!!!!!!", this);//错误则默认使用penguin
            m_headId = 10002;
        }
        //表现相关的数据
        m_headEntry = ConfigContainer.Instance.GetCharacterItemEntry(m_headId, eConfigType.characterHead);
        m_footEntry = ConfigContainer.Instance.GetCharacterItemEntry(m_footId, eConfigType.characterFoot);
        if(null == m_footEntry)
        {
            Debug.LogError(" error foot id = " + m_footId);
        }
        m_lightEntry = ConfigContainer.Instance.GetCharacterItemEntry(m_lightId, eConfigType.characterLight);
        CharacterHeadAnimDataBase headAnimDataDic = ConfigContainer.Instance.GetScriptableObject<CharacterHeadAnimDataBase>(eConfigType.characterHeadAni);
        Dictionary<int, CharacterHeadAnimDataEntry> headAnimDic = headAnimDataDic.Get();
        // The dictionary indexer throws KeyNotFoundException if the head id has no animation
        // entry.
        m_animEntry = headAnimDic[m_headId];

        //状态与方向赋值
        m_state = PlayerState.Alive;                                                                    //状态赋值

        //事件分发逻辑：
        if (IsMainPlayer() && m_firstInit)                                                                //判断是否为自己，并且是首次游戏创建玩家
        {
            // Registered only on the first init, so a later re-init of the same component does not
            // add a second handler. OnDestroy removes it.
            EventManager.Instance.RegisteEvent(EventType.CmdControl, OnReceiveCmdControl);              //打需要
        }

        // 杀人者
        if (IsMainPlayer() && playerCreateSTC.enemy != 0)
        {
            // A nonzero enemy id becomes the tracked killer, which IsMurder compares against.
            GamePlayManager.Instance.MurderPlayerId = playerCreateSTC.enemy;                            //打需要
        }
        
        if (IsMainPlayer())
        {
            SoundManager.Instance.PlaySoundEffect("Reborn");
        }

        //更变头部的角度（按服务器的渲染数据更变，如方向）
        m_currentDirection = ParseDirection(playerCreateSTC.defaultDirection);                          //创建的玩家数据解析，渲染数据

        //设置信息
        m_headPos = new UnityEngine.Vector2(playerCreateSTC.head.x, playerCreateSTC.head.y);            //头部位置
        // The spawn cell also becomes the first command point, so the first body segment starts
        // here.
        m_lastCommondPos.x = (ushort)playerCreateSTC.head.x;
        m_lastCommondPos.y = (ushort)playerCreateSTC.head.y;
        // This queries map data before CreateRegion below adds this player's region cells.
        m_lastCmdPosInRegion = isPosInRegion(m_lastCommondPos);                                    //判断是否在领地内，在身体部分的创建会使用
        //初始化领地（从服务器接收的数据）
        for (int i = 0, list_length = playerCreateSTC.region.Count; i < list_length; ++i)
        {
            // Each entry is a run: x and y give the start and z the length along x. For example
            // (10, 4, 3) adds cells (10,4), (11,4) and (12,4).
            Snake.BasicTypes.Vector3 area = playerCreateSTC.region[i];
            for (ushort j = 0; j < (ushort)area.z; ++j)
            {
                Vector2 vec = new Vector2();
                vec.y = (ushort)area.y;
                vec.x = (ushort)(area.x + j);

                m_regionPointList.Add(vec);
            }
        }
        //初始化身体
        m_bodyList = playerCreateSTC.body;

        //==============正式渲染============================
        CreateRegion();//创建领地数据
        // Order matters: CreateHead needs m_headPos and the config entries, and CreateBody needs
        // m_footEntry and m_selfHSVData.
        CreateBody();//创建身体数据
        CreateHead();//创建头部数据（prefab载入的物体）（生成脚的地方）（顶点预制件的数据更改impor的更改，光圈（身体上）根据上层页面的点击效果测试，身体部分的颜色拿到InitPlayer）
        //========== 头部特效表现 ===========================
        if (IsMainPlayer())
        {
            // The camera follows the main player's head transform.
            EventManager.Instance.TriggerEvent(EventType.CameraTargetCreate, m_headObj.transform);
        }

        // Announces the tracked killer's spawn position if this player is that killer.
        if (IsMurder())
        {
            EventManager.Instance.TriggerEvent(EventType.MurderCreate, m_headObj.transform.position);
        }
        //状态相关
        m_state = PlayerState.Alive;
        // Runs after CreateHead, so m_headObj exists. Update then turns the head toward this
        // target.
        SetHeadRotationByDirection(m_currentDirection);                                             //根据收到的数据设置头部角度

        //隐身相关
        SetInvisible(m_invisible);                                                                  //根据收到的数据设置隐身

        m_firstInit = false;
    }
    /// <summary>
    /// 队伍模式下玩家初始化
    /// </summary>
    /// <param name="tpc"></param>
    public void InitPlayerWithTeamMode(TeamPlayerCreate_STC tpc)//创建角色
    {
        // Team mode also stores a team id, and it routes map calls to the team variants.
        m_mode = PlayerMode.TeamBattle;

        m_isNewplayerGuide = NewplayerGuideManager.isActive;
        MOVE_SPEED = tpc.moveSpeed * UNIT_VALUE;
        //另做一份记录的数据
        m_lastCod.x = ConstantManager.INVALID_DATA_USHORT;      //临时变量，代表无领地的标记（创建后两者都为0，0是一个有效的值，因此使用65535代表初始值）
        m_lastCod.y = ConstantManager.INVALID_DATA_USHORT;

        //触发播放（发包或时间到了清空后开始播放的带特效动画）的协程，进行强行停止
        StopAllCoroutines();
        //（领地）列表数据清空
        m_regionPointList.Clear();

        m_userID = tpc.userId;                                  //将数据内userid赋值给该实例
        m_playerID = tpc.playerId;                              //将数据内Id赋值给该实例
        // The team id is what isCodInRegion compares against in team mode and what
        // IsInMainPlayerTeam checks.
        m_teamID = (TeamID)tpc.teamId;
        m_nickName = tpc.tempNickName;                        //将数据，tempNickName内赋值给该实例
        m_headId = (int)tpc.headId;                             //将数据内headid赋值给该实例
        m_footId = (int)tpc.bodyId;                             //将数据内bodyId赋值给该实例（身体部分名称是body）
        m_lightId = (int)tpc.haloId;                            //将数据内haloid赋值给该实例
        m_invisible = tpc.invisible;                            //将数据内隐身赋值给该实例（因为服务器消息，该值也受到更改，还会改到body相关）

        if(m_headId == 0)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "headId is 0!!!!!!", this);//错误则默认使用penguin
            m_headId = 10002;
        }
        //表现相关的数据
        m_headEntry = ConfigContainer.Instance.GetCharacterItemEntry(m_headId, eConfigType.characterHead);
        m_footEntry = ConfigContainer.Instance.GetCharacterItemEntry(m_footId, eConfigType.characterFoot);
        if (null == m_footEntry)
        {
            Debug.LogError(" error foot id = " + m_footId);
        }
        m_lightEntry = ConfigContainer.Instance.GetCharacterItemEntry(m_lightId, eConfigType.characterLight);
        CharacterHeadAnimDataBase headAnimDataDic = ConfigContainer.Instance.GetScriptableObject<CharacterHeadAnimDataBase>(eConfigType.characterHeadAni);
        Dictionary<int, CharacterHeadAnimDataEntry> headAnimDic = headAnimDataDic.Get();
        m_animEntry = headAnimDic[m_headId];

        //状态与方向赋值
        m_state = PlayerState.Alive;                                                                    //状态赋值

        //事件分发逻辑：
        if (IsMainPlayer() && m_firstInit)                                                                //判断是否为自己，并且是首次游戏创建玩家
        {
            EventManager.Instance.RegisteEvent(EventType.CmdControl, OnReceiveCmdControl);              //打需要
        }

        // 杀人者
        if (IsMainPlayer() && tpc.enemy != 0)
        {
            GamePlayManager.Instance.MurderPlayerId = tpc.enemy;                            //打需要
        }

        if (IsMainPlayer())
        {
            SoundManager.Instance.PlaySoundEffect("Reborn");
        }

        //更变头部的角度（按服务器的渲染数据更变，如方向）
        m_currentDirection = ParseDirection(tpc.defaultDirection);                          //创建的玩家数据解析，渲染数据

        //设置信息
        m_headPos = new UnityEngine.Vector2(tpc.head.x, tpc.head.y);            //头部位置
        m_lastCommondPos.x = (ushort)tpc.head.x;
        m_lastCommondPos.y = (ushort)tpc.head.y;
        // Body and head follow the same flow as free mode, but no region runs are read here, so
        // the region list cleared above stays empty.
        m_lastCmdPosInRegion = isPosInRegion(m_lastCommondPos);                                    //判断是否在领地内，在身体部分的创建会使用
        //初始化身体
        m_bodyList = tpc.body;

        // Only body and head are built in team mode; CreateRegion is not called.
        CreateBody();//创建身体数据
        CreateHead();//创建头部数据（prefab载入的物体）（生成脚的地方）（顶点预制件的数据更改impor的更改，光圈（身体上）根据上层页面的点击效果测试，身体部分的颜色拿到InitPlayer）
        //========== 头部特效表现 ===========================
        if (IsMainPlayer())
        {
            // Unlike free mode, no killer spawn event is sent here.
            EventManager.Instance.TriggerEvent(EventType.CameraTargetCreate, m_headObj.transform);
        }
        //状态相关
        m_state = PlayerState.Alive;
        SetHeadRotationByDirection(m_currentDirection);                                             //根据收到的数据设置头部角度

        //隐身相关
        SetInvisible(m_invisible);                                                                  //根据收到的数据设置隐身

        m_firstInit = false;
    }
    //获取头部transform
    public Transform GetHeadTrans()
    {
        // Returns null before CreateHead runs. After Destroy it also returns null, through Unity's
        // object comparison.
        if(null != m_headObj)
        {
            return m_headObj.transform;
        }
        return null;
    }
    /// <summary>
    /// 速度改变
    /// </summary>
    /// <param name="scstc"></param>
    public void SpeedChange(SpeedChanged_STC scstc)
    {
        // The new speed applies at once to both the begin and end cases.
        MOVE_SPEED = scstc.moveSpeed * UNIT_VALUE;

        // Begin shows the speed effect, plays the head's speed sound for the main player only, and
        // switches to the speed-up animation. isSpeedUp lets the attack animation return to the
        // right loop.
        if (scstc.begin)
        {
            if (m_SpeedUpEffectObj)
            {
                m_SpeedUpEffectObj.SetActive(true);
            }

            if (IsMainPlayer())
            {
                SoundManager.Instance.PlaySoundEffect(m_animEntry.m_speedSfx);
            }
            isSpeedUp = true;
            m_headController.PlaySpeedUpAnim();
        }
        else
        {
            isSpeedUp = false;
            // When speed-up ends, visuals are restored only while Alive. During Dying the head is
            // already hidden by PlayDieAnim.
            if (m_state == PlayerState.Alive)
            {
                m_SpeedUpEffectObj.SetActive(false);
                m_headController.PlayRunAnim();
            }
        }
    }
    /// <summary>
    /// 创建头部
    /// </summary>
    private void CreateHead()
    {
        // Builds the head and its attachments, then the floating name bar. All 3D parts go onto
        // the GamePlay layer.
        if (m_headEntry != null && m_headEntry.model != null)
        {
            m_headObj = GameObject.Instantiate(m_headEntry.model);
            m_headObj.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GamePlay"));
        }
        else
        {
            TraceUtil.LogError(SystemModel.GamePlay, "can`t get characterHead,headId = " + m_headId, null);
        }
        m_headObj.transform.parent = transform;
        // The +0.05 puts the head at the centre of its cell. For example, cell (25, 40) gives
        // world (2.55, 2.0, 4.05).
        m_headObj.transform.position = new Vector3(m_headPos.x * UNIT_VALUE + 0.05f, HEAD_POS_Y, m_headPos.y * UNIT_VALUE + 0.05f);

        if (m_lightEntry != null && m_lightEntry.model != null)
        {
            m_lightObj = GameObject.Instantiate(m_lightEntry.model);
            m_lightObj.transform.parent = m_headObj.transform;
            // The local y of 1 - 2 = -1 puts the halo at body height under the head.
            m_lightObj.transform.localPosition = new Vector3(0, BODY_POS_Y - HEAD_POS_Y, 0);
            m_lightObj.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GamePlay"));
        }

        // The speed-up effect is a child of the head and starts inactive; SpeedChange toggles it.
        m_SpeedUpEffectObj = Instantiate(m_animEntry.m_speedEffect);
        m_SpeedUpEffectObj.transform.parent = m_headObj.transform;
        m_SpeedUpEffectObj.transform.localPosition = new Vector3(0.0f, -0.5f, 0);
        m_SpeedUpEffectObj.SetActive(false);
        m_SpeedUpEffectObj.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GamePlay"));

        // Parented to the player root, not the head, so it stays visible when SetInvisible
        // deactivates the head. Move keeps it at the head position.
        m_invisibleEffectObj = Instantiate(m_InvisibleEffectPrefab);
        m_invisibleEffectObj.transform.SetParent(transform);
        m_invisibleEffectObj.transform.position = m_headObj.transform.position;
        m_invisibleEffectObj.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GamePlay"));

        m_headController = m_headObj.GetComponent<PlayerHeadController>();
        m_headController.Init(m_headId);

        //ui名字与头像创建
        GameObject headBarObj = Instantiate(m_headBarPrefab);
        // The name bar lives on the low UI canvas, not in the 3D scene. Move converts the head
        // position to that canvas each frame.
        m_headBarController = headBarObj.GetComponent<PlayerHeadBarController>();
        m_headBarController.transform.SetParent(MyWndManager.Instance.m_low_canvas.transform, false);
        // It is hidden during the new-player guide.
        m_headBarController.gameObject.SetActive(false == m_isNewplayerGuide);
        // m_selfColor comes from SetColor, so it must be set before init to show here.
        m_headBarController.SetTextColor(m_selfColor);
        if(!IsMainPlayer())
        {
            m_headBarController.SetText(m_nickName);
        }
        else
        {
            m_headBarController.SetText(m_nickName);
        }
        // Applies any rank or flag values set before the head bar existed.
        UpdateHeadBar();
    }

    /// <summary>
    /// 创建身体
    /// </summary>
    private void CreateBody()
    {
        // Only cells the map accepts are recorded, so later invisibility and removal calls touch
        // only cells actually placed.
        int bodyCount = m_bodyList.Count;
        for (int i = 0; i < bodyCount; ++i)
        {
            Coordinate cod = new Coordinate();
            cod.x = m_bodyList[i].x;
            cod.y = m_bodyList[i].y;
            bool isCreate = AddBody(cod);
            if (isCreate)
            {
                m_bodyDataList.Add(cod);
            }
        }
    }
    
    /// <summary>
    /// 添加body（根据模式而调用不同的，统一的）
    /// </summary>
    /// <param name="cod"></param>
    /// <param name="isTemp"></param>
    /// <returns></returns>
    private bool AddBody(Coordinate cod, bool isTemp = false)
    {
        // Returns the map's answer on whether the cell was placed. isTemp marks trail cells. A
        // mode outside the two listed gives false.
        if (m_mode == PlayerMode.FreeMode)
        {
            return GamePlayManager.Instance.MapController.AddBodyForPlayer(cod, m_userID, m_selfHSVData, m_footEntry.model, m_invisible, isTemp);
        }
        else if (m_mode == PlayerMode.TeamBattle)
        {
            return GamePlayManager.Instance.MapController.AddTeamBodyForPlayer(cod, m_userID, m_teamID, m_selfHSVData, m_footEntry.model, m_invisible, isTemp);//groupteam的私有方法
        }
        return false;
    }
    /// <summary>
    /// 设置身体内是否隐身
    /// </summary>
    /// <param name="cod"></param>
    /// <param name="invisible"></param>
    private void SetBodyInbisible(Coordinate cod, bool invisible)
    {
        // Toggles visibility of a single body cell in the map's data for the current mode.
        if (m_mode == PlayerMode.FreeMode)
        {
            GamePlayManager.Instance.MapController.MapDataManager.SetBodyInvisible(cod, m_userID, invisible);
        }
        else if (m_mode == PlayerMode.TeamBattle)
        {
            GamePlayManager.Instance.MapController.MapDataManager.SetTeamBodyInvisible(cod, m_userID, invisible);
        }
    }

    /// <summary>
    /// 判断队伍是不是主玩家的队伍
    /// </summary>
    /// <returns></returns>
    public bool IsInMainPlayerTeam()
    {
        // A player with no team is never counted as a teammate, even though the main player's team
        // id may also be none.
        if (m_teamID != TeamID.team_none && m_teamID == GamePlayManager.Instance.PlayerManager.MainPlayerTeamId)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 设置玩家隐身状态
    /// </summary>
    /// <param name="invisible"></param>
    public void SetInvisible(bool invisible)  //玩家表现（身体的部分，在足部组件（角色足部组件，不是脚）
    {
        // The flag is applied to both temporary and permanent body cells before the head visuals
        // change.
        m_invisible = invisible;
        for (int i = 0; i < m_tempBodyDataList.Count; i++)
        {
            SetBodyInbisible(m_tempBodyDataList[i], m_invisible);
        }

        for (int i = 0; i < m_bodyDataList.Count; i++)
        {
            SetBodyInbisible(m_bodyDataList[i], m_invisible);
        }

        // Players other than the main player and its teammates vanish fully (halo, head and name
        // bar) and show the invisible effect instead. The main player and teammates keep their
        // visuals and only get the sound when turning invisible.
        if (!IsMainPlayer() && !IsInMainPlayerTeam())
        {
            if (null != m_lightObj)
            {
                m_lightObj.SetActive(!invisible);
            }
            m_headObj.SetActive(!invisible);
            m_invisibleEffectObj.SetActive(invisible);
            // The name bar stays hidden during the guide even when the player becomes visible.
            m_headBarController.gameObject.SetActive(!invisible && !m_isNewplayerGuide);
        }
        else
        {
            if (invisible)
            {
                SoundManager.Instance.PlaySoundEffect("Invisible");
            }
            m_invisibleEffectObj.SetActive(false);
        }
    }

    /// <summary>
    /// 根据两点创建身体
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    private void CreateBodyBetweenTwoPoint(Vector2 startPoint, Vector2 endPoint)
    {
        // Converts protocol points to Coordinate and uses the axis-aligned overload.
        Coordinate start = new Coordinate();
        start.x = startPoint.x;
        start.y = startPoint.y;
        Coordinate end = new Coordinate();
        end.x = endPoint.x;
        end.y = endPoint.y;

        CreateBodyBetweenTwoPoint(start, end);
    }
    /// <summary>
    /// 根据两点创建身体（是否是折线，根据同一坐标轴是否相同）
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    private void CreateBodyBetweenTwoPoint(Coordinate startPoint, Coordinate endPoint)
    {
        // A segment must be horizontal or vertical. A diagonal pair is logged but still walked
        // along both axes from the start point.
        int xgap = endPoint.x - startPoint.x;//根据同一坐标轴是否相同，检验是否错误
        int ygap = endPoint.y - startPoint.y;
       
        if(xgap != 0 && ygap != 0)
        {
            TraceUtil.LogError(SystemModel.GamePlay, "wrong direction command pos!!!!!", null);
        }
 
        // With equal points the single cell is added, since neither loop below runs.
        if (xgap == 0 && ygap == 0)
        {
            Coordinate cod = new Coordinate();
            cod.x = startPoint.x;
            cod.y = startPoint.y;
            bool isCreate = AddBody(cod);
            if (isCreate)
            {
                m_bodyDataList.Add(cod);
            }
        }

        // Walks from start toward end and leaves out the end cell. For example, start x=5 and end
        // x=8 gives cells 5, 6 and 7.
        for (int i = 0; i < System.Math.Abs(xgap); i++)
        {
            // The sign of the gap is +1 or -1 and sets the step direction.
            int isPadded = xgap / System.Math.Abs(xgap);
            Coordinate cod = new Coordinate();
            cod.x = (ushort)(startPoint.x + isPadded * i);
            cod.y = (ushort)startPoint.y;
            bool isCreate = AddBody(cod);
            if (isCreate)
            {
                m_bodyDataList.Add(cod);
            }
            else
            {
                // When the last command point was in the region, the first cell the map refuses
                // ends the run, so the segment stops where it meets refused ground.
                if(m_lastCmdPosInRegion)
                {
                    break;
                }
            }
        }

        for (int i = 0; i < System.Math.Abs(ygap); i++)
        {
            int isPadded = ygap / System.Math.Abs(ygap);
            Coordinate cod = new Coordinate();
            // Same walk along y, with x fixed at the start point.
            cod.y = (ushort)(startPoint.y + isPadded * i);
            cod.x = (ushort)startPoint.x;
            bool isCreate = AddBody(cod);
            if (isCreate)
            {
                m_bodyDataList.Add(cod);
            }
            else
            {
                if (m_lastCmdPosInRegion)
                {
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// 创建领地（收到创建就会触发，玩家创建时会触发，显现就不触发）
    /// </summary>
    private void CreateRegion()
    {
        // Every listed point is added as a region cell owned by this user, with the player's HSV
        // colour.
        int regionCount = m_regionPointList.Count;
        for (int j = 0; j < regionCount; j++)
        {
            Vector2 point = m_regionPointList[j];
            Coordinate cod = new Coordinate();
            cod.x = point.x;
            cod.y = point.y;
            GamePlayManager.Instance.MapController.AddRegionForPlayer(cod, m_userID, m_selfHSVData);
        }
    }
    /// <summary>
    /// update的总方法
    /// </summary>
    private void Update()
    {
        // Dying, Died and None all skip movement, turning and trail laying.
        if (m_state != PlayerState.Alive)
        {
            return;
        }
        float dt = Time.deltaTime;
        //玩家状态1：Alive（活着）（该方法会在其他状态为Alive时调用）
        //旋转部分（转向部分）：（该方法会在其他状态为Move时调用）
        if (null != m_headObj)//旋转
        {
            // The turn step is 20 degrees per frame, so a 180-degree reversal takes 9 frames.
            m_headObj.transform.rotation = Quaternion.RotateTowards(m_headObj.transform.rotation, m_headTargetRotation, 20);
        }
        //移动部分（真正移动也是前进部分）：（该方法会在其他状态为Alive时调用）
        Move(dt);

        //原有的飞行部分的update：（该方法会在其他状态为Alive时调用）
        UpdateAfterMove();
    }

    //角色的移动方法
    private void Move(float dt)
    {
        if (m_headObj != null)
        {
            //获取方向，方向*速度*dt
            Vector3 dir = UnityEngine.Vector2.zero;
            // Direction maps to world axes: grid y is world z, so Up is +z.
            if (m_currentDirection == CmdControl.Up)
            {
                dir.z = 1;
            }
            else if (m_currentDirection == CmdControl.Down)
            {
                dir.z = -1;
            }
            else if (m_currentDirection == CmdControl.Left)
            {
                dir.x = -1;
            }
            else if (m_currentDirection == CmdControl.Right)
            {
                dir.x = 1;
            }
            // Example: dt 0.02 s at 0.5 units/s gives a step of 0.01 units, a tenth of a cell.
            Vector3 directionForFrame = dt * MOVE_SPEED * dir;//dt*速率实际像素/帧

            //内部头部的移动
            if (m_isNewplayerGuide)//在新玩家指引的时候应该补充另外的内部移动数据的机制
            {
                // During the guide, the main player moves only when the guide allows that step's
                // distance. Other players move only while the guide's general flag allows it.
                if(IsMainPlayer())//是新玩家
                {
                    if(NewplayerGuideManager.Instance.IsPlayerAllowMove(dt * MOVE_SPEED))//如果是自己的新玩家判断是不是允许移动
                    {
                        m_headObj.transform.position += directionForFrame;
                    }
                }
                else//不是新玩家，沿主玩家一起移动（保证相对位置，上次随机出来的）
                {
                    if (NewplayerGuideManager.Instance.IsAllowMove())
                    {
                        m_headObj.transform.position += directionForFrame;
                    }
                }
            }
            else
            {
                //正常移动（不超出地图）
                if (!GamePlayManager.Instance.MapController.IsPosOutOfMap(m_headObj.transform.position + directionForFrame))
                {
                    m_headObj.transform.position = m_headObj.transform.position + directionForFrame;
                }
            }
            
            //头部特效的移动
            m_invisibleEffectObj.transform.position = m_headObj.transform.position;

            //ui头部信息的移动
            Vector3 headVec = m_headObj.transform.position;
            // The name bar anchor is 0.15 units ahead on z; the score anchor below uses 0.3 so the
            // two do not overlap.
            headVec.z += 0.15f;
            UnityEngine.Vector2 pos;
            // Converts the world point to screen space and then to local coordinates under the UI
            // root, using the UI camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(MyWndManager.Instance.m_root, Camera.main.WorldToScreenPoint(headVec), MyWndManager.Instance.m_camera, out pos);

            m_headBarController.transform.localPosition = pos;

            if (m_isNewplayerGuide && IsMainPlayer())
            {
                EventManager.Instance.TriggerEvent(EventType.NewplayerUpdateTipsPos, pos);
            }

            //上文字
            if (null != m_scoreObj)
            {
                Vector3 headVec1 = m_headObj.transform.position;
                headVec1.z += 0.3f;
                UnityEngine.Vector2 pos1;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(MyWndManager.Instance.m_root, Camera.main.WorldToScreenPoint(headVec1), MyWndManager.Instance.m_camera, out pos1);
                m_playerScoreController.SetPos(pos1);
            }

            // Main player position drives its listeners. The tracked killer's position is
            // broadcast only outside team battle mode.
            if(IsMainPlayer())
            {
                EventManager.Instance.TriggerEvent(EventType.UpdateMainPlayerPos, m_headObj.transform.position);
            }
            else if (GamePlayManager.Instance.CurrentGameMode != GameMode.TeamBattleMode && IsMurder())
            {
                EventManager.Instance.TriggerEvent(EventType.UpdateMurderPlayerPos, m_headObj.transform.position);
            }
        }
    }
    //移动后更新（头部进入新格子时，在离开的格子创建临时身体节点）
    private void UpdateAfterMove()
    {
        // The first frame after init only seeds the cursor and lays no trail.
        if (m_lastCod.x == ConstantManager.INVALID_DATA_USHORT)//已经判定为空
        {
            m_lastCod = GetCoordinateByPos(m_headObj.transform.position);//获取坐标数据
        }
        else//坐标存在
        {
        
            //（判定的机制如果头移动一位，就会判定，有什么新数值
            //获取角色位置
            Vector3 headVec = m_headObj.transform.position;
            // 判定，得到的临时数据（到精度的换算位置）
            Coordinate newCod = GetCoordinateByPos(headVec);

            // A new cell counts only when the head enters it in the travel direction. For example,
            // moving Right from x 1.285 (cell 12) to 1.305 (cell 13) triggers, while a stop at the
            // border leaves the cell the same and does not.
            bool isTrigger = false;//数据判定
            //根据当前方向判断是否进入新的格子
            switch (m_currentDirection)
            {
                case CmdControl.Left:
                    if (newCod.x < m_lastCod.x)//有新数据
                    {
                        isTrigger = true;
                    }
                    break;
                case CmdControl.Right:
                    if (newCod.x > m_lastCod.x)//有新数据
                    {
                        isTrigger = true;
                    }
                    break;
                case CmdControl.Up:
                    if (newCod.y > m_lastCod.y)//有新数据
                    {
                        isTrigger = true;
                    }
                    break;
                case CmdControl.Down:
                    if (newCod.y < m_lastCod.y)//有新数据
                    {
                        isTrigger = true;
                    }
                    break;
            }
            //如果旧数据和新数据的坐标不同（碰上边缘就会不变）
            if (isTrigger)
            {
                //判断旧数据
                if (!isCodInRegion(m_lastCod)                        //获取旧数据在不在玩家领地内
                    && !m_tempBodyDataList.Contains(m_lastCod)       //在自己的临时点数据中是否
                    && !m_bodyDataList.Contains(m_lastCod))          //和正式的点数据
                {
                    CreateTempBodyInCod(m_lastCod);                 //前提是点的数据不重复
                    m_lastTempBodyCod = m_lastCod;
                }
                // The cursor advances even when no temporary body was placed.
                m_lastCod = newCod;
            }
        }
    }
    /// <summary>
    /// 在点创建临时身体节点（根据模式调用不同的）
    /// </summary>
    /// <param name="cod"></param>
    private void CreateTempBodyInCod(Coordinate cod)
    {
        //传输的点
        m_tempBodyDataList.Add(cod);
        //创建的点
        AddBody(cod, true);
    }
    /// <summary>
    /// 根据位置计算坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Coordinate GetCoordinateByPos(Vector3 pos)
    {
        Coordinate cod = new Coordinate();
        // Casting truncates, so world x 2.55 gives cell 25. World z becomes grid y.
        cod.x = (ushort)(pos.x / UNIT_VALUE);
        cod.y = (ushort)(pos.z / UNIT_VALUE);
        return cod;
    }

    /// <summary>
    /// 坐标在领地内判定（根据模式调用不同的）
    /// </summary>
    /// <param name="cod"></param>
    /// <returns></returns> 
    private bool isCodInRegion(Coordinate cod)
    {
        // Free mode checks that the cell has an owner and that the owner is this user. Team mode
        // checks that the cell's team region group matches this player's team.
        if (m_mode == PlayerMode.FreeMode)
        {
            MapBlock mapData = GamePlayManager.Instance.MapController.MapDataManager.GetMapData(cod);//非团队
            if (null == mapData)
            {
                Debug.LogError("wrong cod, x = " + cod.x + ", y = " + cod.y);
            }
            return mapData.m_hasOwner && (mapData.m_regionOwnerId == m_userID);
        }
        else if (m_mode == PlayerMode.TeamBattle)
        {
            TeamMatchMapBlock mapData = GamePlayManager.Instance.MapController.MapDataManager.GetTeamMapData(cod);//TeamMatch
            if (null == mapData)
            {
                Debug.LogError("wrong cod, x = " + cod.x + ", y = " + cod.y);
            }
            return mapData.m_teamRegionGroup.m_teamID == m_teamID;
        }
        return false;
    }
    /// <summary>
    /// 坐标在领地内判定（根据模式调用不同的）
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns> 
    private bool isPosInRegion(Vector2 pos)
    {
        // Wraps the protocol point as a Coordinate for isCodInRegion.
        Coordinate cod = new Coordinate();
        cod.x = pos.x;
        cod.y = pos.y;
        return isCodInRegion(cod);
    }

    /// <summary>
    /// 坐标在身体内判定
    /// </summary>
    /// <param name="cod"></param>
    /// <returns></returns>
    private bool isCodInBody(Coordinate cod)//获取坐标数据
    {
        // Checks permanent body cells only, not temporaries.
        return m_bodyDataList.Contains(cod);//统一使用通用方法
    }
    /// <summary>
    /// 主动播放攻击动作
    /// </summary>
    public void PlayAttackAnim()
    {
        // When the attack clip ends, the callback switches back to the looping animation.
        m_headController.PlayAttackAnim(OnAttackAnimOver);
    }
    //攻击动作（播放攻击动效），播放完毕后切角色动画
    void OnAttackAnimOver(string animName)
    {
        // Returns to speed-up or run depending on the last SpeedChange.
        if (isSpeedUp)
        {
            m_headController.PlaySpeedUpAnim(); //加速动画
        }
        else
        {
            m_headController.PlayRunAnim();     //正常动作
        }
    }
    /// <summary>
    /// 颜色设置方法（显现相关）（类似足部的光能量）
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        // Read by CreateHead for the name text colour, so set it before init.
        m_selfColor = color;
    }
    public void SetHSVData(HSVData data)//处理领地颜色数据
    {
        // Passed to every AddBody and region call, so set it before init as well.
        m_selfHSVData = data;
    }
    /// <summary>
    /// 领地填充（根据两个顶点和身体数据，送到mapcontroller的核心算法计算领地并生成）
    /// </summary>
    /// <param name="beginPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="bodyList"></param>
    public void DoFill(Coordinate beginPoint, Coordinate endPoint, List<Coordinate> bodyList)
    {
        //两坐标，玩家的userid（服务器定义）
        GamePlayManager.Instance.MapController.DoFill(beginPoint, endPoint, m_userID, bodyList, m_selfHSVData);
    }

    /// <summary>
    /// 移动后（领地更新）删除切换方向没用的临时数据切换方向
    /// </summary>
    public void RemoveUnusedBodyAfterChangeCommond()
    {
        // Removes every temporary and permanent body cell the map now shows as owned by this user.
        // It uses free-mode map lookups and removal calls for both lists.
        List<int> removeIndexTemp = new List<int>();
        // Indices are collected from the end backwards, so removing them in that order keeps the
        // rest valid. For example, [5, 2] removes 5 and then 2.
        for (int i = m_tempBodyDataList.Count - 1; i >= 0; i--)
        {
            Coordinate cod = m_tempBodyDataList[i];
            MapBlock mapData = GamePlayManager.Instance.MapController.MapDataManager.GetMapData(cod);
            if (mapData.m_regionOwnerId == m_userID)
            {
                GamePlayManager.Instance.MapController.RemoveBodyForPlayer(cod, m_userID);
                removeIndexTemp.Add(i);
            }
        }

        for (int i = 0; i < removeIndexTemp.Count; i++)
        {
            m_tempBodyDataList.RemoveAt(removeIndexTemp[i]);
        }
        removeIndexTemp.Clear();

        List<int> removeIndex = new List<int>();
        for (int i = m_bodyDataList.Count - 1; i >= 0; i--)
        {
            Coordinate cod = m_bodyDataList[i];
            MapBlock mapData = GamePlayManager.Instance.MapController.MapDataManager.GetMapData(cod);

            if (mapData.m_regionOwnerId == m_userID)
            {
                GamePlayManager.Instance.MapController.RemoveBodyForPlayer(cod, m_userID);
                removeIndex.Add(i);
            }
        }

        for (int i = 0; i < removeIndex.Count; i++)
        {
            m_bodyDataList.RemoveAt(removeIndex[i]);
        }
        removeIndex.Clear();
    }

    /// <summary>
    /// 组队领地创建后删除对应的身体点
    /// </summary>
    public void RemoveBodyAfterTeamRegionCreate(List<Vector2> m_removeList)
    {
        // List.Remove drops the first equal Coordinate from each list, then the team map removes
        // the cell.
        for (int i = 0; i < m_removeList.Count; i++)
        {
            Vector2 vec = m_removeList[i];
            Coordinate cod = new Coordinate();
            cod.x = vec.x;
            cod.y = vec.y;
            m_tempBodyDataList.Remove(cod);
            m_bodyDataList.Remove(cod);
            GamePlayManager.Instance.MapController.RemoveTeamBodyForPlayer(cod, m_userID);
        }
    }
    /// <summary>
    /// 修改常规命令点
    /// </summary>
    /// <param name="endPoint"></param>
    public void ChangeLastCmdPoint(Vector2 endPoint)
    {
        // Resets both the command point and the trail cursor. The in-region flag is not recomputed
        // here.
        m_lastCommondPos = endPoint;
        m_lastCod.x = endPoint.x;
        m_lastCod.y = endPoint.y;
    }

    /// <summary>
    /// 切换方向（作为命令点的内容：发送或处理收到的）
    /// </summary>
    /// <param name="cod"></param>
    /// <param name="Add"></param>
    public void OnChangeCommond(Coordinate cod, bool Add)
    {
        // With Add false this does nothing.
        if (Add)
        {
            GamePlayManager.Instance.MapController.AddRegionForPlayer(cod, m_userID, m_selfHSVData);
        }
    }

    public void SyncOnChangheCommond(Vector2 syncEndPos)
    {
        // Moves the command point and recomputes the in-region flag without building body or
        // moving the trail cursor.
        m_lastCommondPos.x = syncEndPos.x;
        m_lastCommondPos.y = syncEndPos.y;
        m_lastCmdPosInRegion = isPosInRegion(m_lastCommondPos);
    }
    /// <summary>
    /// 方向命令：1.变化方向处理头部旋转 2.处理节点经过领地时（命令尾在，命令头再进行领地时） 3.命令点更新
    /// </summary>
    /// <param name="directionCommand_STC"></param>
    public void OnMoveCommond(DirectionCommand_STC directionCommand_STC)
    {
        // Applies a server direction command: turn, snap the head to the command cell centre, drop
        // the temporary trail, build permanent body, and move the command point.
        m_currentDirection = ParseDirection(directionCommand_STC.direction);//数据处理

        SetHeadRotationByDirection(m_currentDirection);
        Vector2 cmdPos = directionCommand_STC.commandPos;//位置
        Coordinate cmdPosAsCod = new Coordinate();
        cmdPosAsCod.x = cmdPos.x;
        cmdPosAsCod.y = cmdPos.y;
        //设置头部（角度和位置）
        m_headObj.transform.position = GetHeadPosByProtocolVector2(directionCommand_STC.commandPos);
        //先删除临时点数据
        int tempBodyCount = m_tempBodyDataList.Count;
        // Temporary cells come off the map before permanent ones are built, so no cell is placed
        // twice.
        for (int i = 0; i < tempBodyCount; ++i)
        {
            RemoveBody(m_tempBodyDataList[i]);//删除身体数据
        }
        //创建正式身体点
        if (!isPosInRegion(cmdPos))
        {
            // If the new point is outside the region, the segment runs from the old point when
            // that was outside too. Otherwise it runs backwards from the new point, so the break
            // on refusal stops near the region edge. For example, old (5,10) in the region and new
            // (9,10) walk 9, 8, 7, 6. A new point inside the region builds no body.
            if (!m_lastCmdPosInRegion)//原状态点不在领地内
            {
                CreateBodyBetweenTwoPoint(m_lastCommondPos, cmdPos);//创建两点间身体数据
            }
            else
            {
                CreateBodyBetweenTwoPoint(cmdPos, m_lastCommondPos);
            }
        }
        //命令点更新
        m_lastCommondPos = cmdPos;
        // The flag is recomputed for the new point before the next command.
        m_lastCmdPosInRegion = isPosInRegion(m_lastCommondPos);
        m_tempBodyDataList.Clear();
        // The trail cursor restarts at the command cell, so UpdateAfterMove counts new cells from
        // there.
        m_lastCod = cmdPosAsCod;
    }
    /// <summary>
    /// 根据vector2获取头部位置（）
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    private Vector3 GetHeadPosByProtocolVector2(Vector2 vec)//获取坐标数据
    {
        Vector3 v3 = new Vector3();
        // Cell to world centre: x*0.1+0.05 on x, y*0.1+0.05 on z, at head height.
        v3.x = (float)(vec.x) * UNIT_VALUE + 0.05f;//相当于过角落偏移
        v3.y = HEAD_POS_Y;
        v3.z = (float)(vec.y) * UNIT_VALUE + 0.05f;//偏移
        return v3;
    }

    /// <summary>
    /// 方向解析
    /// </summary>
    /// <param name="directionFromServer"></param>
    /// <returns></returns>
    private CmdControl ParseDirection(int directionFromServer)//多文件关联，获取方向
    {
        // A plain cast. A value with no CmdControl member gives a zero step in Move and keeps the
        // old rotation target.
        return (CmdControl)directionFromServer;
    }
    /// <summary>
    /// 死亡时是否处于隐身
    /// </summary>
    /// <returns></returns>
    public bool IsInvisibleWhenDied()
    {
        // Set in OnDieCommond from the invisibility flag at that moment.
        return m_isInvisibleWhenDied;
    }
    /// <summary>
    /// 播放攻击
    /// </summary>
    public void PlayAttackEffect()
    {
        // The attack effect is attached under the head at body level; it is not destroyed here.
        GameObject effactGo =  Instantiate(m_animEntry.m_attackEffect);
        effactGo.transform.parent = m_headObj.transform;
        effactGo.transform.localPosition = new Vector3(0, -0.5f, 0);
        effactGo.transform.localRotation = Quaternion.identity;
        effactGo.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GamePlay"));
    }

    /// <summary>
    /// 收到死亡命令的时候（状态的表现以及方法判定，该方法会会在其他状态为Alive时调用）
    /// </summary>
    /// <param name="obj"></param>
    public void OnDieCommond(object obj)
    {
        // A death command while not Alive is only logged, and the rest still runs.
        if (!IsPlayerAlive())
        {
            Debug.LogError("OnDieCommond arrive when player is dead");
        }

        // Clearing the legendary flag also refreshes the head bar through the setter.
        IsLegendary = false;

        m_isInvisibleWhenDied = m_invisible;
        // The cast throws InvalidCastException if the payload is not a PlayerDieCommand_STC.
        PlayerDieCommand_STC pdcstc = (PlayerDieCommand_STC)obj;

        //连杀提示
        GamePlayManager.Instance.ShowMultiKillAndShutdownTip(pdcstc, NickName);

        //播放攻击特效
        if (pdcstc.murderer != 0)
        {
            // A murderer id of 0 means no killer, so no attack effect plays.
            Player murder = GamePlayManager.Instance.PlayerManager.GetPlayerByUserId(pdcstc.murderer);
            if (null != murder)
            {
                murder.PlayAttackEffect();
            }
        }

        //如果是自己死了，记录是被谁杀死的
        if (IsMainPlayer() && pdcstc.murderer != 0)
        {
            GamePlayManager.Instance.MurderPlayerId = pdcstc.murderer;
        }

        // If the main player killed the tracked killer, tracking is cleared and the killer-death
        // event fires.
        if (IsMurder() && pdcstc.murderer == NetWorkManager.onlyUserName)
        {
            GamePlayManager.Instance.MurderPlayerId = 0;
            EventManager.Instance.TriggerEvent(EventType.MurderDie, null);
        }

        // Dying stops Update and input forwarding at once, before the delay.
        m_state = PlayerState.Dying;
        //播放死亡音效
        if (IsMainPlayer())
        {
            // The main player hears its own death sound. Others make the head's attack sound only
            // when the main player is the killer.
            SoundManager.Instance.PlaySoundEffect(m_animEntry.m_deathSfx);
        }
        //被击杀的时候，播放
        else if (pdcstc.murderer == NetWorkManager.onlyUserName)
        {
            SoundManager.Instance.PlaySoundEffect(m_animEntry.m_attackSfx);

        }
        // The coroutine waits DIE_DURATION (0.6 s) before teardown. A later StopAllCoroutines from
        // a re-init would cancel it.
        StartCoroutine(StartDie(pdcstc));
    }
    /// <summary>
    /// 死亡协程
    /// </summary>
    /// <param name="pdcstc"></param>
    /// <returns></returns>
    IEnumerator StartDie(PlayerDieCommand_STC pdcstc)
    {
        // Records the killer's head id and invisibility for death listeners. With no killer found
        // these default to 0 and false.
        deadInfo = new MainPlayerDiedInfo();
        deadInfo.pdcstc = pdcstc;
        deadInfo.selfHeadId = HeadId;

        Player murder = null;
        if (pdcstc.murderer != 0)
        {
            murder = GamePlayManager.Instance.PlayerManager.GetPlayerByUserId(pdcstc.murderer);
        }

        if (murder != null)
        {
            deadInfo.isMurderInvisible = murder.Invisible;
            deadInfo.murderHeadId = murder.HeadId;
        }
        else
        {
            deadInfo.isMurderInvisible = false;
            deadInfo.murderHeadId = 0;
        }

        // The snapshot is taken only for the main player in free mode.
        if (IsMainPlayer() && m_mode == PlayerMode.FreeMode)
        {
            GamePlayManager.Instance.TakeSnapeShot(deadInfo);
        }
        
        PlayDieAnim();
        yield return new WaitForSeconds(DIE_DURATION);//次协程是死亡间隔
        // Died is set just before teardown, so IsPlayerAlive stays false from the death command
        // onward.
        m_state = PlayerState.Died;
        DestroySelf(deadInfo);
    }
    /// <summary>
    /// 玩家是否活着（判定方法参数，状态判定）
    /// </summary>
    /// <returns></returns>
    public bool IsPlayerAlive()
    {
        // True only in Alive; None, Dying and Died all count as not alive.
        return m_state == PlayerState.Alive;
    }
    private void PlayDieAnim()
    {
        // The death effect is not parented to the head, so destroying the head in
        // DestroyObjAndData leaves it in the scene.
        m_DeadHeadObj = Instantiate(m_animEntry.m_deathEffect);
        m_DeadHeadObj.transform.position = m_headObj.transform.position;
        m_DeadHeadObj.transform.ChangeLayerRecursively(LayerMask.NameToLayer("GamePlay"));        
        m_headObj.SetActive(false);

        for (int i = 0; i < m_bodyDataList.Count; i++)
        {
            // Every recorded body cell, permanent and temporary, plays its death animation,
            // followed by all of this user's region cells.
            GamePlayManager.Instance.MapController.PlayDeadAnimForBody(m_bodyDataList[i], m_userID);
        }

        for (int i = 0; i < m_tempBodyDataList.Count; i++)
        {
            GamePlayManager.Instance.MapController.PlayDeadAnimForBody(m_tempBodyDataList[i], m_userID);
        }

        GamePlayManager.Instance.MapController.PlayDeadAnimForAllRegion(m_userID);
    }
    ///判定这个角色是否是主角，考虑新玩家的部分，
    public bool IsMainPlayer()//新玩家指引时应该考虑
    {
        // During the guide the guide's own user id stands for the main player; otherwise the
        // network user id does.
        if(m_isNewplayerGuide)
        {
            return m_userID == NewplayerGuideManager.onlyUserName;
        }
        else
        {
            return m_userID == NetWorkManager.onlyUserName;
        }
    }
    /// <summary>
    /// 是否是杀人者
    /// </summary>
    /// <returns></returns>
    public bool IsMurder()
    {
        // Compares this user id with the game's tracked killer id.
        return GamePlayManager.Instance.MurderPlayerId == m_userID;
    }
    /// <summary>
    /// 摧毁自己，发事件，主角发死亡事件
    /// </summary>
    private void DestroySelf(MainPlayerDiedInfo info)
    {
        // Objects and map data are removed first, then the remove event carries the die message,
        // and the main player also sends its death info.
        DestroyObjAndData();
        EventManager.Instance.TriggerEvent(EventType.RemovePlayer, info.pdcstc);

        if (IsMainPlayer())
        {
            EventManager.Instance.TriggerEvent(EventType.MainPlayerDied, info);

            if (info.pdcstc.murderer != 0)
            {
                // If the killer still exists, the camera switches to the killer's head.
                Player player = GamePlayManager.Instance.PlayerManager.GetPlayerByUserId(info.pdcstc.murderer);
                if (null != player)
                {
                    EventManager.Instance.TriggerEvent(EventType.CameraTargetCreate, player.GetHeadTrans());
                }
            }
        }
    }

    public void DestroyObjAndData()
    {
        // Unity's object bool checks skip parts that were never created or were already destroyed.
        if (m_headObj)
        {
            Destroy(m_headObj);
        }
        if (m_SpeedUpEffectObj)
        {
            Destroy(m_SpeedUpEffectObj);
        }

        if (m_invisibleEffectObj)
        {
            Destroy(m_invisibleEffectObj);
        }
        if (m_lightObj)
        {
            Destroy(m_lightObj);
        }
        if(m_headBarController)
        {
            Destroy(m_headBarController.gameObject);
        }

        // Body cells leave the map through the mode's removal call, then each list is cleared.
        for (int i = 0; i < m_bodyDataList.Count; ++i)
        {
            RemoveBody(m_bodyDataList[i]);
        }
        m_bodyDataList.Clear();

        for (int i = 0; i < m_tempBodyDataList.Count; ++i)
        {
            RemoveBody(m_tempBodyDataList[i]);
        }
        m_tempBodyDataList.Clear();

        //移除领地
        if (m_mode == PlayerMode.FreeMode)
        {
            // Region cells are removed only in free mode.
            GamePlayManager.Instance.MapController.RemoveAllRegionForPlayer(m_userID);
        }
    }

    /// <summary>
    /// 移除身体（switch）
    /// </summary>
    /// <param name="cod"></param>
    private void RemoveBody(Coordinate cod)
    {
        // Chooses the free or team map removal for the current mode.
        if (m_mode == PlayerMode.FreeMode)
        {
            GamePlayManager.Instance.MapController.RemoveBodyForPlayer(cod, m_userID);
        }
        else if (m_mode == PlayerMode.TeamBattle)
        {
            GamePlayManager.Instance.MapController.RemoveTeamBodyForPlayer(cod, m_userID);
        }
    }
    /// <summary>
    /// 点击按钮：发送命令（主玩家时，发包）：的update的逻辑：方向还是定义并发送
    /// </summary>
    /// <param name="obj"></param>
    private void OnReceiveCmdControl(object obj)
    {
        // Input is dropped during the guide and in any state other than Alive. Otherwise the raw
        // payload is forwarded to the server-send event.
        if(m_isNewplayerGuide)
        {
            return;
        }
        if (m_state != PlayerState.Alive)
        {
            return;
        }
        EventManager.Instance.TriggerEvent(EventType.SendCmdToServer, obj);
    }
   
    /// <summary>
    /// 销毁
    /// </summary>
    private void OnDestroy()
    {
        // Unregisters the handler that init registered for the main player.
        if (IsMainPlayer())
        {
            EventManager.Instance.RemoveEventHandel(EventType.CmdControl, OnReceiveCmdControl);//UI事件
        }
        // The name bar and score object sit on the UI canvas, not under this object, so they are
        // destroyed by hand here.
        if (m_headBarController!=null&&m_headBarController.gameObject!=null)
        {
            Destroy(m_headBarController.gameObject);
        }
        if (m_scoreObj != null)
        {
            Destroy(m_scoreObj);
        }
    }
}
