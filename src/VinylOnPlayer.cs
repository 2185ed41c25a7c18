/*
 * Animates a record onto and off a turntable and reports when each animation ends. PutOnPlayer
 * flies any disc already on out before flying the new one in, storing one-shot callbacks that the
 * animation events OnDiskFlyInAnimationComplete and OnDiskFlyOutAnimationComplete consume.
 * DiskIsOn follows those events, not the calls, and Speed drives the spin through an animator
 * float.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VinylOnPlayer : MonoBehaviour
{
  [SerializeField] private Animator Animator;
  [SerializeField] private Image Image;
  [SerializeField] private TextMeshProUGUI Title;
  [SerializeField] private TextMeshProUGUI Artist;

  private static int FlyInParam = Animator.StringToHash("FlyIn");
  private static int IsVisibleParam = Animator.StringToHash("IsVisible");
  private static int RotationSpeedParam = Animator.StringToHash("RotationSpeed");
  private static int ResetRotationParam = Animator.StringToHash("ResetRotation");

  private float speed;
  public float Speed
  {
    get
    {
      return speed;
    }
    set
    {
      // Clamped to 0–1, so e.g. 1.5 spins at full speed 1.
      speed = Mathf.Clamp01(value);
      Animator.SetFloat(RotationSpeedParam, speed);
    }
  }

  public bool DiskIsOn { get; private set; }

  private System.Action flyInCallback = null;
  private System.Action flyOutCallback = null;

  public void PutOnPlayer(Vinyl vinyl, System.Action flyInCallback, System.Action putOnCallback)
  {
    if (DiskIsOn)
    {
      // Currently on. Fly that one off, then put on this one.
      FlyOut(delegate
      {
        // Runs only after the old disc has flown out, just before the new one is set up.
        flyInCallback();

        FlyIn(vinyl, putOnCallback);
      });
    }
    else
    {
      // Currently off. Just initialize and tween.
      flyInCallback();

      FlyIn(vinyl, putOnCallback);
    }
  }

  public void PutOnPlayerInstantly(Vinyl vinyl)
  {
    // Does nothing if a disc is already on, so it never replaces one.
    if (DiskIsOn)
      return;

    Initialize(vinyl);

    DiskIsOn = true;

    Speed = 1f;

    Animator.SetBool(IsVisibleParam, true);
  }

  public void OnDiskFlyInAnimationComplete()
  {
    DiskIsOn = true;

    if (flyInCallback != null)
    {
      // Cleared before the call, so a callback that starts another fly-in can store its own
      // callback without it being wiped.
      System.Action temp = flyInCallback;
      flyInCallback = null;
      temp();
    }
  }

  public void OnDiskFlyOutAnimationComplete()
  {
    DiskIsOn = false;

    if (flyOutCallback != null)
    {
      // Rotation resets only for fly-outs started by PutOnPlayer, which always store a callback.
      Animator.SetTrigger(ResetRotationParam);

      System.Action temp = flyOutCallback;
      flyOutCallback = null;
      temp();
    }
  }

  private void Initialize(Vinyl vinyl)
  {
    Image.color = vinyl.VinylColor;
    Title.text = vinyl.Title;
    Artist.text = vinyl.Artist;

    // Make sure the text on the vinyl is legible.
    if (vinyl.VinylColor.grayscale < 0.5f)
    {
      Title.color = Color.white;
      Artist.color = Color.white;
    }
    else
    {
      Title.color = Color.black;
      Artist.color = Color.black;
    }
  }

  private void FlyIn(Vinyl vinyl, System.Action callback)
  {
    flyInCallback = callback;

    Initialize(vinyl);

    Animator.SetBool(IsVisibleParam, true);
    Animator.SetTrigger(FlyInParam);
  }

  private void FlyOut(System.Action callback)
  {
    // The spin stops before the disc leaves.
    Speed = 0f;
    flyOutCallback = callback;

    Animator.SetBool(IsVisibleParam, false);
  }

  private void OnDisable()
  {
    // A disabled player no longer counts as holding a disc.
    DiskIsOn = false;
  }

  private void Awake()
  {

  }
}
