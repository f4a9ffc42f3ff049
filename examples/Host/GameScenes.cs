// The scenes of the game as the engine would load them: each scene is a list of root objects, each
// built from the prefab of that name under Resources/Scenes/<scene>/.
using System.IO;
using UnityEngine;

public static class GameScenes
{
    // The first scene (build index 0): the boot manager and its splash.
    public const string Boot = "Boot";
    // The game scene that BootManager jumps to (build index 1).
    public const string Game = "11";

    // In the order of their Awake: the SDK callback object first, so the code that reaches it by
    // SharedInstance finds the scene's one; GameManager last, as its Start sets the others going.
    static readonly string[] s_bootObjects = { "BootManager" };
    static readonly string[] s_gameObjects =
    {
        "SkyNetSDKController", "MyTimer", "DatacontrollerMgr", "SoundManager", "ItemManager", "NetWorkManager",
        "GamePlayManager", "RoomChatMgr", "ScreenShot", "MyWndManager", "Main Camera", "GameManager",
    };

    // The port of the local server entry that the game scene's NetWorkManager selects.
    public static uint LocalPort = 6690;
    // The port of the server's web service on this machine, where the game's web addresses go.
    public static int WebPort = 6691;

    // Sets the save folder (made if missing, as the device's always exists), registers the scenes
    // and builds the first one.
    public static void Start(string persistentDataPath)
    {
        Directory.CreateDirectory(persistentDataPath);
        EngineHost.PersistentDataPath = persistentDataPath;
        EngineHost.WebAddress = "http://127.0.0.1:" + WebPort;
        EngineHost.RegisterScene(Boot, 0, () => Build(Boot, s_bootObjects));
        EngineHost.RegisterScene(Game, 1, () => Build(Game, s_gameObjects));
        EngineHost.LoadFirstScene(Boot);
    }

    static void Build(string scene, string[] names)
    {
        foreach (string name in names)
        {
            GameObject go = (GameObject)Object.Instantiate(Resources.Load("Scenes/" + scene + "/" + name));
            go.name = name;
            // The scene's main camera carries the tag that Camera.main finds (a prefab carries none).
            if (name == "Main Camera")
            {
                go.tag = "MainCamera";
            }
            NetWorkManager network = go.GetComponent<NetWorkManager>();
            if (network != null)
            {
                network.localPort = LocalPort;
            }
        }
    }
}
