/*
 * Sets up and tears down one game session per test. The constructor points PlayerPrefs at a fresh
 * temp file and hooks the Unity log and quit events. Launch starts a GameServer on a free loopback
 * port once per session and boots Program with that URL. Dispose unhooks the events, stops the
 * server, deletes the prefs file and fails the test if any exception was logged. Parallel runs are
 * disabled because Program, PlayerPrefs and the Application events are static state shared by all
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player's session: the stand-in server, the start program's scene, and what the player is told.</summary>
public abstract class Session : IDisposable
{
    GameServer server;
    protected string Url;
    protected bool Quit;
    protected readonly List<string> Log = new List<string>();
    readonly List<string> errors = new List<string>();
    /// <summary>
    /// A GUID name gives each session its own prefs file, so no saved state carries over between
    /// tests.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected Session()
    {
        PlayerPrefs.path = prefs;
        Application.logMessageReceived += Record;
        Application.quitting += Quitting;
    }

    /// <summary>
    /// Exceptions go to errors, which Dispose checks; every other log type lands in Log, which
    /// tests search for messages.
    /// </summary>
    void Record(string text, string stack, LogType type) => (type == LogType.Exception ? errors : Log).Add(text);
    void Quitting() => Quit = true;

    protected static int FreePort()
    {
        // Binding port 0 lets the OS choose an unused port; the listener is stopped right away so
        // GameServer can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Starts the game as the Android activity does; a consented player logs in by himself.</summary>
    protected void Launch(string type = "1", bool consented = true, bool minors = false)
    {
        // The server is created only on the first Launch of a session, so a later Launch keeps the
        // first server's minors setting.
        if (server == null)
        {
            int port = FreePort();
            (server = new GameServer(port, minors)).Start();
            Url = "http://127.0.0.1:" + port;
        }
        // With consented false the flag is not set here, but this session's prefs are not cleared
        // either.
        if (consented) PlayerPrefs.SetInt("istheone", 1);
        Program.Build();
        Program.Launch(type + "," + Url);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Do(command);
    }

    protected static CanvasManager Canvas => Program.Manager.GetComponent<CanvasManager>();
    protected static HttpManager Http => Program.Manager.GetComponent<HttpManager>();
    protected static GameManager Game => Program.Manager.GetComponent<GameManager>();
    protected static string TipsText => Canvas.tipsbox.activeSelf ? Canvas.tipsbox.transform.GetChild(1).GetComponent<Text>().text : null;
    protected static string Text(Transform t, int child) => t.GetChild(child).GetComponent<Text>().text;

    /// <summary>The tiles on the board, (index, value) in index order.</summary>
    protected static List<(int index, int value)> Tiles() => Object.FindObjectsOfType(typeof(ButtonEvent)).Cast<Component>()
        .Select(b => (int.Parse(Text(b.transform, 0)), int.Parse(Text(b.transform, 24)))).ToList();

    /// <summary>count tiles that add up to 24, in index order.</summary>
    protected static (int index, int value)[] TilesMaking24(int count)
    {
        var tiles = Tiles();
        (int, int)[] Find(int from, int left, int need)
        {
            // A match needs exactly count tiles summing to exactly 24, and tiles worth more than
            // left are skipped. For values 5, 9, 10, 4 and count 3, the search takes 5, then 9,
            // then 10, reaching left 0 with need 0, and returns [5, 9, 10].
            if (need == 0) return left == 0 ? new (int, int)[0] : null;
            for (int i = from; i < tiles.Count; i++)
                if (tiles[i].value <= left && Find(i + 1, left - tiles[i].value, need - 1) is (int, int)[] rest)
                    return rest.Prepend(tiles[i]).ToArray();
            return null;
        }
        // Returns null when no combination exists.
        return Find(0, 24, count);
    }

    protected static void Tap(params (int index, int value)[] tiles) => Do(tiles.Select(t => "tile " + t.index).ToArray());

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Application.quitting -= Quitting;
        server?.Stop();
        File.Delete(prefs);
        // The check runs after cleanup, so a failure still leaves the handlers detached and the
        // file removed.
        Assert.Empty(errors);
    }
}
