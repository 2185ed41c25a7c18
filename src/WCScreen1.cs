/*
 * Runs the first stage: two bandits walk in one after another, each must be shot, and a bandit
 * that shoots first ends the game. The coroutine waits for the first bandit's death before it
 * sends the second.
 */
using UnityEngine;
using System.Collections;

public class WCScreen1 : WCScreen
{
    [SerializeField]
    WCCharacter Bandit1;
    [SerializeField]
    WCCharacter Bandit2;
    [SerializeField]
    GameObject Bandit1Destination;
    [SerializeField]
    GameObject Bandit2Destination;

    void Awake()
    {
        Bandit1.gameObject.SetActive(false);
        Bandit2.gameObject.SetActive(false);
    }

    protected override IEnumerator DoScreenCoroutine()
    {
        WildCorruptionist.CrossHair.DisableControl();

        yield return new WaitForSeconds(1);

        // Gamepad players get half a second more before a bandit shoots, because aiming with a
        // stick is slower.
        float timeBeforeShoot = InputManager.UsingGamepad ? 1.5f : 1;

        Bandit1.gameObject.SetActive(true);
        bool bandit1Dead = false;
        Bandit1.WalkInto(Bandit1.transform.position, Bandit1Destination.transform.position, 3, 1, timeBeforeShoot,
        () =>
        {
            WildCorruptionist.CrossHair.EnableControl();
        },
        () =>
        {
            WildCorruptionist.AddScore(100, Bandit1.transform.position);
            WildCorruptionist.CrossHair.DisableControl();
            WildCorruptionist.ScreenFlash.FlashWhite();
            bandit1Dead = true;
        },
        () =>
        {
            WildCorruptionist.CrossHair.DisableControl();
            WildCorruptionist.ScreenFlash.FlashRed();
            WildCorruptionist.GamOver(false);
        });

        // Polls once per frame until the death callback sets the flag. If the player is shot
        // instead, the flag never changes and the loop keeps waiting.
        while (!bandit1Dead)
        {
            yield return 0;
        }

        yield return new WaitForSeconds(1);

        Bandit2.gameObject.SetActive(true);
        // Set before WalkInto so that the second bandit's behaviour already includes surrendering.
        Bandit2.ShouldSurrender = true;
        bool bandit2Dead = false;
        Bandit2.WalkInto(Bandit2.transform.position, Bandit2Destination.transform.position, 3, 1, timeBeforeShoot,
            () =>
            {
                WildCorruptionist.CrossHair.EnableControl();
            },
            () =>
            {
                WildCorruptionist.AddScore(100, Bandit2.transform.position);
                WildCorruptionist.CrossHair.DisableControl();
                WildCorruptionist.ScreenFlash.FlashWhite();
                bandit2Dead = true;
            },
            () =>
            {
                WildCorruptionist.CrossHair.DisableControl();
                WildCorruptionist.ScreenFlash.FlashRed();
                WildCorruptionist.GamOver(false);
            });

        while (!bandit2Dead)
        {
            yield return 0;
        }

        yield return new WaitForSeconds(2);
        WildCorruptionist.GoToNextScreen(2);
    }
}
