using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the server stand-in once on a free port with a copy of the sample data, and gives each
/// test an empty save and a fresh engine; the game runs through the host's scenes and commands.
/// </summary>
public abstract class GameTest
{
    protected static readonly int Port;
    protected static readonly string Data;
    static readonly NoticeServer.Server server;

    static GameTest()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Data = Directory.CreateTempSubdirectory("jellyfish").FullName;
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"))) File.Copy(file, Path.Combine(Data, Path.GetFileName(file)));
        server = new NoticeServer.Server(Port, Data);
        server.Start();
        Environment.SetEnvironmentVariable("SERVER_NOTICE_ROOT_URL", "http://127.0.0.1:" + Port + "/");
        Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", Path.Combine(Data, "prefs.txt"));
    }

    protected GameTest()
    {
        File.Delete(Path.Combine(Data, "prefs.txt"));
        Serve("index.json", "[]");
        Serve("adType_index", "{\"banner_type\": \"nend\", \"inst_type\": \"imobile\", \"nativead_type\": \"imobile\"}");
        Engine.Reset();
    }

    protected static void Serve(string file, string body) { File.WriteAllText(Path.Combine(Data, file), body); }

    protected static string DaysAgo(double days) { return DateTime.Now.AddDays(-days).ToBinary().ToString(); }

    /// <summary>A returning save: the pet 小明, first saved that many days ago and last seen now.</summary>
    protected static void Saved(double days)
    {
        PlayerPrefs.SetInt("INIT_BOOT_SAVE_KEY", 1);
        PlayerPrefs.SetInt("firstBootFlag", 1);
        PlayerPrefs.SetInt("playerType", 1);
        PlayerPrefs.SetString("playerName", "小明");
        PlayerPrefs.SetString("firstSaveDate", DaysAgo(days));
        PlayerPrefs.SetString("lastSaveDate", DaysAgo(0));
    }

    /// <summary>Starts the game as the README's start command does, then answers the boot's dialogs.</summary>
    protected static void Boot(int answers = 0)
    {
        Host.Start();
        for (int i = 0; i < answers; i++) Do("yes");
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static bool Printed(string line) { return Engine.printed.Contains(line); }
    protected static int Count(string prefix) { return Engine.printed.Count(l => l.StartsWith(prefix)); }
    protected static string Last(string prefix) { return Engine.printed.LastOrDefault(l => l.StartsWith(prefix)); }
    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static GameObject Obj(string name) { return GameObject.Find(name); }

    protected static void NoErrors() { Assert.DoesNotContain(Engine.printed, l => l.StartsWith("[error]")); }
}
