/*
 * Collects a bug report and uploads it as a multipart form. GatherReportData captures a
 * screenshot, the in-memory log and a save trimmed to recent days, then calls back. SendReportData
 * posts those stored byte arrays, so gathering must finish before sending. The send callback gets
 * null on success or the error text.
 */
using System;
using System.Collections;
using UnityEngine;

public class BugReportUploader : MonoBehaviour
{
    private const int MaxDaysInSaveFile = 5;

    private string bugreportURL = "http://bugreports.example/assetserver/bugreport.php";
    private Action<string> sendCallback;
    private Action reportCallback;

    public static BugReportUploader Instance { get; private set; }

    public Texture2D Screenshot;
    public byte[] ScreenshotData;
    public byte[] LogFileData;
    public byte[] SaveFileData;

    public void GatherReportData(Action callback)
    {
        reportCallback = callback;
        StartCoroutine(GatherDataCoroutine());
    }

    public void SendReportData(string email, string description, Action<string> callback)
    {
        sendCallback = callback;
        StartCoroutine(SendDataCoroutine(email, description));
    }

    private void Awake()
    {
        Instance = this;
    }

    private IEnumerator GatherDataCoroutine()
    {
        // Texture2D objects are not freed by garbage collection, so the previous screenshot is
        // destroyed before a new one replaces it.
        if (Screenshot != null)
        {
            Destroy(Screenshot);
        }

        // Waits until rendering ends so ReadPixels reads the finished frame rather than a partly
        // drawn one.
        yield return new WaitForEndOfFrame();
        int screenshotWidth = Screen.width;
        int screenshotHeight = Screen.height;
        Screenshot = new Texture2D(screenshotWidth, screenshotHeight, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, screenshotWidth, screenshotHeight), 0, 0);
        Screenshot.Apply();
        ScreenshotData = Screenshot.EncodeToJPG();

        LogFileData = MyLogHandler.GetLogData();
        if (GameManager.CanLoad)
        {
            GameSave save = new GameSave();
            // Keeps only the last five finished days: with 8 days maxDays is 5 and index 3,
            // copying days 3–7; with 2 days index is 0 and both are copied.
            int maxDays = Mathf.Min(GameManager.GameSave.FinishedDays.Count, MaxDaysInSaveFile);
            int index = GameManager.GameSave.FinishedDays.Count - maxDays;
            save.FinishedDays.AddRange(GameManager.GameSave.FinishedDays, index, maxDays);
            SaveFileData = save.GetBytes();
        } else
        {
            SaveFileData = null;
        }
        reportCallback();
    }

    private IEnumerator SendDataCoroutine(string email, string description)
    {
        WWWForm form = new WWWForm();
        form.AddBinaryData("screenshot", ScreenshotData, "screenshot.jpg", "image/jpg");
        form.AddBinaryData("log", LogFileData, "log.txt", "text/plain");
        // The save part is left out when no game could be loaded during gathering.
        if (SaveFileData != null)
        {
            form.AddBinaryData("save", SaveFileData, "save.xml", "text/plain");
        }
        form.AddField("email", email);
        form.AddField("description", description);

        WWW w = new WWW(bugreportURL, form);
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            print("Finished Uploading Report");
            sendCallback(null);
        }
        else
        {
            print(w.error);
            sendCallback(w.error);
        }
    }
}
