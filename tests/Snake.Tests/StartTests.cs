extern alias GameServerStub;
using System;
using System.IO;
using System.Linq;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Jobs 1-4 of JOBS.md (the start, signing in, signing in again, the lobby) against the game server
/// stand-in on a free port of this machine.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartBuildsEveryWindowAndShowsTheLogin()
    {
        using (Stub.Server server = StartServer())
        {
            GameContext.Run(typeof(StartJobs), nameof(StartJobs.Start), NewSaveFolder(), (uint)server.Port);
        }
    }

    [Fact]
    public void QQLoginReachesTheLobbyWithThePushedPlayerData()
    {
        using (Stub.Server server = StartServer())
        {
            string[] shown = (string[])GameContext.Run(typeof(StartJobs), nameof(StartJobs.LogInWithQQ), NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(new[] { player.data.nickName, player.data.currencys[Stub.World.kCoin].ToString(), player.data.currencys[Stub.World.kDiamond].ToString() }, shown);
            }
        }
    }

    [Fact]
    public void SecondStartSignsInWithTheSavedLogin()
    {
        using (Stub.Server server = StartServer())
        {
            string save = NewSaveFolder();
            GameContext.Run(typeof(StartJobs), nameof(StartJobs.LogInWithQQ), save, (uint)server.Port);

            Assert.True((bool)GameContext.Run(typeof(StartJobs), nameof(StartJobs.ReachesTheLobbyByItself), save, (uint)server.Port));
            lock (server.world)
            {
                Assert.Single(server.world.playersByOpenId);
            }
        }
    }

    [Fact]
    public void LobbyOpensEachWindowItLeadsTo()
    {
        using (Stub.Server server = StartServer())
        {
            GameContext.Run(typeof(StartJobs), nameof(StartJobs.Lobby), NewSaveFolder(), (uint)server.Port);
        }
    }

    internal static Stub.Server StartServer()
    {
        Stub.Server server = new Stub.Server(0);
        server.log = line => { };
        return Start(server);
    }

    /// <summary>
    /// Starts the server; a program started for its port (StartJobs.UseServer) finds its web service and
    /// the folder its machine shares (one for each server, as each test is a machine of its own).
    /// </summary>
    internal static Stub.Server Start(Stub.Server server)
    {
        server.Start();
        AppDomain.CurrentDomain.SetData("web port of " + server.Port, server.web.Port);
        AppDomain.CurrentDomain.SetData("shared folder of " + server.Port, NewSaveFolder());
        return server;
    }

    internal static string NewSaveFolder()
    {
        return Path.Combine(Path.GetTempPath(), "snake-start-" + Guid.NewGuid().ToString("N"));
    }
}
