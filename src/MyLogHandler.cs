/*
 * Captures every Unity log message in an in-memory text buffer from load onward, starting with a
 * block of device and build details. Initialze creates the single instance and subscribes to the
 * log event. GetLogData returns a byte copy of everything written so far, or null before
 * initialization.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class MyLogHandler
{
    private const string stackTraceUnityLogString = "UnityEngine.Debug:Log(Object)";

    private MemoryStream stream;
    private StreamWriter streamWriter;

    private static MyLogHandler instance;

    private MyLogHandler()
    {
        stream = new MemoryStream();
        streamWriter = new StreamWriter(stream);
        LogSystemInfo();
    }

    public static byte[] GetLogData()
    {
        if (instance == null)
        {
            return null;
        }
        MemoryStream memoryStream = instance.stream;
        byte[] logData = new byte[memoryStream.Length];
        memoryStream.Position = 0L;
        // Reading the full length leaves Position at the end again, so later log lines append
        // instead of overwriting.
        memoryStream.Read(logData, 0, (int)memoryStream.Length);
        return logData;
    }

    [RuntimeInitializeOnLoadMethod]
    public static void Initialze()
    {
        instance = new MyLogHandler();
        Application.logMessageReceived += OnLogMessageReceived;
    }

    private static void OnLogMessageReceived(string logString, string stackTrace, LogType type)
    {
        instance.WriteLine(logString);
        instance.WriteLine(CleanupStackTrace(stackTrace));
    }

    private static string CleanupStackTrace(string stackTrace)
    {
        // Drops the leading Debug.Log frame present on plain logs; e.g.
        // "UnityEngine.Debug:Log(Object)\nFoo:Bar()" becomes "Foo:Bar()", and Trim removes the
        // newline between them.
        if (stackTrace.StartsWith(stackTraceUnityLogString))
        {
            stackTrace = stackTrace.Remove(0, stackTraceUnityLogString.Length).Trim();
        }
        return stackTrace;
    }

    private void WriteLine(string text)
    {
        // Flushing each line moves the writer's buffered text into the memory stream, so
        // GetLogData sees it right away.
        streamWriter.WriteLine(text);
        streamWriter.Flush();
    }

    private void LogSystemInfo()
    {
        // Runs from the constructor, so BuildInfo.Instance must already exist when Initialze runs
        // on load.
        WriteLine("gameVersion: " + BuildInfo.Instance.VersionNumber);
        WriteLine("deviceModel: " + SystemInfo.deviceModel);
        WriteLine("deviceType: " + SystemInfo.deviceType);
        WriteLine("operatingSystem: " + SystemInfo.operatingSystem);
        WriteLine("processorType: " + SystemInfo.processorType);
        WriteLine("processorCount: " + SystemInfo.processorCount);
        WriteLine("processorFrequency: " + SystemInfo.processorFrequency);
        WriteLine("systemMemorySize: " + SystemInfo.systemMemorySize);
        WriteLine("currentResolution: " + Screen.currentResolution);
        WriteLine("graphicsDeviceName: " + SystemInfo.graphicsDeviceName);
        WriteLine("graphicsDeviceType: " + SystemInfo.graphicsDeviceType);
        WriteLine("graphicsDeviceVendor: " + SystemInfo.graphicsDeviceVendor);
        WriteLine("graphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion);
        WriteLine("graphicsMemorySize: " + SystemInfo.graphicsMemorySize);
        WriteLine("graphicsMultiThreaded: " + SystemInfo.graphicsMultiThreaded);
        WriteLine("graphicsShaderLevel: " + SystemInfo.graphicsShaderLevel);
        WriteLine(string.Empty);
    }
}
