using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NetworkLoginTests
{
    [Fact]
    public void LoginThroughLoadingServiceGivesTheSessionIdAsPlayerId()
    {
        LocalGameServer.EnsureStarted();
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "snake-login-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(EngineHost.PersistentDataPath);
        GameDataMgr.Instance.Init();

        NetWorkManager net = new GameObject("NetWorkManager").AddComponent<NetWorkManager>();
        net.serviceAddress = NetWorkManager.eServiceAddress.SkyNet_Client_Local;
        net.Init();
        bool connected = false;
        object loadingFinish = null;
        EventManager.Instance.RegisteEvent(EventType.kConnectSucceed, e => connected = true);
        EventManager.Instance.RegisteEvent(EventType.LoadingFinish, finish => loadingFinish = finish);

        net.ConnectToServer();
        for (int i = 0; i < 100 && !connected; i++)
        {
            EngineHost.RunFor(0.1f);
        }
        Assert.True(connected);
        ulong sessionId = net.m_client.sessionId;
        Assert.NotEqual(0ul, sessionId);

        EventManager.Instance.TriggerEvent(EventType.cmdLoginIn);
        for (int i = 0; i < 100 && loadingFinish == null; i++)
        {
            EngineHost.RunFor(0.1f);
        }

        Assert.Equal(true, loadingFinish);
        Assert.Equal(sessionId, GlobalData.playerData.mAwardPlayerID);
        Assert.Equal(sessionId, NetWorkManager.onlyUserName);
        net.m_client.close();
    }
}
