using UnityEngine;

/// <summary>
/// Base of the movie players: raises OnStop once when playback reaches the end of the movie.
/// </summary>
public class MoviePlayerBase : MonoBehaviour {
    public delegate void MovieEvent(MoviePlayerBase caller);

    public event MovieEvent OnStop;

    protected void RaiseStop() {
        if (OnStop != null) {
            OnStop(this);
        }
    }
}
