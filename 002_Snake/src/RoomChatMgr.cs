/*
 * Runs a voice room built around a shared microphone. StartGame enables the component and
 * subscribes to the room events. The server's login data then drives a JoinNationalRoom call that
 * is retried until it succeeds, and the join result either shows the bid UI, retries again or
 * closes everything. Each successful bid opens the local mic for the winner, or the speaker for
 * listeners unless that user is muted, and a timer closes both again after _preTalkTime seconds.
 * Screen recording parks the state in forbidRobChat and restores it when recording stops. Update
 * polls the engine only while enabled, and Close undoes every subscription that Open adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using gcloud_voice;

public class RoomChatMgr : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so Instance returns null until a RoomChatMgr has woken.
    /// </summary>
    private static RoomChatMgr instance;

    private IGCloudVoice _igcloudVoice;

    private string _gameId = "YOUR_GAME_ID";
    private string _appKey = "YOUR_APP_KEY";

    private int _memberID;
    private string _roomName;

    /// <summary>
    /// Kept so that Close can pass roomTalkTime to QuitRoom; it is set to null once a joined room
    /// is left.
    /// </summary>
    private Snake.RoomChat.LoginChatRoomData_STC mLoginRoomData;

    /// <summary>
    /// Seconds a bid winner may talk, derived from the login data's millisecond value in
    /// JoinChatRoom.
    /// </summary>
    public float _preTalkTime;
    public ushort _costCoinNum;

    
    public ulong _robUseName;
    public string _robNickName;
    /// <summary>
    /// User ids the local player has muted. The list is cleared on Open and when a joined room is
    /// left.
    /// </summary>
    public List<UInt64> mMuteUseNames = new List<ulong>();

    /// <summary>
    /// State restored by SetReplayKitForbidrRobChat when recording stops.
    /// </summary>
    RobChatState _preRobChatState;
    RobChatState _robChatState;

    bool isInit = false;
    private MyTimer.TimerData mTimerData;
    public bool isReplayKitStart = false;

    public RobChatState robChatState {
        // Assigning through the property also overwrites _preRobChatState.
        // SetReplayKitForbidrRobChat writes the fields directly, so its own switch to
        // forbidRobChat does not replace the saved state.
        set {
            _robChatState = value;
            _preRobChatState = value;
            // The UI refresh is raised for every state except nor, and never while recording.
            if (_robChatState != RobChatState.nor && !isReplayKitStart)
            {
                EventManager.Instance.TriggerEvent(EventType.refreshRobChatSateUI, false);
            }
        } get {
            return _robChatState;
        }
    }

    public static RoomChatMgr Instance {
        get {
            return instance;
        }
    }

    // Use this for initialization
    void Awake () {
        instance = this;
        _igcloudVoice = GCloudVoice.GetEngine();
        
        // A disabled MonoBehaviour gets no Update calls, so Poll does not run until Open enables
        // the component.
        this.enabled = false;

        isInit = false;

        GlobEventHandel();
    }
	
	// Update is called once per frame
	void Update () {
        if(_igcloudVoice != null)
        {
            _igcloudVoice.Poll();
        }
	}


    void Start() {
    }
        

    /// <summary>
    /// These global subscriptions are made once in Awake and never removed, unlike the per-session
    /// ones added in Open.
    /// </summary>
    void GlobEventHandel()
    {
        //进入游戏主体界面时调用Open
        EventManager.Instance.RegisteEvent(EventType.StartGame, Open);
        //游戏一结束就Close
        EventManager.Instance.RegisteEvent(EventType.GameOver, Close);
        //主动退出游戏就句
        EventManager.Instance.RegisteEvent(EventType.ExitGamePlayFromServer, ExitGamePlayFromServer);
        //应用程序暂停，处理一下语音相关
        EventManager.Instance.RegisteEvent(EventType.ApplicationPause, ApplicationPause);

        _igcloudVoice.OnJoinRoomComplete += new IGCloudVoice.JoinRoomCompleteHandler(JoinRoomCompleteHandler);

    }

    void ExitGamePlayFromServer(object obj)
    {
        // obj must be an ExitGame_STC. Only the local user's own exit closes the room; exits by
        // other players are ignored.
        Snake.GameLogic.ExitGame_STC exitGame = (Snake.GameLogic.ExitGame_STC)obj;
        if(exitGame.userId == NetWorkManager.onlyUserName)
        {
            Close();
        }
    }


    void SetSpeakerState(bool isSpeaker)
    {
        // Opening the speaker raises SetSpeekVolumeMute with true, and closing it raises the event
        // with false.
        if (isSpeaker)
        {
            EventManager.Instance.TriggerEvent(EventType.SetSpeekVolumeMute, true);
            _igcloudVoice.OpenSpeaker();
        }
        else
        {
            EventManager.Instance.TriggerEvent(EventType.SetSpeekVolumeMute, false);
            _igcloudVoice.CloseSpeaker();
        }
    }

    //重播视频游戏过程中，禁用聊天
    void SetReplayKitForbidrRobChat(object obj)
    {
        // obj must be a boxed bool; true means recording has started.
        isReplayKitStart = (bool)obj;
        if (isReplayKitStart) {
            //视频回顾开始播放
            if(_robChatState == RobChatState.forbidRobChat)
            {
                return;
            }
            else
            {
                _preRobChatState = _robChatState;
                _robChatState = RobChatState.forbidRobChat;

                _igcloudVoice.CloseMic();
                SetSpeakerState(false);
            }

        }
        else
        {
            //视频回顾又停止了
            if(_robChatState != RobChatState.forbidRobChat)
            {
                return;
            }
            else
            {
                // rob and nor only need the UI refresh below. selfChat reopens the mic, and
                // otherChat recomputes the speaker from the mute list.
                _robChatState = _preRobChatState;
                if(_robChatState == RobChatState.selfChat)
                {
                    _igcloudVoice.OpenMic();
                }
                else if((_robChatState == RobChatState.otherChat))
                {
                    RefreshMute();
                }
            }
        }
        EventManager.Instance.TriggerEvent(EventType.refreshRobChatSateUI, true);
   
    }

    void Open(System.Object obj =null)
    {
        MiroToActivityData miroto = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        //没有语音聊天功能 || 视频播放中不会使用语音
        if (!miroto.isActivityAvaible(MiroToActivityType.xfhy_voice_chat.ToString()) || ReplayKitManager.isBroadcasting())
        {
            return;
        }
        // A second StartGame while the room is open is ignored, so the handlers are not registered
        // twice.
        if (this.enabled)
        {
            return;
        }
        this.enabled = true;
        isReplayKitStart = false;
        //进入应用加入房间就会显示抢话筒按钮
        EventManager.Instance.RegisteEvent(EventType.ReceiveJoinChatRoom, JoinChatRoom);
        //接受有人说话的信息
        EventManager.Instance.RegisteEvent(EventType.ReceiveRobWheat, OnRobChat);
        //服务器返回收费抢话筒
        EventManager.Instance.RegisteEvent(EventType.ReceiveCanRobChat, CanRobChat);
        //游戏服务器断开连接，就关闭
        EventManager.Instance.RegisteEvent(EventType.ServerDisconnected, Close);
        //录屏的状态，这时语音失效
        EventManager.Instance.RegisteEvent(EventType.SetReplayKitStart, SetReplayKitForbidrRobChat);

        mMuteUseNames.Clear();

        robChatState = RobChatState.nor;

        // SetAppInfo and Init run once per component lifetime, on the first Open that passes the
        // checks, using the local user id.
        if (!isInit)
        {
            Init();
            isInit = true;
        }
    
    }

    //注销游戏或交换到其他模式游戏
    public void Close(System.Object obj = null) {
        if(!this.enabled) {
            return;
        }
        this.enabled = false;
        StopAllCoroutines();

        EventManager.Instance.RemoveEventHandel(EventType.ReceiveJoinChatRoom, JoinChatRoom);
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveRobWheat, OnRobChat);
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveCanRobChat, CanRobChat);
        EventManager.Instance.RemoveEventHandel(EventType.ServerDisconnected, Close);
        EventManager.Instance.RemoveEventHandel(EventType.SetReplayKitStart, SetReplayKitForbidrRobChat);
        // _roomName is set only by a successful join, so QuitRoom and hiding the UI happen only
        // when a room was actually joined.
        if(!string.IsNullOrEmpty(_roomName))
        {
            _igcloudVoice.QuitRoom(_roomName, (int)mLoginRoomData.roomTalkTime);
            _roomName = string.Empty;

            mMuteUseNames.Clear();

            EventManager.Instance.TriggerEvent(EventType.setRobChatUI, false);

            mLoginRoomData = null;
        }
        // Cancels a pending talk timer so it cannot close the mic or speaker after the session has
        // ended.
        if(mTimerData != null) {
            mTimerData.Clear();
            mTimerData = null;
        }

    }

    void Init()
    {

        int result = _igcloudVoice.SetAppInfo(_gameId, _appKey, NetWorkManager.onlyUserName.ToString());

        int code = _igcloudVoice.Init();
    }

    /// <summary>
    /// 加入房间,失败时每隔一秒重试
    /// </summary>
    IEnumerator WaitForOneSecondJoinRoom()
    {
        int joinRoomCode = 0;
        // Calls JoinNationalRoom again after a one-second wait until it returns 0; there is no
        // limit on attempts.
        do
        {
            joinRoomCode = _igcloudVoice.JoinNationalRoom(mLoginRoomData.roomId, (GCloudVoiceRole)mLoginRoomData.voiceRoleMode, (int)mLoginRoomData.roomTalkTime);
            if (joinRoomCode != 0)
            {
                yield return new WaitForSeconds(1);//延长一秒进入
                continue;
            }

            break;

        } while (true);
    }


    /// <summary>
    /// 这个时候，已经将身份验证等数据都准备好,点击语音按钮，这时就会加入房间
    /// </summary>
    /// <param name="obj">登录语音聊天 数据</param>
    void JoinChatRoom(System.Object obj)
    {
        mLoginRoomData = (Snake.RoomChat.LoginChatRoomData_STC)obj;

        // The server value is in milliseconds, so 15000 becomes 15 seconds.
        _preTalkTime = mLoginRoomData.preTalkTime / 1000f;//abandon time
        int codeMode = _igcloudVoice.SetMode(GCloudVoiceMode.RealTime);
        //消息最大长度（字节）
        int codeMessageLen = _igcloudVoice.SetMaxMessageLength(1000);

        int codeMicLevel = _igcloudVoice.SetSpeakerVolume(130);

        // The join result arrives later through OnJoinRoomComplete and is handled by
        // JoinRoomCompleteHandler.
        StartCoroutine(WaitForOneSecondJoinRoom());
    }

    /// <summary>
    /// 刷新这个用户是否静音
    /// </summary>
    void RefreshMute()
    {
        // Only a listener's speaker depends on the mute list; in other states the speaker is left
        // as it is.
        if(robChatState != RobChatState.otherChat)
        {
            return;
        }
        
        int index = mMuteUseNames.FindIndex(o => o.Equals(_robUseName));
        // The speaker opens unless the current speaker's id is in mMuteUseNames.
        bool isSpeaker = index == -1;
        SetSpeakerState(isSpeaker);
    }


    /// <summary>
    /// 抢话筒成功收到这个消息
    /// </summary> 
    void OnRobChat(System.Object obj)
    {
        // Bids are ignored while recording, which leaves forbidRobChat in place.
        if(isReplayKitStart)
        {
            return;
        }

        EventManager.Instance.TriggerEvent(EventType.SetRobChatForbidReplayerKit, true);


        Snake.RoomChat.RobChat_STC recvData = (Snake.RoomChat.RobChat_STC)obj;

        _robUseName = recvData.robUseName;
        _robNickName = recvData.robUseNickName;
        
        //抢到话筒的人是自己
        if (recvData.robUseName == NetWorkManager.onlyUserName)
        {
            EventManager.Instance.TriggerEvent(EventType.SetSpeekVolumeMute, true);
            int code = _igcloudVoice.OpenMic();
            robChatState = RobChatState.selfChat;
        }
        else
        {
            robChatState = RobChatState.otherChat;


            _igcloudVoice.CloseMic();

            RefreshMute();
        }

        // After _preTalkTime seconds the mic and speaker are both closed. The state is not changed
        // here; the next CanRobChat or OnRobChat sets it.
        if(mTimerData != null) {
            mTimerData.Clear();
            mTimerData = null;
        }
        mTimerData = MyTimer.Instance.AddTimer(_preTalkTime, () =>
        {
            //重置为抢
            _igcloudVoice.CloseMic();
            SetSpeakerState(false);

            mTimerData = null;
        }, false);
    }

    public int GetMicLevel()
    {
        return _igcloudVoice.GetMicLevel(); 
    }


    void CanRobChat(System.Object obj)
    {
        // A null message is ignored. Otherwise the bid price is stored and the state moves to rob.
        if (obj != null) {

            if(!isReplayKitStart)
            {
                EventManager.Instance.TriggerEvent(EventType.SetRobChatForbidReplayerKit, false);
            }
            Snake.RoomChat.CanRobChat_STC recvData = (Snake.RoomChat.CanRobChat_STC)obj;
            _costCoinNum = recvData.costCoinNum;
            robChatState = RobChatState.rob;
            
        }
    }


    /// <summary>
    /// 设置当前说话的用户是否静音
    /// </summary>
    public void SetMuteUseNames(bool isMute) {
        // Adds the current speaker at most once. Removing an id that is not in the list does
        // nothing, and RefreshMute applies the change at once if the local player is listening.
        if (isMute) {
            //add
            int index = mMuteUseNames.FindIndex(o => o.Equals(_robUseName));
            if(index == -1) {
                mMuteUseNames.Add(_robUseName);
            }
        } else {
            //remove
            mMuteUseNames.Remove(_robUseName);
        }
        RefreshMute();
    }

    void JoinRoomCompleteHandler(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
    {
        // On success the room name is stored and the bid UI is shown. A timeout restarts the retry
        // loop, and any other code closes the session.
        if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC)
        {
            _memberID = memberID;
            _roomName = roomName;

            EventManager.Instance.TriggerEvent(EventType.setRobChatUI, true);
        }
        else if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_TIMEOUT)
        {
            StartCoroutine(WaitForOneSecondJoinRoom());
        }
        else
        {
            Close();
        }
    }

    void ApplicationPause(System.Object obj)
    {
        // obj must be a boxed bool; true pauses the engine and false resumes it.
        bool isPause = (bool)obj;
        if(_igcloudVoice == null)
        {
            return;
        }
        if(isPause)
        {
            _igcloudVoice.Pause();
        }
        else
        {
            _igcloudVoice.Resume();
        }
    }
}
