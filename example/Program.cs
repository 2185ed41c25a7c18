// The host's part at start-up: the scene table, the start-up methods, the first scene, and frames at 60 per second,
// with typed lines on standard input: "Type.Method [args] [#N]", "press Action", "wait N", "quit", and the engine's screen and
// pointer and keyboard: "show [TEXT]", "click TEXT [#N]", "drag FROM TO", "mouse X Y", "axis ACTION VALUE", "type PATH TEXT".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    private const int FramesPerSecond = 60;

    /// <summary>Each scene's root components, one root object each.</summary>
    public static readonly (string scene, string[] roots)[] Scenes =
    {
        ("Startup", new[] { "StartupScreen" }),
        ("MainMenu", new[] { "MainMenu", "MapWindowManager", "WindowManager", "OptionsManager", "UpdateDataButton", "ClearCacheButton", "BugReportButton", "BugReportUploader", "BugReportWindow", "LoadGameWindow", "UnityEngine.EventSystems.EventSystem" }),
        ("DayStart", new[] { "DayStartScreen", "MapWindowManager", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("ShiftStart", new[] { "ShiftWindow", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Map", new[] { "DayManager", "Map", "MapRoutePlanner", "MapUIManager", "MapWindowManager", "WindowManager", "MapCardList", "MessageList", "AssaultButton", "MapBuildingsManager", "MapSoundManager", "EndTheDayButton", "FastForwardButton", "PauseButton", "MusicRoomButton", "AffairsButton", "DeputySevicesButton", "InvestigationsButton", "MusicRoom", "MapDayNightCycle", "ChristmasTree", "BugReportButton", "BugReportUploader", "BugReportWindow", "UnityEngine.EventSystems.EventSystem" }),
        ("ShiftEnd", new[] { "StartCarAnimation", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Credits", new[] { "CreditsScreen", "UnityEngine.EventSystems.EventSystem" }),
        ("MafiaWars", new[] { "MafiaWarsSelectionScreen", "MafiaWarsScreen", "MapWindowManager", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("MapLastDay", new[] { "LastDayManager", "MapRoutePlanner", "MapWindowManager", "WindowManager", "MessageList", "UnityEngine.EventSystems.EventSystem" }),
        ("PressConference", new[] { "PressConferenceScreen", "CameraFlashes", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Hearing", new[] { "PressConferenceScreen", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("PsychoTest", new[] { "PsychoTestScreen", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("Poker", new[] { "PokerGameManager", "PokerCardGenerator", "MapWindowManager", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
        ("DrBoyd", new[] { "DrBoyd", "WindowManager", "UnityEngine.EventSystems.EventSystem" }),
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

    /// <summary>Carries out one typed line; false when it ends the host.</summary>
    public static bool Execute(Assembly game, string line)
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
                if (Number(line, parts, 1) is float seconds)
                {
                    EngineLoop.Run(seconds, FramesPerSecond);
                }
                return true;
            case "press":
                if (parts.Length < 2)
                {
                    Console.WriteLine("No action to press in: " + line);
                    return true;
                }
                Rewired.ReInput.PressButton(parts[1]);
                return true;
            case "show":
                Show(Rest(line));
                return true;
            case "click":
                Click(Find(Rest(line), true));
                return true;
            case "type":
                TypeInto(Rest(line));
                return true;
            case "drag":
                var ends = Rest(line).Split('"', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Where(p => p.Length > 0).ToArray();
                Drag(ends.Length == 2 ? ends : parts.Skip(1).ToArray());
                return true;
            case "mouse":
                if (Number(line, parts, 1) is float x && Number(line, parts, 2) is float y)
                {
                    Input.SetMousePosition(new Vector3(x, y, 0f));
                    Rewired.ReInput.SetLastActiveController(Rewired.ControllerType.Mouse);
                }
                return true;
            case "axis":
                if (Number(line, parts, 2) is float value)
                {
                    Rewired.ReInput.SetAxis(parts[1], value);
                    Rewired.ReInput.SetLastActiveController(Rewired.ControllerType.Joystick);
                }
                return true;
        }
        int dot = parts[0].LastIndexOf('.');
        var type = dot > 0 ? game.GetType(parts[0].Substring(0, dot)) : null;
        if (type == null)
        {
            Console.WriteLine("Unknown command: " + line);
            return true;
        }
        var call = line;
        if (!(SkipForNth(ref call) is int skip))
        {
            return true;
        }
        var target = UnityEngine.Object.FindObjectsOfType(type).Skip(skip).FirstOrDefault();
        var argValues = call.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == parts[0].Substring(dot + 1) && m.GetParameters().Length == argValues.Length);
        if (method == null || (!method.IsStatic && target == null))
        {
            Console.WriteLine("Nothing to call for: " + line);
            return true;
        }
        object[] converted;
        try
        {
            converted = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, argValues[i])
                : Convert.ChangeType(argValues[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }
        catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is ArgumentException || ex is OverflowException)
        {
            Console.WriteLine("Can't convert the arguments of: " + line + " (" + ex.Message + ")");
            return true;
        }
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

    private static string Rest(string line)
    {
        int space = line.IndexOf(' ');
        return space < 0 ? "" : line.Substring(space + 1).Trim();
    }

    /// <summary>The line's word at the index as a number; null, said in one line, when it is missing or not a number.</summary>
    private static float? Number(string line, string[] parts, int index)
    {
        if (index < parts.Length && float.TryParse(parts[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value))
        {
            return value;
        }
        Console.WriteLine("Not a number in: " + line);
        return null;
    }

    /// <summary>Every active object of the screen in hierarchy order (the roots as they were made, each before its children).</summary>
    private static IEnumerable<GameObject> OnScreen()
    {
        var stack = new Stack<Transform>(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Reverse());
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            if (!t.gameObject.activeInHierarchy || !EngineLoop.IsDrawn(t.gameObject))
            {
                continue;
            }
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                stack.Push(t.GetChild(i));
            }
        }
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>What the pointer can click on the object: its enabled selectable or click handler.</summary>
    private static bool IsClickable(GameObject go)
    {
        return go.GetComponents<Component>().Any(c => (c is UnityEngine.UI.Selectable || c is IPointerClickHandler) && (!(c is Behaviour b) || b.enabled));
    }

    /// <summary>The object's own texts: its own and its children's, except those under another clickable object.</summary>
    private static IEnumerable<string> TextsOf(GameObject go)
    {
        return go.GetComponentsInChildren<TMPro.TMP_Text>().Where(t => t.enabled
            && (t.gameObject == go || !t.GetComponentsInParent<Transform>().TakeWhile(p => p.gameObject != go).Any(p => IsClickable(p.gameObject))))
            .Select(t => t.text);
    }

    private static void Show(string filter)
    {
        var shown = new List<string> { "Scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name };
        foreach (var go in OnScreen())
        {
            foreach (var text in go.GetComponents<TMPro.TMP_Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            {
                shown.Add("  " + PathOf(go.transform) + ": \"" + text.text + "\"");
            }
            if (IsClickable(go))
            {
                var selectable = go.GetComponent<UnityEngine.UI.Selectable>();
                shown.Add("  [click] " + PathOf(go.transform) + (selectable != null && !selectable.IsInteractable() ? " (off)" : ""));
            }
        }
        foreach (var l in shown.Where(l => filter.Length == 0 || l.Contains(filter)))
        {
            Console.WriteLine(l);
        }
    }

    /// <summary>How many matches a trailing "#N" passes by (N - 1, or 0 without one); the text loses it. Null, said in one line,
    /// when N counts no match (#0, or too big for a number).</summary>
    private static int? SkipForNth(ref string text)
    {
        var nth = System.Text.RegularExpressions.Regex.Match(text, @"^(.*?)\s*#(\d+)$");
        if (!nth.Success)
        {
            return 0;
        }
        text = nth.Groups[1].Value;
        if (int.TryParse(nth.Groups[2].Value, out var n) && n > 0)
        {
            return n - 1;
        }
        Console.WriteLine("Not a count from 1 in: #" + nth.Groups[2].Value);
        return null;
    }

    /// <summary>The first active object (the N-th for "NAME #N"), clickable when asked, whose path ends with the name or that holds a text equal to it.</summary>
    private static GameObject Find(string name, bool clickable)
    {
        if (!(SkipForNth(ref name) is int skip))
        {
            return null;
        }
        if (name.Length == 0)
        {
            Console.WriteLine("Nothing named to point at.");
            return null;
        }
        var found = OnScreen().Where(go => (!clickable || IsClickable(go)) && (PathOf(go.transform).EndsWith(name) || TextsOf(go).Contains(name))).Skip(skip).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine("Nothing on the screen to point at: " + name);
        }
        return found;
    }

    /// <summary>The pointer's click, as the event system sends it: down, up and click to the object's handlers.</summary>
    private static void Click(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        var pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
        ExecuteEvents.Execute<IPointerDownHandler>(go, pointer, (h, d) => h.OnPointerDown((PointerEventData)d));
        ExecuteEvents.Execute<IPointerUpHandler>(go, pointer, (h, d) => h.OnPointerUp((PointerEventData)d));
        ExecuteEvents.Execute<IPointerClickHandler>(go, pointer, (h, d) => h.OnPointerClick((PointerEventData)d));
    }

    /// <summary>The player's keyboard: the input field at the path (in double quotes when it holds a space) clicked, then the text
    /// typed after what it holds, raising its value-changed event.</summary>
    private static void TypeInto(string rest)
    {
        int quote = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : -1;
        var path = quote > 0 ? rest.Substring(1, quote - 1) : rest.Split(' ')[0];
        var text = rest.Substring(quote > 0 ? quote + 1 : path.Length).Trim();
        var go = Find(path, true);
        if (go == null)
        {
            return;
        }
        var field = go.GetComponent<UnityEngine.UI.InputField>();
        if (field == null)
        {
            Console.WriteLine("No input field to type into: " + path);
            return;
        }
        Click(go);
        if (field.isFocused)
        {
            field.text += text;
        }
    }

    /// <summary>The pointer's drag from one object onto another, with the left button held from begin-drag to end-drag: begin-drag
    /// and drag on the first, then a frame with the pointer over the second (at its screen position where a camera draws it),
    /// then drop on it (or the nearest parent that takes drops) and end-drag on the first. The mouse becomes the device in use.</summary>
    private static void Drag(string[] ends)
    {
        var from = ends.Length == 2 ? Find(ends[0], false) : null;
        var to = from != null ? Find(ends[1], false) : null;
        if (to == null)
        {
            Console.WriteLine(ends.Length == 2 ? "Nothing dragged." : "drag takes two objects: drag FROM TO");
            return;
        }
        Rewired.ReInput.SetLastActiveController(Rewired.ControllerType.Mouse);
        Input.SetMouseButton(0, true);
        var pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition, pointerDrag = from, pointerCurrentRaycast = new RaycastResult { gameObject = from } };
        ExecuteEvents.Execute<IBeginDragHandler>(from, pointer, (h, d) => h.OnBeginDrag((PointerEventData)d));
        ExecuteEvents.Execute<IDragHandler>(from, pointer, (h, d) => h.OnDrag((PointerEventData)d));
        var canvas = to.GetComponentInParent<Canvas>();
        if (canvas != null && canvas.worldCamera != null)
        {
            Input.SetMousePosition(canvas.worldCamera.WorldToScreenPoint(to.transform.position));
        }
        EngineLoop.Frame(1f / FramesPerSecond);
        pointer.position = Input.mousePosition;
        pointer.pointerCurrentRaycast = new RaycastResult { gameObject = to };
        var dropTarget = to.GetComponentsInParent<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.GetComponent<IDropHandler>() != null);
        ExecuteEvents.Execute<IDropHandler>(dropTarget, pointer, (h, d) => h.OnDrop((PointerEventData)d));
        ExecuteEvents.Execute<IEndDragHandler>(from, pointer, (h, d) => h.OnEndDrag((PointerEventData)d));
        Input.SetMouseButton(0, false);
    }
}
