/*
 * Holds the single game-server connection for the scene and the service modules that share it.
 * Awake publishes the instance. Init builds the client for the chosen serviceAddress and then
 * creates each service around that client. ConnectToServer opens the connection. FixedUpdate
 * drives the client every fixed step. Socket events reset the shared group id on close or failure,
 * and EventManager re-raises them as connect success or failure. Other code reaches a service
 * through GetServiceData.
 */
using System.Collections.Generic;
using UnityEngine;
using Snake;
using SkyNet;

public class NetWorkManager : MonoBehaviour
{
    public enum eServiceAddress
    {
        SkyNet_Client_LAN_MacOS,
        SkyNet_Client_LAN_Ubuntu,
        SkyNet_Client_LAN_Ivan,
        SkyNet_Client_LAN_Roy,
        SkyNet_Client_OuterNet_Dev,
        SkyNet_Client_OuterNet_Stable,
        SkyNet_Client_OuterNet_Android,
        SkyNet_Client_OuterNet_TF,
        SkyNet_Client_OuterNet_TF2,
        SKyNet_Client_StressTest,
        SKyNet_Client_QA,
        SkyNet_Client_ForDesigner,
        SkyNet_Client_LAN_Polar,
        SkyNet_Client_Tencent,
        SkyNet_Client_Local,
        max
    }

    private const uint m_showDelayTime = 6000;

    /// <summary>
    /// Shared through GroupId. RoomChatService sends group messages to this id, and onSocketEvent
    /// sets it back to 0 when the socket closes or the connection fails.
    /// </summary>
    private static ulong m_groupId = 0;

    private static ulong m_ManagerUserName = 0;

    private bool m_joinGroup = false;

    /// <summary>
    /// Chooses the host and port that InitClient uses. Set it before Init, because the client is
    /// only built from it there. Left at max, GetPort falls back to 6690.
    /// </summary>
    public eServiceAddress serviceAddress = eServiceAddress.max;
    // The port of SkyNet_Client_Local, the server on this machine.
    public uint localPort = 6690;
    public static ulong onlyUserName = 0;

    private uint menberNum = 15;

    public static ulong GroupId
    {
        set
        {
            m_groupId = value;
        }
        get
        {
            return m_groupId;
        }
    }
    
    public static ulong ManagerUserName
    {
        set
        {
            m_ManagerUserName = value;
        }
        get
        {
            return m_ManagerUserName;
        }
    }

    /// <summary>
    /// Holds one service per eNetWorkType. Init fills it once, and GetServiceData looks services up
    /// here.
    /// </summary>
    private Dictionary<eNetWorkType, Service> mDicServices = new Dictionary<eNetWorkType, Service>();

    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken.
    /// </summary>
    private static NetWorkManager m_instance = null;

    public static NetWorkManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Client m_client = null;
    private bool isInit = true;

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Maps a network type to a new service bound to the current m_client, so InitClient must have
    /// run first. Types without a case return null, which Init logs and skips.
    /// </summary>
    Service Create(eNetWorkType type)
    {
        Service _service = null;
        switch (type)
        {
            case eNetWorkType.gamePlayService:
                _service = new GamePlayService(m_client);
                break;
            case eNetWorkType.loadingService:
                _service = new LoadingService(m_client);
                break;
            case eNetWorkType.gameDataService:
                _service = new GameDaraService(m_client);
                break;
            case eNetWorkType.errorCodeService:
                _service = new ErrorCodeService(m_client);
                break;
			case eNetWorkType.RoomChatService:
				_service = new RoomChatService (m_client);
				break;
           	case eNetWorkType.EmailService:
				_service = new EmailService (m_client);
				break;
            case eNetWorkType.FriendService:
                _service = new FriendSeveice(m_client);
                break;
            case eNetWorkType.TreasureChestsService:
                _service = new TreasureChestsService(m_client);
                break;
            case eNetWorkType.ActivityService:
                _service = new ActivityService(m_client);
                break;
            case eNetWorkType.Watch:
                _service = new WatchService(m_client);
                break;
            case eNetWorkType.Team:
                _service = new TeamService(m_client);
                break;
            case eNetWorkType.SignInService:
                _service = new SignInService(m_client);
                break;
            case eNetWorkType.CommonStrService:
                _service = new CommonStrService(m_client);
                break;
        }
        return _service;
    }

    #region Request IP & Port

    // Get IP.
    private string GetIpAddress()
    {
        switch(serviceAddress)
        {
            case eServiceAddress.SkyNet_Client_LAN_MacOS:
                return "192.168.122.94";

            case eServiceAddress.SkyNet_Client_LAN_Ubuntu:
                return "192.168.122.51"; 

            case eServiceAddress.SkyNet_Client_LAN_Ivan:
                return "192.168.122.61";

            case eServiceAddress.SkyNet_Client_LAN_Roy:
                return "192.168.122.68";

            case eServiceAddress.SkyNet_Client_OuterNet_Dev:
                return "dev.server.example";

            case eServiceAddress.SkyNet_Client_OuterNet_Stable:
                return "stable.server.example";

            case eServiceAddress.SkyNet_Client_OuterNet_TF:
                return "test.server.example";

            case eServiceAddress.SkyNet_Client_OuterNet_TF2:
                return "test.server.example";

        	case eServiceAddress.SKyNet_Client_StressTest:
                return "203.0.113.10";

            case eServiceAddress.SKyNet_Client_QA:
                return "192.168.122.61";

            case eServiceAddress.SkyNet_Client_ForDesigner:
                return "192.168.122.68";

            case eServiceAddress.SkyNet_Client_OuterNet_Android:
                return "release.server.example";

            case eServiceAddress.SkyNet_Client_LAN_Polar:
                return "192.168.122.71";

            case eServiceAddress.SkyNet_Client_Tencent:
                return "release.server.example";

            case eServiceAddress.SkyNet_Client_Local:
                return "127.0.0.1";
        }
        return "dev.server.example";
    }

    // Get Port.
    private uint GetPort()
    {
        switch (serviceAddress)
        {
            case eServiceAddress.SkyNet_Client_LAN_MacOS:
                return 6690;

            case eServiceAddress.SkyNet_Client_LAN_Ubuntu:
                return 6690;

            case eServiceAddress.SkyNet_Client_LAN_Ivan:
                return 30020;

            case eServiceAddress.SkyNet_Client_LAN_Roy:
                return 30020;

            case eServiceAddress.SkyNet_Client_OuterNet_Dev:
                return 6690;

            case eServiceAddress.SkyNet_Client_OuterNet_Stable:
                return 20000;

            case eServiceAddress.SkyNet_Client_OuterNet_TF:
                return 20009;

            case eServiceAddress.SkyNet_Client_OuterNet_TF2:
                return 20009;

        	case eServiceAddress.SKyNet_Client_StressTest:
                return 20000;

            case eServiceAddress.SKyNet_Client_QA:
                return 30029;

            case eServiceAddress.SkyNet_Client_ForDesigner:
                return 30120;

            case eServiceAddress.SkyNet_Client_OuterNet_Android:
                return 20000;

            case eServiceAddress.SkyNet_Client_LAN_Polar:
                return 20001;

            case eServiceAddress.SkyNet_Client_Tencent:
                return 21000;

            case eServiceAddress.SkyNet_Client_Local:
                return localPort;
        }
        return 6690;
    }

    #endregion

    /// <summary>
    /// Rebuilds the client on every call but creates the services only on the first call. Once the
    /// dictionary has entries, it hands the new client to them and adds their protocol handlers to
    /// it. The client must exist before the loop, because each service takes it in its constructor.
    /// </summary>
    public void Init()
    {
        InitClient();

        if (mDicServices.Count > 0)
        {
            foreach (Service _service in mDicServices.Values)
            {
                _service.m_client = m_client;
                _service.AddProtocals();
            }
            return;
        }
        // Walks the first 13 values of eNetWorkType by casting the loop index. For each service it
        // first adds protocol handlers to the client, then registers its EventManager handlers.
        for (var i = 0; i < 13; i++)
        {
            eNetWorkType _type = (eNetWorkType)i;
            Service _service = Create(_type);
            if(_service!=null)
            {
                mDicServices.Add(_type, _service);

                _service.AddProtocals();
                _service.RegisterEvents();
            }
            else
            {
                TraceUtil.LogError(SystemModel.NetWorkManager, "NetWorkManager Init type = " + _type);
            }
        }
    }

    /// <summary>
    /// Returns the service for type, cast to T. If type was never registered, it logs and returns
    /// null. If the stored service is not a T, the cast throws InvalidCastException.
    /// </summary>
    public T GetServiceData<T>(eNetWorkType type) where T : Service
    {
        Service data = null;

        if (!mDicServices.TryGetValue(type, out data))
        {
            TraceUtil.LogError(SystemModel.NetWorkManager, "NetWorkManager GetGameData type = " + type);
        }
        return (T)data;
    }

    /// <summary>
    /// Removes the handler from any earlier client and closes it before building a new one, so the
    /// old client's socket events stop reaching onSocketEvent.
    /// </summary>
    private void InitClient()
    {
        // Create client.
		if (m_client != null) {
			m_client.removeSocketEvent (onSocketEvent);
			m_client.close ();
			m_client = null;
		}
		m_client = new Client (GetIpAddress (), GetPort (), 15000);
		m_client.addSocketEvent (onSocketEvent);
    }

    public void ConnectToServer(string userName = "")
    {

        m_client.connect();
    }

    void Update()
    {
    }

    /// <summary>
    /// Drives the client once per fixed step and does nothing until InitClient has created one.
    /// </summary>
    void FixedUpdate()
    {
		if (m_client != null) {
			m_client.update ();	
		}
    }

    #region Socket Event.
    /// <summary>
    /// Turns client socket events into game events. Close and connect failure both raise
    /// kConnectFaile with the client event as the argument, so listeners can tell them apart. Both
    /// clear the group id, but only a failed connect also clears m_joinGroup. A timeout raises
    /// nothing, and a protocol handling error only logs info.
    /// </summary>
    private void onSocketEvent(Client.Event e, string info)
    {
        if (e == Client.Event.TIMEOUT)
        {// Timeout.
        }
        else if (e == Client.Event.SOCKET_CLOSE)
        {
            m_groupId = 0;
            EventManager.Instance.TriggerEvent(EventType.kConnectFaile, Client.Event.SOCKET_CLOSE);
        }
        else if (e == Client.Event.CONNECT_FAIL)
        {// Connect faile.
            m_groupId = 0;
            m_joinGroup = false;
            EventManager.Instance.TriggerEvent(EventType.kConnectFaile, Client.Event.CONNECT_FAIL);

        }
        else if (e == Client.Event.CONNECT_SUCCESS)
        {// Connect success.
            // Listeners hear of the success before the server id is logged.
            EventManager.Instance.TriggerEvent(EventType.kConnectSucceed, Client.Event.CONNECT_SUCCESS);
            TraceUtil.LogError(SystemModel.NetWorkManager, "ServerID = " + m_client.serverId());
        }
        else if (e == Client.Event.HandleProtocolError)
        {
            // protocol use the info
            Debug.LogError(info);
        }
    }
    #endregion

    public void LeaveGroup()
    {
        if (m_groupId != 0)
        {
        }
    }

    void OnDestroy()
    {
        if (m_client != null)
        {
            m_client.removeSocketEvent(onSocketEvent);
            m_client.close();
            m_client = null;
        }
    }
}
