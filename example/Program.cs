using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game the way the engine does: scene 0 loads, then frames run in real time. The
/// screen is shown as text, one line each time a text on it changes.
/// </summary>
public static class Program {

    public static void Main() {
        Host.dataPath = Path.Combine(AppContext.BaseDirectory, "data");
        Directory.CreateDirectory(Host.dataPath);
        Console.WriteLine("Keys: a, d, s move and slam; left and right arrows turn the menu cube; Enter plays or taps the tutorial text;");
        Console.WriteLine("      t tutorial; r retry and m menu on the end panel; w watch an ad and f free continue; q quits.");
        Console.WriteLine("Data folder: " + Host.dataPath);
        // The frame-time counter changes ten times a second, so it is left out of the printout.
        Host.textChanged += text => {
            if (!text.GetComponent<FPSDisplay>()) Console.WriteLine("[" + text.name + "] " + text.text);
        };

        var keys = new ConcurrentQueue<ConsoleKeyInfo>();
        if (!Console.IsInputRedirected) {
            new Thread(() => { while (true) keys.Enqueue(Console.ReadKey(true)); }) { IsBackground = true }.Start();
        }

        Scenes.Register();
        Host.Load(Scenes.Splash);
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (true) {
            while (keys.TryDequeue(out ConsoleKeyInfo key)) {
                if (key.Key == ConsoleKey.Q) return;
                Handle(key);
            }
            double now = clock.Elapsed.TotalSeconds;
            Host.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            Thread.Sleep(15);
        }
    }

    static void Handle(ConsoleKeyInfo key) {
        switch (key.Key) {
            case ConsoleKey.A: Host.Press("a"); break;
            case ConsoleKey.D: Host.Press("d"); break;
            case ConsoleKey.S: Host.Press("s"); break;
            case ConsoleKey.LeftArrow: Tap(Scenes.left); break;
            case ConsoleKey.RightArrow: Tap(Scenes.right); break;
            case ConsoleKey.T: Tap(Scenes.tutorial); break;
            case ConsoleKey.R: Tap(Scenes.retry); break;
            case ConsoleKey.M: Tap(Scenes.menu); break;
            case ConsoleKey.W: Tap(Scenes.watchAd); break;
            case ConsoleKey.F: Tap(Scenes.freeContinue); break;
            case ConsoleKey.Enter:
                Tap(Scenes.play);
                if (ScoreController.sc) Tap(ScoreController.sc.TutorialText.GetComponent<Button>());
                break;
        }
    }

    // Only what is on the screen takes a tap.
    static void Tap(Button button) {
        if (button && button.gameObject.activeInHierarchy) Scenes.Tap(button);
    }
}
