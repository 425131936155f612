using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh process would: no objects, cleared PlayerPrefs in a file of its own,
/// the game's static state back to its initial values, the server stand-in on this machine.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly GameServer Server;
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    static GameTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-data");
        Directory.CreateDirectory(dir);
        Server = Program.StartServer(dir, null);
    }

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
        PlayerPrefs.DeleteAll();
        Restart();
        PlatformStandIn.Reset();
        Server.Clock = () => DateTimeOffset.Now;
    }

    /// <summary>Drops the objects and the game's static state, as a new run of the program would.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        foreach (Type t in typeof(braleTecData).Assembly.GetTypes())
        {
            if ((t.Namespace == null || t.Namespace == "InitScriptName") && !t.IsGenericTypeDefinition)
            {
                // As a new run: every static back to its default, then the type's initializers run again.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    f.SetValue(null, null);
                }
                if (t.TypeInitializer != null)
                {
                    // Invoking a type initializer by reflection does not run it again: call it from IL.
                    DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
                    ILGenerator il = init.GetILGenerator();
                    il.Emit(OpCodes.Call, t.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    init.Invoke(null, null);
                }
            }
        }
    }

    /// <summary>Starts the game from its loading scene and runs frames until the game scene is up.</summary>
    protected static void StartGame()
    {
        GameScene.Load();
        Assert.True(Engine.StepUntil(() => SceneManager.activeScene == "game" && UIUserInfo._ins != null));
        Engine.Step(2);
    }

    /// <summary>The text of the last message MenuManager.ShowCommonNews showed.</summary>
    protected static string LastNews()
    {
        commonTips tip = MenuManager.Instance.commonTipsWindow.GetComponentsInChildren<commonTips>(true).LastOrDefault(t => t.gameObject.activeSelf);
        return tip == null ? null : tip.lbNews.text;
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", null);
        File.Delete(PrefsFile);
    }
}
