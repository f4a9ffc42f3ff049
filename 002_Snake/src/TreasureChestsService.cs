/*
 * Treasure chest module. Open and unlock requests go to the server with a chest id. Chest messages
 * update the shared TreasureChestsClientData before refreshTreasureChests is raised. A full list
 * raises it with no argument, while a single change or an unlock passes the chest id so listeners
 * can refresh just that chest. Open-success and game-over messages are forwarded as they are,
 * without touching the stored data.
 */
using System;
using Snake.TreasureChests;

/// <summary>
/// 宝箱服务模块.
/// </summary>
public class TreasureChestsService : Service
{
    public TreasureChestsService(SkyNet.Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        m_client.addProtocol<TreasureChests_STC>(OnReceiveTreasureChests);
        m_client.addProtocol<TreasureChestsChange_STC>(OnReceiveTreasureChestsChange);
        m_client.addProtocol<OpenTreasureChestsSuccess_STC>(OnReceiveOpenTreasureChestsSuccess);
        m_client.addProtocol<UnlockTreasureChestsSuccess_STC>(OnReceiveUnlockTreasureChestsSuccess);
        m_client.addProtocol<GameOverTreasureChests_STC>(OnReceiveGameOverTreasureChests);
    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.cmdOpenTreasure, OnCmdOpenTreasure);
        EventManager.Instance.RegisteEvent(EventType.cmdUnlockTreasure, OnCmdUnlockTreasure);
    }

    public override void UnRegisterEvent()
    {
        EventManager.Instance.RemoveEventHandel(EventType.cmdOpenTreasure, OnCmdOpenTreasure);
        EventManager.Instance.RemoveEventHandel(EventType.cmdUnlockTreasure, OnCmdUnlockTreasure);
    }

    /// <summary>
    /// The argument must be a boxed uint chest id. A boxed int or any other type throws
    /// InvalidCastException when unboxed.
    /// </summary>
    void OnCmdOpenTreasure(System.Object obj)
    {
        OpenTreasureChests_CTS _cts = new OpenTreasureChests_CTS();
        _cts.treasureChestsId = (uint)obj;
        m_client.sendServerMessage(_cts);
    }

    /// <summary>
    /// Follows the same argument rule as OnCmdOpenTreasure: only a boxed uint unboxes here.
    /// </summary>
    void OnCmdUnlockTreasure(System.Object obj)
    {
        UnlockTreasureChests_CTS _cts = new UnlockTreasureChests_CTS();
        _cts.treasureChestsId = (uint)obj;
        m_client.sendServerMessage(_cts);
    }

    #region Protocal Callback

    void OnReceiveTreasureChests(TreasureChests_STC message)
    {
        TreasureChestsClientData _treasureChestsClientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        _treasureChestsClientData.InitClientData(message.data);
        EventManager.Instance.TriggerEvent(EventType.refreshTreasureChests);
    }

    void OnReceiveTreasureChestsChange(TreasureChestsChange_STC message)
    {
        TreasureChestsClientData _treasureChestsClientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        _treasureChestsClientData.TreasureChestsChange(message);
        // The id comes from the changed chest in the message, and the stored data has already
        // taken the change.
        EventManager.Instance.TriggerEvent(EventType.refreshTreasureChests, message.data.id);
    }

    void OnReceiveOpenTreasureChestsSuccess(OpenTreasureChestsSuccess_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.openTreasureChestsSuccess, message);
    }

    void OnReceiveUnlockTreasureChestsSuccess(UnlockTreasureChestsSuccess_STC message)
    {
        TreasureChestsClientData _treasureChestsClientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
        // Stores the server's unlock time for this chest before listeners refresh it.
        _treasureChestsClientData.UnlockTreasureChests(message.treasureChestsId, message.getTime);
        EventManager.Instance.TriggerEvent(EventType.refreshTreasureChests, message.treasureChestsId);
    }

    void OnReceiveGameOverTreasureChests(GameOverTreasureChests_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.gameOverGetTreasureChests, message);
    }
    #endregion
}
