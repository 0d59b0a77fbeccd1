using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>What the README's start does, in game time: the server stand-in in-process on free loopback ports,
/// the web setting pointing at it, a fresh data folder, and the host's scene; then the player's taps.</summary>
public static class Harness
{
    static GameServer.Server s_Server;

    public static GameServer.Server Server { get { return s_Server; } }

    /// <summary>Starts the program as the README does (a running one quits first, as a restart).</summary>
    public static void Start(string language = "English", bool keepData = false)
    {
        Stop();
        if (s_Server == null || !keepData)  // a new server for a new device; a restart (keepData) meets the same one
        {
            if (s_Server != null) s_Server.Stop();
            s_Server = GameServer.Server.Start();
        }
        Environment.SetEnvironmentVariable("GAME_WEB_BASE", "http://127.0.0.1:" + s_Server.HttpPort);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        if (!keepData)
        {
            Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "test-" + Guid.NewGuid().ToString("N"));
        }
        PlayerPrefs.Reload();
        ProcessState.Restore();
        GameScene.Build();
    }

    /// <summary>Quits a running program (its sockets close in OnApplicationQuit) and forgets its static state.</summary>
    public static void Stop()
    {
        if (Engine.AllGameObjects().Any()) Application.Quit();
        Engine.Reset();
        ProcessState.Restore();
    }

    /// <summary>Runs the loop in game time until the condition holds; fails the test if it never does.</summary>
    public static void Until(Func<bool> condition, float seconds = 30f, string what = null)
    {
        float end = UnityEngine.Time.time + seconds;
        while (!condition() && UnityEngine.Time.time < end && !Engine.QuitRequested)
        {
            Engine.Frame(0.05f);
            System.Threading.Thread.Sleep(5); // the server's replies come in real time
        }
        if (!condition())
            throw new Xunit.Sdk.XunitException("Timed out waiting for " + (what ?? "the condition") + "\n" + string.Join("\n", Debug.Logs.Skip(Math.Max(0, Debug.Logs.Count - 30))));
    }

    /// <summary>A typed line, as the host takes it.</summary>
    public static void Do(string line) { Command.Run(line); Engine.Frame(0.05f); }

    /// <summary>Waits for the loaders, then signs in as a guest (or by the sign-in button pressed), filling the
    /// first-login profile form, and waits for the lobby.</summary>
    public static void LoginAsGuest(string nickname = "Tester", string press = "LoginManager.OnClickGuest")
    {
        Until(() => ServerInfoLoader.m_bInited && StageInfoLoader.m_bInited && AIInfoLoader.m_bInited, 10, "the loaders");
        Do(press);
        Until(() => SocketManager.m_LoginOk, 10, "the login reply");
        if (LoginInfo.nSex == 0)
        {
            JoinManager join = UnityEngine.Object.FindObjectOfType<JoinManager>();
            join.transform.Find("Panel_Input/InputField/Text").GetComponent<UnityEngine.UI.Text>().text = nickname;
            Do("JoinManager.OnClickOk");
            Until(() => LoginInfo.nSex != 0, 10, "the member update");
        }
        Until(() => !UnityEngine.Object.FindObjectOfType<LoginManager>().GetComponent<Canvas>().enabled, 10, "the lobby");
    }

    public static string Screen() { return Command.Show(); }
}

/// <summary>A restart begins with the scripts' and the stand-ins' static state as a new process has it (no billing or
/// sign-in handlers of an earlier run left hooked): their static fields are noted
/// when the test assembly loads, before any test runs, and put back on each start.</summary>
static class ProcessState
{
    static readonly List<KeyValuePair<System.Reflection.FieldInfo, object>> s_Fields = new List<KeyValuePair<System.Reflection.FieldInfo, object>>();

    [ModuleInitializer]
    internal static void Note()
    {
        foreach (Type t in new[] { typeof(GD).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition))
            foreach (System.Reflection.FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) s_Fields.Add(new KeyValuePair<System.Reflection.FieldInfo, object>(f, Copy(f.GetValue(null))));
    }

    internal static void Restore()
    {
        foreach (var p in s_Fields) p.Key.SetValue(null, Copy(p.Value));
    }

    static object Copy(object v)
    {
        if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
        if (v is Array) return ((Array)v).Clone();
        if (v is ICollection && v.GetType().GetConstructor(Type.EmptyTypes) != null && ((ICollection)v).Count == 0) return Activator.CreateInstance(v.GetType());
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }
}
