/*
 * PutOn lifts the needle, runs the vinyl's put-on animation, lowers the needle, and only then
 * calls playCallback. Each step waits for the previous step's completion callback.
 */
using UnityEngine;

public class Gramophone : BaseMusicPlayerObject
{
    [SerializeField]
    private VinylOnPlayer Vinyl;

    [SerializeField]
    private GramophoneNeedle Needle;

    public override void PutOn(Vinyl vinyl, System.Action flyInCallback, System.Action playCallback)
    {
        Needle.TurnOff(() =>
        {
            Vinyl.PutOnPlayer(vinyl, flyInCallback, () =>
            {
                Needle.TurnOn(() =>
                {
                    playCallback();
                });
            });
        });
    }

    private void OnEnable()
    {
        // If music is already playing when the player is shown, the needle and the current record
        // are restored without animation.
        if (MusicManager.Instance.IsPlaying)
        {
            Needle.TurnOnInstantly();
            Vinyl.PutOnPlayerInstantly(MusicManager.Instance.CurrentMusic);
        }
    }

    private void Update()
    {
        // Speed changes by one unit per second: up while disk and needle are both on, down
        // otherwise.
        if (Vinyl.DiskIsOn && Needle.IsOn)
        {
            Vinyl.Speed += Time.deltaTime;
        }
        else
        {
            Vinyl.Speed -= Time.deltaTime;
        }
    }
}
