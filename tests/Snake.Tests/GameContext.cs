using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// One start of the program: runs a method of this assembly in a load context of its own, where the
/// game, the engine stand-in and the host are loaded afresh, so each start has statics of its own
/// as a new process of the program would (the game's singletons and events are never reset).
/// </summary>
public class GameContext : AssemblyLoadContext
{
    private static readonly string[] s_fresh = { "Snake", "UnityEngine", "Host", "LitJSON", "zxing", "Snake.Tests" };

    private GameContext() : base("game start", false)
    {
    }

    protected override Assembly Load(AssemblyName name)
    {
        string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
        return Array.IndexOf(s_fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
    }

    /// <summary>
    /// Calls the static method of the class in a new context and gives what it returns; an
    /// assertion that fails in it fails the caller.
    /// </summary>
    public static object Run(Type type, string method, params object[] args)
    {
        Assembly tests = new GameContext().LoadFromAssemblyPath(type.Assembly.Location);
        try
        {
            return tests.GetType(type.FullName).GetMethod(method).Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }
}
