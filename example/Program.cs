// The host's part at start-up: the scene table, the start-up methods, the first scene, and frames at 60 per second,
// with typed lines on standard input: "Type.Method [args]", "press Action", "wait N", "quit".
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    private const int FramesPerSecond = 60;

    /// <summary>Each scene's root components, one root object each.</summary>
    public static readonly (string scene, string[] roots)[] Scenes =
    {
        ("Startup", new[] { "StartupScreen" }),
        ("MainMenu", new[] { "MainMenu", "MapWindowManager", "WindowManager", "OptionsManager", "UpdateDataButton", "ClearCacheButton", "BugReportUploader", "BugReportWindow", "UnityEngine.EventSystems.EventSystem" }),
        ("DayStart", new[] { "DayStartScreen", "MapWindowManager", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("ShiftStart", new[] { "StartCarAnimation", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Map", new[] { "DayManager", "Map", "MapRoutePlanner", "MapUIManager", "MapWindowManager", "WindowManager", "MapCardList", "MessageList", "AssaultButton", "MapBuildingsManager", "MapSoundManager", "EndTheDayButton", "FastForwardButton", "PauseButton", "MusicRoomButton", "AffairsButton", "DeputySevicesButton", "InvestigationsButton", "MusicRoom", "CatalogWindow", "MapDayNightCycle", "ChristmasTree", "UnityEngine.EventSystems.EventSystem" }),
        ("ShiftEnd", new[] { "StartCarAnimation", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Credits", new[] { "CreditsScreen" }),
        ("MafiaWars", new[] { "MafiaWarsSelectionScreen", "MafiaWarsScreen", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("MapLastDay", new[] { "LastDayManager", "MapRoutePlanner", "MapWindowManager", "WindowManager", "MessageList", "UnityEngine.EventSystems.EventSystem" }),
        ("PressConference", new[] { "PressConferenceScreen", "CameraFlashes", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Hearing", new[] { "PressConferenceScreen", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("PsychoTest", new[] { "PsychoTestScreen", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Poker", new[] { "PokerGameManager", "PokerCardGenerator", "MapWindowManager", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("DrBoyd", new[] { "DrBoyd", "DrBoydGameScreen", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("WildCorruptionist", new[] { "WildCorruptionist", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
    };

    public static void Main(string[] args)
    {
        var game = RegisterScenes();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            Console.WriteLine("[Host] Scene " + scene.name + ": " + string.Join(", ", Scenes.First(s => s.scene == scene.name).roots));
        EngineLoop.RunInitializeOnLoadMethods(game, RuntimeInitializeLoadType.BeforeSceneLoad);
        EngineLoop.LoadSceneNow("Startup");
        EngineLoop.RunInitializeOnLoadMethods(game, RuntimeInitializeLoadType.AfterSceneLoad);

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        while (!EngineLoop.QuitRequested)
        {
            if (lines.TryTake(out var line, 1000 / FramesPerSecond))
            {
                if (!Execute(game, line.Trim()))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            EngineLoop.Frame(1f / FramesPerSecond);
        }
    }

    /// <summary>Gives the engine the scene table; returns the game's assembly.</summary>
    public static Assembly RegisterScenes()
    {
        var game = Assembly.Load("Game");
        foreach (var (scene, roots) in Scenes)
        {
            EngineLoop.RegisterScene(scene, roots.Select(n => game.GetType(n) ?? typeof(EngineLoop).Assembly.GetType(n)).Where(t => t != null).ToArray());
        }
        return game;
    }

    private static bool Execute(Assembly game, string line)
    {
        var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return true;
        }
        switch (parts[0])
        {
            case "quit":
                return false;
            case "wait":
                EngineLoop.Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), FramesPerSecond);
                return true;
            case "press":
                Rewired.ReInput.PressButton(parts[1]);
                return true;
        }
        int dot = parts[0].LastIndexOf('.');
        var type = dot > 0 ? game.GetType(parts[0].Substring(0, dot)) : null;
        if (type == null)
        {
            Console.WriteLine("Unknown command: " + line);
            return true;
        }
        var target = UnityEngine.Object.FindObjectOfType(type);
        var argValues = parts.Skip(1).ToArray();
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == parts[0].Substring(dot + 1) && m.GetParameters().Length == argValues.Length);
        if (method == null || (!method.IsStatic && target == null))
        {
            Console.WriteLine("Nothing to call for: " + line);
            return true;
        }
        var converted = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, argValues[i])
            : Convert.ChangeType(argValues[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        try
        {
            method.Invoke(method.IsStatic ? null : target, converted);
        }
        catch (TargetInvocationException ex)
        {
            Debug.LogException(ex.InnerException);
        }
        return true;
    }
}
