using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the record the player put on in the music room. One persistent instance, made from its
/// prefab on first use, so the music goes on across scenes.
/// </summary>
public class MusicManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource MusicSource;

    private static MusicManager instance;

    private float volume;
    private Coroutine stopCoroutine;

    public static MusicManager Instance
    {
        get
        {
            if (instance == null)
            {
                MusicManager source = Resources.Load<MusicManager>("Prefabs/MusicManager");
                MusicManager musicManager = Instantiate(source);
                musicManager.name = "MusicManager";
            }
            return instance;
        }
    }

    /// <summary>
    /// The record last put on; it stays set after the music stops, since it is still on the player.
    /// </summary>
    public Vinyl CurrentMusic { get; private set; }

    public bool IsPlaying { get { return MusicSource.isPlaying; } }

    /// <summary>
    /// Seconds played of the current record.
    /// </summary>
    public float CurrentTime { get { return MusicSource.time; } }

    public void PlayMusic(Vinyl vinyl)
    {
        CancelStop();

        CurrentMusic = vinyl;
        MusicSource.clip = vinyl.Music;
        MusicSource.Play();
    }

    /// <summary>
    /// Fades the music out over fadeTime seconds and stops it; 0 stops it at once.
    /// </summary>
    public void StopMusic(float fadeTime)
    {
        CancelStop();

        if (fadeTime <= 0f)
        {
            MusicSource.Stop();
            return;
        }

        stopCoroutine = StartCoroutine(StopMusicCoroutine(fadeTime));
    }

    private IEnumerator StopMusicCoroutine(float fadeTime)
    {
        float time = 0f;
        while (time < fadeTime)
        {
            // Unscaled, so the fade also ends while the game time is stopped.
            time += Time.unscaledDeltaTime;
            MusicSource.volume = volume * Mathf.Clamp01(1f - time / fadeTime);
            yield return null;
        }

        MusicSource.Stop();
        MusicSource.volume = volume;
        stopCoroutine = null;
    }

    private void CancelStop()
    {
        if (stopCoroutine != null)
        {
            StopCoroutine(stopCoroutine);
            stopCoroutine = null;
        }
        MusicSource.volume = volume;
    }

    private void Awake()
    {
        // A second copy, such as one placed in a reloaded scene, destroys itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        volume = MusicSource.volume;
    }
}
