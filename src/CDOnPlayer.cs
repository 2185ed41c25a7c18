/*
 * Shows a CD labelled and coloured from a vinyl and runs its resting, fly-in and fly-out
 * animations through Animator triggers. FlyIn and FlyOut each store one callback that the matching
 * animation-end event runs once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CDOnPlayer : MonoBehaviour
{
    [SerializeField] private Animator Animator;
    [SerializeField] private TextMeshProUGUI Title;
    [SerializeField] private TextMeshProUGUI Artist;
    [SerializeField] private Image Image;

    private static int OnPlayerHash = Animator.StringToHash("OnPlayer");
    private static int FlyInHash = Animator.StringToHash("FlyIn");
    private static int FlyOutHash = Animator.StringToHash("FlyOut");

    private Action flyInCallback;
    private Action flyOutCallback;

    public void Initialize(Vinyl vinyl)
    {
        Title.text = vinyl.Title;
        Artist.text = vinyl.Artist;
        Image.color = vinyl.VinylColor;

        // Text colour follows brightness: a colour with grayscale below 0.5, such as dark red,
        // gets white labels, and anything else gets black.
        if(vinyl.VinylColor.grayscale < 0.5f)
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

    public void BeOnPlayer()
    {
        Animator.SetTrigger(OnPlayerHash);
    }

    public void FlyIn(Action callback)
    {
        flyInCallback = callback;
        Animator.SetTrigger(FlyInHash);
    }

    public void OnFlyInAnimationCompleted()
    {
        if(flyInCallback != null)
        {
            // Copying and clearing before the call means a second event does not run the callback
            // again.
            var c = flyInCallback;
            flyInCallback = null;
            c();
        }
    }

    public void FlyOut(Action callback)
    {
        flyOutCallback = callback;
        Animator.SetTrigger(FlyOutHash);
    }

    public void OnFlyOutAnimationCompleted()
    {
        if (flyOutCallback != null)
        {
            var c = flyOutCallback;
            flyOutCallback = null;
            c();
        }
    }

}
