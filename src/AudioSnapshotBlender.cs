/*
 * Blends an AudioMixer between a default and a target snapshot over a given duration, weighting
 * one fully and the other zero. Awake builds the arrays, so the fade methods work only after it
 * has run.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSnapshotBlender : MonoBehaviour
{
  [SerializeField]
  private AudioMixer Mixer;
  [SerializeField]
  private AudioMixerSnapshot DefaultSnapshot;
  [SerializeField]
  private AudioMixerSnapshot TargetSnapshot;

  /// <summary>
  /// Index 0 is the default snapshot and index 1 the target, matching both weight arrays.
  /// </summary>
  private AudioMixerSnapshot[] snapshots;
  private float[] defaultWeights;
  private float[] targetWeights;

  public void FadeToTarget (float duration)
  {
    Mixer.TransitionToSnapshots(snapshots, targetWeights, duration);
  }

  public void FadeToDefault (float duration)
  {
    Mixer.TransitionToSnapshots(snapshots, defaultWeights, duration);
  }

  private void Awake ()
  {
    snapshots = new AudioMixerSnapshot[] { DefaultSnapshot, TargetSnapshot };
    defaultWeights = new float[] { 1f, 0f };
    targetWeights = new float[] { 0f, 1f };
  }
}
