using UnityEngine;

/// <summary>
/// Plays a movie while its object is active: videoTime advances with the frames and stops at
/// lengthSeconds, where OnStop is raised once.
/// </summary>
public class MoviePlayer : MoviePlayerBase {
    public float lengthSeconds;
    public float framerate = 30f;
    public int maxSyncErrorFrames = 3;

    private float _videoTime;
    private bool stopRaised = false;

    /// <summary>
    /// Playback position in seconds; setting it seeks.
    /// </summary>
    public float videoTime {
        get {
            return _videoTime;
        }
        set {
            _videoTime = Mathf.Clamp(value, 0f, lengthSeconds);
        }
    }

    private void Update() {
        if (stopRaised) {
            return;
        }

        videoTime += Time.deltaTime;
        if (videoTime >= lengthSeconds) {
            stopRaised = true;
            RaiseStop();
        }
    }
}
