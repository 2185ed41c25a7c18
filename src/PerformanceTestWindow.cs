using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shown on the first start: measures the frame rate with the post effects at full quality and picks
/// the effects quality from it. The result is saved, so the test runs only once.
/// </summary>
public class PerformanceTestWindow : BaseWindow
{
    [SerializeField]
    private float TestDuration = 3f;

    /// <summary>
    /// Frames per second needed for high effects quality (2); at MediumQualityFrameRate or more the
    /// quality is medium (1), below it low (0).
    /// </summary>
    [SerializeField]
    private float HighQualityFrameRate = 50f;

    [SerializeField]
    private float MediumQualityFrameRate = 30f;

    private Action onDone;

    /// <summary>
    /// onDone runs once the window has closed after the test.
    /// </summary>
    public void Show(Action onDone)
    {
        this.onDone = onDone;
        Open();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        StartCoroutine(TestCoroutine());
    }

    private IEnumerator TestCoroutine()
    {
        ScreenFade.PostEffectsQuality = 2;

        // The first frame is skipped, since it carries the time spent opening the window.
        yield return null;

        int frames = 0;
        float time = 0f;
        while (time < TestDuration)
        {
            yield return null;
            time += Time.unscaledDeltaTime;
            frames++;
        }

        float frameRate = frames / time;
        int quality = 0;
        if (frameRate >= HighQualityFrameRate)
        {
            quality = 2;
        }
        else if (frameRate >= MediumQualityFrameRate)
        {
            quality = 1;
        }

        GameSettings.Current.FXQuality = quality;
        GameSettings.Current.DonePerformaceTest = true;
        GameSettings.Current.ApplyGraphicsOptions();
        GameSettings.Current.Save();

        Close(onDone);
    }
}
