/*
 * Runs the new-player tutorial as a scripted match. Each step's handle config sets how far the
 * snake may travel, which tip or sound to show and what input to wait for. Each step's message
 * list is parsed from string config into message objects. Init saves and overrides the stick
 * settings, then calls MoveNext, which advances step, dispatches that step's messages and resets
 * the travelled distance. The moving snake calls IsPlayerAllowMove. Past the step's limit,
 * TryMoveNext advances at once, waits on a timer, or waits for a matching command. A step with no
 * config ends the guide through NewplayerGuideOver.
 */
using Snake.GameLogic;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手指引管理
/// </summary>
public class NewplayerGuideManager : MonoBehaviour
{
    /// <summary>
    /// Scale from the config's nextStep to travel distance: a nextStep of 50 allows 50 * 0.1 = 5
    /// units.
    /// </summary>
    private const float UNIT_VALUE = 0.1f;
    /// <summary>
    /// Static so other code can check whether the tutorial is running; set by Init and cleared by
    /// NewplayerGuideOver.
    /// </summary>
    public static bool isActive = false;

    /// <summary>
    /// Single instance, assigned in Awake and read through Instance.
    /// </summary>
    private static NewplayerGuideManager m_instance;
    //当前步骤的协议列表
    private List<NewplayerGuideTemple> currentTemples;
    //当前步骤信息
    private NewplayerGuideHandleEntry currentHandleEntry;
    //正式进度按照配置表来
    private int step;
    //处于等待输入状态
    private bool isWaitting = false;
    /// <summary>
    /// True while the HidingText timer runs; MoveNext then leaves the tip visible instead of hiding
    /// it.
    /// </summary>
    private bool isHidingText = false;

    /// <summary>
    /// Distance travelled since the current step began; IsPlayerAllowMove adds to it and MoveNext
    /// sets it back to 0.
    /// </summary>
    private float playerMoveDistance = 0;

    public static ulong onlyUserName = 10000;


    #region 配置相关
    /// <summary>
    /// Step number to that step's parsed messages. InitDicTemples builds it lazily from dicHandle's
    /// keys, so both share the same keys. It is set to null when the guide ends, so the next run
    /// rebuilds it.
    /// </summary>
    private Dictionary<int, List<NewplayerGuideTemple>> dicTemples;
    /// <summary>
    /// Step number to its handle config, loaded in Awake; a step missing here is how the guide
    /// learns the script has run out.
    /// </summary>
    private Dictionary<int, NewplayerGuideHandleEntry> dicHandle;
    #endregion
    /// <summary>
    /// 新手提示界面
    /// </summary>
    private NewplayerGuideInGameUI newplayerUI;

    #region 游戏界面
    private InGameUI ingameUI;
    #endregion

    /// <summary>
    /// Stick type and hand saved by SetPlayerHandle so ResetPlayerHandle can put them back when the
    /// guide ends.
    /// </summary>
    private PlayerHandleHabit currPlayerHandleHabit;
    private PlayerHandleType currPlayerHandleType = PlayerHandleType.fixedStick;

    /// <summary>
    /// Name of the last tip sound started, kept so it can be stopped when the next one plays or the
    /// guide ends; empty means none.
    /// </summary>
    private string preSoundName = string.Empty;
    //玩家进行的指令
    private CmdControl lastCmd;

    /// <summary>
    /// Creating the GameObject runs Awake inside AddComponent, which assigns m_instance, so the
    /// getter returns the new component.
    /// </summary>
    public static NewplayerGuideManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("NewplayerGuideManager");
                go.AddComponent<NewplayerGuideManager>();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// 用于新手指引结束时，规则按钮需要跳转至主城UI
    /// </summary>
    public bool isRuleButton = false;

    private void Awake()
    {
        m_instance = this;
        this.newplayerUI = MyWndManager.Instance.Get<NewplayerGuideInGameUI>(MyWndID.NewplayerGuideInGameUI);
        this.ingameUI = MyWndManager.Instance.Get<InGameUI>(MyWndID.InGameUI);

        // Player input events reach OnReceiveCmdControl, which ignores them unless a step is
        // waiting for input.
        EventManager.Instance.RegisteEvent(EventType.CmdControl, this.OnReceiveCmdControl);
        dicHandle = ConfigContainer.Instance.GetScriptableObject<NewplayerGuideHandleDataBase>(eConfigType.newplayerGuideHandle).Get() as Dictionary<int, NewplayerGuideHandleEntry>;
    }
    /// <summary>
    /// 激活整体的新手指引功能
    /// </summary>
    public void Init()
    {
        isActive = true;
        // Starts at 0 because MoveNext increments before looking up, so the first configured step
        // is key 1.
        step = 0;
        this.playerMoveDistance = 0;
        // Stick settings are saved and overridden before the first step's messages are dispatched.
        SetPlayerHandle();
        MoveNext();
    }
    /// <summary>
    /// 新手指引的时候强制更改为左手固定（原因：新手指引里面希望玩家左右转），因为要让新手指引看起来比较让人舒服，左手浮动模式加右转体验不好
    /// </summary>
    private void SetPlayerHandle()
    {

        // The current settings are copied first; ResetPlayerHandle restores from these copies.
        PlayerData data = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        this.currPlayerHandleType = data.playerHandleType;
        this.currPlayerHandleHabit = data.playerHandleHabit;

        data.playerHandleType = PlayerHandleType.fixedStick;
        data.playerHandleHabit = PlayerHandleHabit.left;

        //需要在这个地方单点修正摇杆显示
        this.ingameUI.SetLeftJoyStickAnchorActive(false);

        EventManager.Instance.TriggerEvent(EventType.UpdatePlayerHandle, null);

    }
    /// <summary>
    /// 将玩家的摇杆操作方式修改回新手指引之前的状态
    /// </summary>
    private void ResetPlayerHandle()
    {
        PlayerData data = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        data.playerHandleType = this.currPlayerHandleType;
        data.playerHandleHabit = this.currPlayerHandleHabit;
        EventManager.Instance.TriggerEvent(EventType.UpdatePlayerHandle, null);
    }
    /// <summary>
    /// 初始化字典
    /// </summary>
    public void InitDicTemples()
    {
        // Protocol config: id to an entry whose fields hold the message data as strings.
        Dictionary<int, NewplayerGuideProtocalsEntry> dic = ConfigContainer.Instance.GetScriptableObject<NewplayerGuideProtocalsDataBase>(eConfigType.newplayerGuideProtocals).Get() as Dictionary<int, NewplayerGuideProtocalsEntry>;
        this.dicTemples = new Dictionary<int, List<NewplayerGuideTemple>>();
        // Every handle step gets a list, empty if none of its protocol ids resolve, so a lookup by
        // step only fails for steps absent from the handle config.
        foreach (var key in this.dicHandle.Keys)
        {
            //找到对应的字典
            List<NewplayerGuideTemple> temples = new List<NewplayerGuideTemple>();
            // Messages keep the order of the step's protocals array, which is the order
            // TempleHandle dispatches them in.
            for (int i = 0; i < this.dicHandle[key].protocals.Length; i++)
            {
                int temp = this.dicHandle[key].protocals[i];

                NewplayerGuideProtocalsEntry entry;
                // Protocol ids with no entry are skipped without logging.
                if (dic.TryGetValue(temp, out entry))
                {
                    this.TryCreatTemple(ref temples, entry, this.dicHandle[key]);
                }
            }
            this.dicTemples.Add(key, temples);
        }
    }
    /// <summary>
    /// 根据下标，获取对应的数据列表
    /// </summary>
    /// <param name="temple"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool TryGetNewplayerGuideTemples(ref List<NewplayerGuideTemple> temple, int index)
    {
        // Built on first use; after NewplayerGuideOver sets it to null the next lookup rebuilds
        // it.
        if (null == this.dicTemples)
        {
            this.InitDicTemples();
        }
        List<NewplayerGuideTemple> t;
        if (this.dicTemples.TryGetValue(index, out t))
        {
            temple = t;
            return true;
        }
        // Also reached at the normal end of the script, since MoveNext asks for the step after the
        // last one; temple is left unchanged.
        TraceUtil.LogError(SystemModel.NewplayerGuide, "can not get newplayer config,index = " + index, null);
        return false;
    }
    /// <summary>
    /// 判断是否可以继续前进
    /// </summary>
    public bool IsPlayerAllowMove(float distance)
    {
        // While a step waits for input or a timer, the snake is held still and no distance is
        // added.
        if (isWaitting)
        {
            return false;
        }
        // No config for the current step means the script is finished, so the guide ends as
        // completed rather than skipped.
        if (currentHandleEntry == null)
        {
            NewplayerGuideOver(false);
            return false;
        }
        // Example: nextStep 30 gives a limit of 3. With 2.9 travelled, a move of 0.2 makes 3.1,
        // which fails the test below and calls TryMoveNext.
        playerMoveDistance += distance;
        if (playerMoveDistance <= GetNextStepPosition())
        {
            return true;
        }
        // TryMoveNext returns true only when the step advances without waiting.
        return this.TryMoveNext();
    }
    /// <summary>
    /// 指引中是否允许移动,用于声卡暂停时
    /// </summary>
    /// <returns></returns>
    public bool IsAllowMove()
    {
        // Unlike IsPlayerAllowMove, this adds no distance and never advances the step.
        return !isWaitting;
    }
    /// <summary>
    /// 达到某个点需要进入等待状态，或者提示指引内容
    /// </summary>
    private bool TryMoveNext()
    {
        // The string "null" in the config marks an empty column here and in the checks below.
        if (currentHandleEntry.tips != "null")
        {
            this.newplayerUI.SetTipsActive(true);
            this.newplayerUI.SetTipsContent(LanguageTextManager.GetString(currentHandleEntry.tips));
            //如果是固定摇杆时，倾斜后，下一次配置 遇到需要进行其他方向的操作时，摇杆无法复位
            bool isNeedResetStick = lastCmd == CmdControl.Right || lastCmd == CmdControl.Up || lastCmd == CmdControl.Down;
            // lastCmd is cleared so the anchor is hidden once per such command.
            if (isNeedResetStick)
            {
                lastCmd = CmdControl.None;
                ingameUI.SetLeftJoyStickAnchorActive(false);
            }
            if (currentHandleEntry.SFXname != "null")
            {
                //音效处理逻辑，如果上一个提示中的音效还没有播放完毕，停止播放
                if (preSoundName != string.Empty)
                {
                    SoundManager.Instance.StopSoundEffect(preSoundName);
                }
                SoundManager.Instance.PlaySoundEffect(currentHandleEntry.SFXname, false);
                preSoundName = currentHandleEntry.SFXname;
            }
        }

        //设置动态提示块显示时长
        if (currentHandleEntry.time != 0)
        {
            isHidingText = true;
            StartCoroutine("HidingText", currentHandleEntry.time);
        }
        // No handle: advance straight away and let the snake keep moving.
        if (currentHandleEntry.handle == "null")
        {
            MoveNext();
            return true;
        }
        // A "text" step holds the snake for time seconds, then ResetWaitting advances. Input
        // cannot end it early, because OnReceiveCmdControl compares the handle with a number
        // string.
        if (currentHandleEntry.handle == "text")
        {
            StartCoroutine("ResetWaitting", currentHandleEntry.time);
            isWaitting = true;
            return false;
        }

        // Any other handle must be a CmdControl value written as an integer; int.Parse throws on
        // anything else.
        CmdControl dir = (CmdControl)int.Parse(currentHandleEntry.handle);

        if (dir == CmdControl.SpeedUpBegin)
        {
            this.newplayerUI.SetHandActive(true);
            this.newplayerUI.NewplayerWaittingInput(dir);
        }
        if (dir == CmdControl.Left || dir == CmdControl.Right || dir == CmdControl.Up || dir == CmdControl.Down)
        {
            //引导玩家做方向操作单点，操作摇杆出现
            ingameUI.SetLeftJoyStickAnchorActive(true);
        }
        // The step now waits until OnReceiveCmdControl receives the command whose integer matches
        // handle.
        isWaitting = true;
        return false;
    }

    /// <summary>
    /// Order matters: the dlog is sent for the entry being left, because currentHandleEntry is only
    /// replaced after step is incremented.
    /// </summary>
    private bool MoveNext()
    {
        //设置当前动作
        this.step++;
        //上报当前步骤的打点
        if (currentHandleEntry != null && currentHandleEntry.dlog != "null")
        {
            MySkyNet.OnDlogCustomEvent(currentHandleEntry.dlog, string.Empty, string.Empty, string.Empty);
        }
        // A tip on a HidingText timer stays until the timer hides it.
        if (!this.isHidingText)
        {
            this.newplayerUI.SetTipsActive(false);
        }
        this.newplayerUI.SetHandActive(false);
        currentTemples = new List<NewplayerGuideTemple>();
        // Sets currentHandleEntry to null when step has no config, which IsPlayerAllowMove later
        // treats as the end of the guide.
        this.dicHandle.TryGetValue(step, out this.currentHandleEntry);

        // On failure (the script has run out) the distance stays unchanged, and isWaitting is
        // cleared so IsPlayerAllowMove ends the guide.
        if (this.TryGetNewplayerGuideTemples(ref this.currentTemples, this.step) == false)
        {
            isWaitting = false;
            return false;
        }
        // This step's messages are dispatched immediately, in config order.
        for (int i = 0; i < this.currentTemples.Count; i++)
        {
            this.TempleHandle(this.currentTemples[i]);
        }
        isWaitting = false;
        // The next nextStep limit is measured from here, not from the start of the guide.
        playerMoveDistance = 0;
        return true;
    }
    /// <summary>
    /// 等待玩家操作完成
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private System.Collections.IEnumerator ResetWaitting(float time)
    {
        yield return new WaitForSeconds(time);
        this.MoveNext();
        isWaitting = false;
    }
    /// <summary>
    /// 提示消息展示时长
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private System.Collections.IEnumerator HidingText(float time)
    {
        yield return new WaitForSeconds(time);
        this.newplayerUI.SetTipsActive(false);
        // Cleared so the next MoveNext may hide tips again.
        this.isHidingText = false;
       
    }
    /// <summary>
    /// 获取配置表中下一个提示的位置（单位，米）
    /// </summary>
    /// <returns></returns>
    public float GetNextStepPosition()
    {
        // Example: nextStep 25 gives 25 * 0.1 = 2.5. currentHandleEntry is read without a null
        // check; IsPlayerAllowMove checks it first.
        return this.currentHandleEntry.nextStep * UNIT_VALUE;
    }
    /// <summary>
    /// 根据类型转换为协议并派发
    /// </summary>
    /// <param name="temple"></param>
    public void TempleHandle(NewplayerGuideTemple temple)
    {
        // Each object is cast to the message class TryCreatTemple built for its type. StartGame
        // goes straight to GamePlayManager, and the rest are raised through EventManager. A type
        // with no case here is ignored.
        switch (temple.type)
        {
            case ProtocalsType.StartGame:
                StartGame_STC protocalSTC = (StartGame_STC)temple.protocals;
                GamePlayManager.Instance.OnReceiveNewplayerGuideStartGame(protocalSTC);
                break;
            case ProtocalsType.PlayerCreate:
                PlayerCreate_STC playerCreate = (PlayerCreate_STC)temple.protocals;
                EventManager.Instance.TriggerEvent(EventType.PlayerCreate, playerCreate);
                break;
            case ProtocalsType.DirectionCommand:
                DirectionCommand_STC directionCommand = (DirectionCommand_STC)temple.protocals;
                EventManager.Instance.TriggerEvent(EventType.ServerDirectionCommand, directionCommand);
                break;
            case ProtocalsType.PlayerChange:
                PlayerChange_STC playerChange = (PlayerChange_STC)temple.protocals;
                EventManager.Instance.TriggerEvent(EventType.PlayerChange, playerChange);
                break;
            case ProtocalsType.SpeedChanged:
                SpeedChanged_STC speedChange = (SpeedChanged_STC)temple.protocals;
                EventManager.Instance.TriggerEvent(EventType.SpeedChangeSTC, speedChange);
                break;
            case ProtocalsType.PlayerDieCommand:
                PlayerDieCommand_STC playerDie = (PlayerDieCommand_STC)temple.protocals;
                EventManager.Instance.TriggerEvent(EventType.PlayerDie, playerDie);
                break;
        }
    }
    /// <summary>
    /// 这里对这么麻烦的机制，因为protoc生成的c#协议过大，直接读取转换会加大包的体积，为了展示效果，要改变控制项，改变的容易点的属性，主要是x，y，nickname等。
    /// 当然供玩家体验的话，也不是什么临时需要改动的地方。
    /// 这里偷改Protoc，用enum代替了消息ID字符串
    /// </summary>
    /// <param name="list"></param>
    /// <param name="protocalsEntry"></param>
    /// <param name="handEntry"></param>
    /// <returns></returns>
    private bool TryCreatTemple(ref List<NewplayerGuideTemple> list, NewplayerGuideProtocalsEntry protocalsEntry, NewplayerGuideHandleEntry handEntry)
    {
        //先确定枚举类型
        int front = 0;
        // A type that is not an integer drops the row: nothing is added and false is returned.
        if (!int.TryParse(protocalsEntry.type, out front)){
            return false;
        }
        // The integer maps onto ProtocalsType, e.g. 2 selects PlayerCreate; a value with no case
        // below still produces a template with no message object.
        ProtocalsType type = (ProtocalsType)front;
        NewplayerGuideTemple temple = new NewplayerGuideTemple();
        temple.type = type;

        temple.nextStep = handEntry.nextStep;
        temple.handle = handEntry.handle;
        temple.tips = handEntry.tips;

        // Two-part fields are written as "x|y", and vector lists as one "x|y|z" per line;
        // RemoveEmptyEntries drops empty pieces.
        string[] lineSplit = new string[] { "|" };
        string[] breakLineSplit = new string[] { "\n" };

        try
        {
            switch (type)
            {
                //StartGame_STC
                //mapSize V2_Int-> Vector2 mapSize
                case ProtocalsType.StartGame:
                    Snake.GameLogic.StartGame_STC sg = new Snake.GameLogic.StartGame_STC();
                    string[] str = protocalsEntry.v2_1.Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);
                    // Token 0 fills x and every later token writes y, so "30|40" gives (30, 40)
                    // and a third token would overwrite y; the same pattern is used for each
                    // two-part field below.
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (i == 0)
                        {
                            sg.mapSize.x = ushort.Parse(str[i]);
                        }
                        else
                        {
                            sg.mapSize.y = ushort.Parse(str[i]);
                        }
                    }
                    temple.protocals = sg;
                    break;
                case ProtocalsType.PlayerCreate:
                    Snake.GameLogic.PlayerCreate_STC pc = new Snake.GameLogic.PlayerCreate_STC();
                    //V2_Int = > Vector2 born  
                    string[] str2_1 = protocalsEntry.v2_1.Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < str2_1.Length; i++)
                    {
                        if (i == 0)
                        {
                            pc.born.x = ushort.Parse(str2_1[i]);
                        }
                        else
                        {
                            pc.born.y = ushort.Parse(str2_1[i]);
                        }
                    }
                    //ushort_int->ushort bodyId  
                    pc.bodyId = ushort.Parse(protocalsEntry.ushort_1);
                    //byte_int ->byte defaultDirection  
                    pc.defaultDirection = byte.Parse(protocalsEntry.byte_1);
                    //ushort_int ->ushort haloId  
                    pc.haloId = ushort.Parse(protocalsEntry.ushort_2);
                    //V2_Float ->Vector2 head  
                    string[] str2_2 = protocalsEntry.v2_2.Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < str2_2.Length; i++)
                    {
                        if (i == 0)
                        {
                            pc.head.x = float.Parse(str2_2[i]);
                        }
                        else
                        {
                            pc.head.y = float.Parse(str2_2[i]);
                        }
                    }
                    //ushort_3 ->      ushort headId  
                    pc.headId = ushort.Parse(protocalsEntry.ushort_3);
                    //float_int -> float moveSpeed  
                    pc.moveSpeed = float.Parse(protocalsEntry.float_1);
                    //string_int -> string nickName  
                    pc.nickName = protocalsEntry.string_1;
                    //ushort_4 ->ushort patternId  
                    pc.patternId = ushort.Parse(protocalsEntry.ushort_4);
                    //V3_List -> List<Vector3> region  
                    List<Snake.BasicTypes.Vector3> v3 = new List<Snake.BasicTypes.Vector3>();
                    string[] str3 = protocalsEntry.v3_list_1.Trim().Split(breakLineSplit, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < str3.Length; i++)
                    {
                        string[] v3Str = str3[i].Trim().Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);
                        Snake.BasicTypes.Vector3 uintV3 = new Snake.BasicTypes.Vector3();
                        // Tokens 0 and 1 fill x and y, and token 2 and any beyond go to z, so
                        // "1|2|3" gives (1, 2, 3).
                        for (int j = 0; j < v3Str.Length; j++)
                        {
                            if (j == 0)
                            {
                                uintV3.x = ushort.Parse(v3Str[j]);
                            }
                            else if (j == 1)
                            {
                                uintV3.y = ushort.Parse(v3Str[j]);
                            }
                            else
                            {
                                uintV3.z = ushort.Parse(v3Str[j]);
                            }
                        }
                        v3.Add(uintV3);
                    }
                    pc.region = v3;
                    // string_2 -> string tempNickName  
                    pc.tempNickName = protocalsEntry.string_2;
                    //ulong_1 -> ulong userId  
                    pc.userId = ulong.Parse(protocalsEntry.ulong_1);
                    temple.protocals = pc;
                    break;
                case ProtocalsType.DirectionCommand:
                    Snake.GameLogic.DirectionCommand_STC dc = new Snake.GameLogic.DirectionCommand_STC();
                    string[] str4_1 = protocalsEntry.v2_1.Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < str4_1.Length; i++)
                    {
                        if (i == 0)
                        {
                            dc.commandPos.x = ushort.Parse(str4_1[i]);
                        }
                        else
                        {
                            dc.commandPos.y = ushort.Parse(str4_1[i]);
                        }
                    }
                    //byte_int ->byte direction  
                    dc.direction = byte.Parse(protocalsEntry.byte_1);
                    //ulong_1 -> ulong userId  
                    dc.userId = ulong.Parse(protocalsEntry.ulong_1);
                    temple.protocals = dc;
                    break;
                case ProtocalsType.PlayerChange:
                    Snake.GameLogic.PlayerChange_STC pcs = new Snake.GameLogic.PlayerChange_STC();
                    //V3_List -> List<Vector3> region  
                    List<Snake.BasicTypes.Vector3> listV3 = new List<Snake.BasicTypes.Vector3>();
                    string[] str4 = protocalsEntry.v3_list_1.Trim().Split(breakLineSplit, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < str4.Length; i++)
                    {
                        string[] v3Str = str4[i].Trim().Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);
                        Snake.BasicTypes.Vector3 uintV3 = new Snake.BasicTypes.Vector3();
                        for (int j = 0; j < v3Str.Length; j++)
                        {
                            if (j == 0)
                            {
                                uintV3.x = ushort.Parse(v3Str[j]);
                            }
                            else if (j == 1)
                            {
                                uintV3.y = ushort.Parse(v3Str[j]);
                            }
                            else
                            {
                                uintV3.z = ushort.Parse(v3Str[j]);
                            }
                        }
                        listV3.Add(uintV3);
                    }
                    pcs.pointList = listV3;
                    //ulong_1 -> ulong userId  
                    pcs.userId = ulong.Parse(protocalsEntry.ulong_1);
                    temple.protocals = pcs;
                    break;
                case ProtocalsType.SpeedChanged:
                    Snake.GameLogic.SpeedChanged_STC spc = new Snake.GameLogic.SpeedChanged_STC();
                    //bool_int ->bool begin  
                    spc.begin = protocalsEntry.bool_1 == "1" ? true : false;
                    //float_int -> float moveSpeed  
                    spc.moveSpeed = float.Parse(protocalsEntry.float_1);
                    //ulong_1 -> ulong userId  
                    spc.userId = ulong.Parse(protocalsEntry.ulong_1);
                    temple.protocals = spc;
                    break;
                case ProtocalsType.PlayerDieCommand:
                    Snake.GameLogic.PlayerDieCommand_STC pds = new Snake.GameLogic.PlayerDieCommand_STC();
                    //V2_Int -> Vector2 deadPoint  
                    string[] str5_1 = protocalsEntry.v2_1.Split(lineSplit, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < str5_1.Length; i++)
                    {
                        if (i == 0)
                        {
                            pds.deadPoint.x = ushort.Parse(str5_1[i]);
                        }
                        else
                        {
                            pds.deadPoint.y = ushort.Parse(str5_1[i]);
                        }
                    }
                    //ulong_1 -> ulong userId  
                    pds.userId = ulong.Parse(protocalsEntry.ulong_1);
                    pds.murderer = 10000;
                    temple.protocals = pds;
                    break;
            }
        }
        catch (System.Exception e)
        {
            // A parse error is logged, but the template is still added and true returned.
            // protocals is then left null, since each case assigns it only as its last step.
            Debug.LogError(e);
        }

        list.Add(temple);
        return true;
    }

    /// <summary>
    /// 用于处理玩家进行方向或者加速的操作（目前）
    /// </summary>
    /// <param name="mess"></param>
    private void OnReceiveCmdControl(object mess)
    {
        if (isWaitting == false)
        {
            return;
        }
        // The event payload is the command as a boxed int.
        CmdControl dir = (CmdControl)(int)mess;

        // Example: handle "3" matches only the command whose integer value is 3; a "text" handle
        // never matches.
        if (this.currentHandleEntry.handle == ((int)dir).ToString())
        {
            this.MoveNext();
            // Recorded after MoveNext so that TryMoveNext, at the next tip, can decide whether to
            // hide the stick anchor.
            lastCmd = dir;
        }

    }

    /// <summary>
    /// 全部过程功能结束
    /// </summary>
    public void NewplayerGuideOver(bool isSkip)
    {
        isActive = false;
        dicTemples.Clear();
        dicTemples = null;
        currentTemples = null;
        currentHandleEntry = null;
        isWaitting = false;
        isHidingText = false;
        // The joystick anchor is shown again, undoing the hiding done during the guide.
        ingameUI.SetLeftJoyStickAnchorActive(true);
        if (newplayerUI)
        {
            this.newplayerUI.SetHandActive(false);
        }
        if (preSoundName != string.Empty)
        {
            SoundManager.Instance.StopSoundEffect(preSoundName);
        }
        preSoundName = string.Empty;

        // Both coroutines were started by name, which is what lets the string overload of
        // StopCoroutine stop them.
        StopCoroutine("ResetWaitting");
        StopCoroutine("HidingText");
        // Puts back the stick settings saved by SetPlayerHandle.
        this.ResetPlayerHandle();

        // The dlog event name records whether the guide was skipped or finished.
        if (isSkip)
        {
            MySkyNet.OnDlogCustomEvent("newuser-skip", string.Empty, string.Empty, string.Empty);
        }
        else
        {
            MySkyNet.OnDlogCustomEvent("newuser-finsh", string.Empty, string.Empty, string.Empty);
        }
        MyWndManager.Instance.Close(MyWndID.NewplayerGuideInGameUI);
        MyWndManager.Instance.Close(MyWndID.InGameUI);

        EventManager.Instance.TriggerEvent(EventType.NewplayerGuideOver, null);
        //如果点击开始游戏则为false，不需要额外动作，蛇类会自己检测走到开始游戏的距离并执行发起游戏协议发出
        //如果点击规则按钮，则没有走到开始界点，需要手动进入主城
        if (!isRuleButton)
        {
            EventManager.Instance.TriggerEvent(EventType.ClickStartGame, null);
        }
        else
        {
            isRuleButton = false;
            GameManager.Instance.GotoState(GameManager.GameState.GAME_STATE_TOWN, true);
        }

    }

    /// <summary>
    /// The integer values match the type column of the protocol config parsed in TryCreatTemple.
    /// </summary>
    public enum ProtocalsType
    {
        StartGame = 1,
        PlayerCreate = 2,
        DirectionCommand = 3,
        PlayerChange = 4,
        SpeedChanged = 5,
        PlayerDieCommand = 6
    }
    /// <summary>
    /// One parsed message for a step, with copies of that step's nextStep, handle and tips;
    /// protocals holds the message object that TempleHandle casts by type.
    /// </summary>
    public class NewplayerGuideTemple
    {
        public ProtocalsType type;
        public object protocals;
        public int nextStep;
        public string handle;
        public string tips;
        public int step;
    }
}
