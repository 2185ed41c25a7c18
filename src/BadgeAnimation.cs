/*
 * Plays a badge animation and runs a stored callback at most once. PlayAnimation shows the parent,
 * restarts this object and plays the sound. OnUpdateBadges, which is public and takes no
 * arguments, runs the callback that PlayAnimation stored.
 */
using System;
using UnityEngine;

public class BadgeAnimation : MonoBehaviour
{
    private Action updateBadgeCallback;

    [SerializeField]
    private AudioSource Sound;

    public void PlayAnimation(Action updateBadgeCallback)
    {
        this.updateBadgeCallback = updateBadgeCallback;
        this.transform.parent.gameObject.SetActive(true);
        // Turning the object off and back on sends it through OnDisable and OnEnable again, so
        // anything that starts on enable starts over.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        this.Sound.Play();
    }

    public void OnUpdateBadges()
    {
        if (this.updateBadgeCallback != null)
        {
            this.updateBadgeCallback();
            // Clearing the callback after it runs means a second OnUpdateBadges call does not
            // apply the same update twice.
            this.updateBadgeCallback = null;
        }
    }

    private void OnDisable()
    {
        // OnDisable also fires when a parent is deactivated, while activeSelf stays true. Turning
        // the object off here keeps it hidden when the parent comes back, until the next
        // PlayAnimation.
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }
}
