/*
 * Logs the client in against the shared local server: after a reset the client is pointed at the
 * server's port and started on a new temporary save folder, then connected, and the login command
 * is fired; the test checks the session id, the loading-finish event and the player id.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NetworkLoginTests
{
    [Fact]
    public void LoginThroughLoadingServiceGivesThePlayerIdAndTheSessionId()
    {
        EngineHost.Reset();
        StartJobs.UseServer(LocalGameServer.Port);
        GameScenes.Start(Path.Combine(Path.GetTempPath(), "snake-login-" + Guid.NewGuid().ToString("N")));
        // Waits up to 100 steps of 0.1 s until the network manager and its client exist.
        for (int i = 0; i < 100 && (NetWorkManager.Instance == null || NetWorkManager.Instance.m_client == null); i++)
        {
            EngineHost.RunFor(0.1f);
        }
        NetWorkManager net = NetWorkManager.Instance;
        bool connected = false;
        object loadingFinish = null;
        // Handlers are registered before connecting so neither event can pass unseen.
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
        // Closed before the asserts, so a failing assert still leaves no open connection.
        net.m_client.close();

        Assert.Equal(true, loadingFinish);
        Assert.NotEqual(0ul, GlobalData.playerData.mAwardPlayerID);
        Assert.Equal(sessionId, NetWorkManager.onlyUserName);
    }
}
