/*
 * Creates and holds one data module per data type and hands them out by type. Init clears the
 * registry and builds each type from integer value 0 to 12 in order. It then calls Init and
 * RegisterEvents on each module, so a module loads its saved data before it subscribes to events;
 * a type with no case is logged and skipped. Clear forwards to every module's Clear and keeps the
 * registry.
 */
using System.Collections.Generic;

public class GameDataMgr
{
    private static GameDataMgr instance = null;

    private Dictionary<eGameDataType, GameDataBase> mDicGameDatas = new Dictionary<eGameDataType, GameDataBase>();

    public static GameDataMgr Instance
    {
        // Created on first access and reused for every later call.
        get { return instance == null ? instance = new GameDataMgr() : instance; }
    }

    GameDataBase Create(eGameDataType type)
    {
        GameDataBase vGameData = null;
        // Returns null for a type with no case, which Init logs as an error.
        switch (type)
        {
            case eGameDataType.player:
                vGameData = new PlayerData();
                break;
            case eGameDataType.rank:
                vGameData = new RankData();
                break;
            case eGameDataType.mirotoActivity:
                vGameData = new MiroToActivityData();
                break;
            case eGameDataType.email:
                vGameData = new EmailData();
                break;
            case eGameDataType.friendData:
                vGameData = new FriendData();
                break;
            case eGameDataType.grading:
                vGameData = new GradingData();
                break;
            case eGameDataType.active:
                vGameData = new ActiveData();
                break;
            case eGameDataType.treasureChests:
                vGameData = new TreasureChestsClientData();
                break;
            case eGameDataType.activity:
                vGameData = new ActivityServerDataBase();
                break;
            case eGameDataType.watch:
                vGameData = new WatchData();
                break;
            case eGameDataType.team:
                vGameData = new TeamData();
                break;
            case eGameDataType.signIn:
                vGameData = new SignInData();
                break;
            case eGameDataType.commonStr:
                vGameData = new CommonStrData();
                break;
            default:
                break;
        }
        return vGameData;
    }
    public void Init()
    {
        mDicGameDatas.Clear();
        // The bound 13 matches the thirteen cases in Create, so a type value past 12 is never
        // built.
        for (int i = 0; i < 13; i++)
        {
            eGameDataType type = (eGameDataType)i;
            GameDataBase vGameData = Create(type);
            if (vGameData != null)
            {
                // A module is in the dictionary before its Init runs, so a lookup of its own type
                // from inside that Init finds it.
                mDicGameDatas.Add(type, vGameData);
                vGameData.Init();
                vGameData.RegisterEvents();
            }
            else
            {
                TraceUtil.LogError(SystemModel.GameDataMgr, "GameDataMgr Init type = " + type);
            }
        }
    }

    public T GetGameData<T>(eGameDataType type) where T : GameDataBase
    {
        GameDataBase vData = null;
        // A missing type is logged but not returned early, so the cast of null gives null. An
        // existing module of another class makes the cast throw InvalidCastException.
        if (!mDicGameDatas.TryGetValue(type, out vData))
        {
            TraceUtil.LogError(SystemModel.GameDataMgr, "GetGameData GetGameData type = " + type);
        };
        return (T)vData;
    }
    public void Clear()
    {
        // Only resets module state. Modules stay registered, and RemoveEvents is not called.
        foreach (GameDataBase vData in mDicGameDatas.Values)
        {
            vData.Clear();
        }
    }
}
