/*
 * Loads a cassette by chaining tray and tape animations. If a tape is playing, the tray opens and
 * the old tape, labelled with MusicManager's current music, is ejected; otherwise the tray just
 * opens. The new tape then moves in, is pinned to the placeholder, and the tray closes before the
 * playing state is set and playCallback runs. A single Cassette object plays both the old and the
 * new tape. Reparenting and IsFrozen decide whether it follows the tray or its own animation.
 */
using System;
using UnityEngine;

public class CassettePlayer : BaseMusicPlayerObject
{
    [SerializeField] private Animator Animator;
    [SerializeField] private Transform CassettePlaceholder;
    [SerializeField] private CassetteTape Cassette;

    private static int IsPlayingHash = Animator.StringToHash("IsPlaying");
    private static int PlayImmediateHash = Animator.StringToHash("PlayImmediate");
    private static int OpenTrayHash = Animator.StringToHash("OpenTray");
    private static int CloseTrayHash = Animator.StringToHash("CloseTray");

    private Action trayOpenCallback;
    private Action trayCloseCallback;

    private bool playing = false;

    private Transform defaultCassetteParent;

    public override void PutOn(Vinyl vinyl, Action flyInCallback, Action playCallback)
    {
        if(playing)
        {
            TakeOutTape(() =>
            {
                // flyInCallback runs once the tray is ready and the new tape is about to move in,
                // ahead of playCallback.
                flyInCallback();
                PutTapeIn(vinyl, playCallback);
            });
        }
        else
        {
            OpenTray(() =>
            {
                flyInCallback();
                PutTapeIn(vinyl, playCallback);
            });
        }
    }

    public void OnTrayOpenAnimationCompleted()
    {
        if(trayOpenCallback != null)
        {
            trayOpenCallback();
        }
        trayOpenCallback = null;
    }

    public void OnTrayCloseAnimationCompleted()
    {
        if(trayCloseCallback != null)
        {
            trayCloseCallback();
        }
        trayCloseCallback = null;
    }

    private void OnEnable()
    {
        if(MusicManager.Instance.IsPlaying)
        {
            // If music is already playing when shown, the player jumps straight to its playing
            // pose with no tape visible.
            Cassette.gameObject.SetActive(false);
            Animator.SetBool(IsPlayingHash, true);
            Animator.SetTrigger(PlayImmediateHash);
            playing  = true;
        }
    }

    private void Awake()
    {
        // The tape's original parent is remembered so it can be restored after riding inside the
        // tray.
        defaultCassetteParent = Cassette.transform.parent;
        Cassette.gameObject.SetActive(false);
    }

    private void OpenTray(Action callback)
    {
        trayOpenCallback = callback;
        Animator.SetTrigger(OpenTrayHash);
    }

    private void TakeOutTape(Action callback)
    {
        Cassette.gameObject.SetActive(true);
        Cassette.Initialize(MusicManager.Instance.CurrentMusic);
        // The outgoing tape is parented to the tray's placeholder and frozen there, so it moves
        // with the tray as it opens.
        Cassette.transform.SetParent(CassettePlaceholder);
        Cassette.IsFrozen = true;

        OpenTray(
        () =>
        {
            // Once the tray is open, the tape goes back to its own parent and unfreezes, so its
            // get-out animation can move it.
            Cassette.IsFrozen = false;
            Cassette.transform.SetParent(defaultCassetteParent);
            Cassette.GetOutOfPlayer(
            () =>
            {
                Cassette.gameObject.SetActive(false);
                callback();
            });
        });
    }

    private void CloseTray(Action callback)
    {
        trayCloseCallback = callback;
        Animator.SetTrigger(CloseTrayHash);
    }

    private void PutTapeIn(Vinyl vinyl, Action callback)
    {
        Cassette.transform.SetParent(defaultCassetteParent);
        Cassette.gameObject.SetActive(true);
        Cassette.IsFrozen = false;
        Cassette.Initialize(vinyl);
        Cassette.GetInThePlayer(
        () =>
        {
            // Once inside, the tape is pinned to the placeholder so it follows the tray as it
            // closes.
            Cassette.transform.SetParent(CassettePlaceholder);
            Cassette.IsFrozen = true;
            CloseTray(
            () =>
            {
                Animator.SetBool(IsPlayingHash, true);
                playing = true;
                callback();
            });
        });
    }
    
}
