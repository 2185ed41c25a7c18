using UnityEngine;

/// <summary>
/// Plays sound effects on an audio source. The array forms pick one clip at random. A missing clip,
/// an empty array or a missing source plays nothing.
/// </summary>
public static class SoundUtility
{
    /// <summary>
    /// Sets the clip on the source and plays it, stopping what the source was playing.
    /// </summary>
    public static void Play(AudioClip clip, AudioSource source)
    {
        if (clip == null || source == null)
        {
            return;
        }

        source.clip = clip;
        source.Play();
    }

    public static void Play(AudioClip[] clips, AudioSource source)
    {
        Play(GetRandomClip(clips), source);
    }

    /// <summary>
    /// Plays the clip over whatever the source is already playing.
    /// </summary>
    public static void PlayOneShot(AudioClip clip, AudioSource source)
    {
        if (clip == null || source == null)
        {
            return;
        }

        source.PlayOneShot(clip);
    }

    public static void PlayOneShot(AudioClip[] clips, AudioSource source)
    {
        PlayOneShot(GetRandomClip(clips), source);
    }

    private static AudioClip GetRandomClip(AudioClip[] clips)
    {
        if (clips == null || clips.Length == 0)
        {
            return null;
        }

        return clips[Random.Range(0, clips.Length)];
    }
}
