using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a reset world with its own data folder, loads the scenes that example/
/// builds and runs frames of fixed length.
/// </summary>
static class Play {
    public const float Frame = 0.02f;
    public static StringWriter log;

    // Scene 0 loaded and its first frame run; a relaunch keeps the data folder.
    public static void Start(bool relaunch = false) {
        Host.Reset();
        Connections.adsCheck = Connections.purchasingCheck = Connections.gameAccountCheck = Connections.playfabCheck = false;
        Controls.moves.Clear();
        UnityIAPManager.m_StoreController = null;
        UnityEngine.Random.InitState(7);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(log = new StringWriter());
        if (!relaunch) Host.dataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
        Host.Load(Scenes.Splash);
        Host.Frame(Frame);
    }

    public static void Menu() {
        Start();
        Host.Load(Scenes.Menu);
        Host.Frame(Frame);
    }

    // The gameplay scene; setup runs between the load and the first frame.
    public static void Gameplay(bool tutorial = false, Action setup = null) {
        Start();
        Controller.control.TUTORIAL = tutorial;
        Host.Load(Scenes.Gameplay);
        setup?.Invoke();
        Host.Frame(Frame);
    }

    public static void Run(float seconds) {
        for (int i = 0; i < Math.Round(seconds / Frame); i++) Host.Frame(Frame);
    }

    // Frames until done, for at most the given game time, or a few seconds of the wall clock.
    public static bool Until(Func<bool> done, float seconds = 30) {
        var clock = Stopwatch.StartNew();
        for (int i = 0; !done(); i++) {
            if (i * Frame > seconds && clock.Elapsed.TotalSeconds > 5) return false;
            Host.Frame(Frame);
        }
        return true;
    }

    public static int Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

    public static SavedData Saved { get { return JsonUtility.FromJson<SavedData>(File.ReadAllText(Path.Combine(Host.dataPath, "sd.dat"))); } }

    public static T Find<T>(string name) where T : Component {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    // Steps the player to a column with a and d.
    public static void MoveTo(float x) {
        for (int i = 0; i < 6 && Math.Abs(Player.p.transform.position.x - x) > 0.05f; i++) {
            Host.Press(Player.p.transform.position.x > x ? "a" : "d");
            Run(0.3f);
        }
    }

    public enum Web { Answers, Holds, Refuses }

    // The web, as a proxy on this machine: it answers every request, holds it open, or is not there.
    public static IDisposable Network(Web web) {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        if (web == Web.Refuses) listener.Stop();
        var held = new List<TcpClient>();
        if (web != Web.Refuses) Task.Run(async () => {
            while (true) {
                TcpClient client = await listener.AcceptTcpClientAsync();
                held.Add(client);
                if (web == Web.Holds) continue;
                NetworkStream stream = client.GetStream();
                await stream.ReadAsync(new byte[8192]);
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                client.Close();
            }
        });
        IWebProxy system = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://localhost:" + port);
        return new Undo(() => {
            HttpClient.DefaultProxy = system;
            listener.Stop();
            held.ForEach(c => c.Close());
        });
    }

    class Undo : IDisposable {
        readonly Action undo;
        public Undo(Action undo) { this.undo = undo; }
        public void Dispose() { undo(); }
    }
}
