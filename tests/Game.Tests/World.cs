// A fresh game for each test: a new data folder, the game's static singletons cleared, the host started at Loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    public static string Start(bool low = false)
    {
        // A new GUID per start, so no test reads another's saved data.
        string dir = Path.Combine(Path.GetTempPath(), "naval-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Restart(dir, low);
        return dir;
    }

    // The same data folder, as a second start of the game on the phone.
    public static void Restart(string dir, bool low = false)
    {
        // Statics go back to their first values before the host starts, so it never sees the last
        // run's state.
        ClearStatics(typeof(Saber.Constant.MyEnvironment).Assembly);
        KBEngine.ServerStandIn.Reset();
        GameHost.Start(dir, low);
        // Statics that held the data layer take the new one, as their initializers would in a new process.
        foreach (FieldInfo f in first.Keys) if (first[f] is Saber.Constant.MyEnvironment) f.SetValue(null, Saber.Constant.MyEnvironment.GetInstance());
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output += GameHost.Run(c);
        return output;
    }

    // The commands' output and what the game printed meanwhile (from any thread).
    public static string Output(params string[] commands)
    {
        TextWriter was = Console.Out;
        StringWriter sw = new StringWriter();
        // Synchronized, since the game may write from other threads.
        Console.SetOut(TextWriter.Synchronized(sw));
        // Console.Out is restored even when a command throws.
        try { return Run(commands) + sw; }
        finally { Console.SetOut(was); }
    }

    // The game up to its main page; commands given during Loading reach the server stand-in before the menu asks it.
    public static Saber.Constant.MyEnvironment Menu(params string[] duringLoading)
    {
        Start();
        Run("wait 1");
        Run(duringLoading);
        Run("wait 3.5");
        return Saber.Constant.MyEnvironment.GetInstance();
    }

    // What the menu's start button does on a high-tier device (MainButton.Change(Playing)): Loading, then cao with its briefing.
    public static void Battle()
    {
        Saber.Scenes.SceneManager.GetInstance().SetSceneParams("Loading", new Hashtable { { "Scene", "cao" } });
        Application.LoadLevel("Loading");
        Run("wait 3");
    }

    public static GameObject Find(string name) { return GameHost.Find(name); }

    public static T Get<T>(string name) where T : Component { return GameHost.Find(name).GetComponent<T>(); }

    public static string Text(string name) { return Get<UILabel>(name).text; }

    static Dictionary<FieldInfo, object> first;

    // Every static field back to its value at the first start, as in a new process.
    static void ClearStatics(Assembly game)
    {
        // Taken only once, before the first GameHost.Start, so the values are those of an
        // unstarted game.
        if (first == null)
        {
            first = new Dictionary<FieldInfo, object>();
            // Open generic types are skipped because their static fields cannot be read without
            // type arguments.
            foreach (Type t in game.GetTypes())
                if (!t.IsGenericTypeDefinition)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) first[f] = f.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> kv in first)
        {
            object v = kv.Value;
            // The saved list or dictionary is the same object the game filled, so a new empty one
            // of the same type takes its place.
            if ((v is IList && !(v is Array)) || v is IDictionary) v = Activator.CreateInstance(v.GetType());
            // MyEnvironment is left null here, and Restart gives it the new instance after the
            // host starts.
            kv.Key.SetValue(null, v is Saber.Constant.MyEnvironment ? null : v);
        }
    }
}
