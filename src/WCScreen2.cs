/*
 * Runs the doorway stage: 15 characters appear at random free doorways at fixed intervals, and the
 * first one is fixed. Each kill adds score, and the first shot that hits the player ends the stage
 * once.
 */
using UnityEngine;
using System.Collections;

public class WCScreen2 : WCScreen
{
    [SerializeField]
    WCBuildingDoorway[] Doorways;
    [SerializeField]
    WCCharacter[] BanditPrefabs;

    bool playerIsDead;

    protected override IEnumerator DoScreenCoroutine()
    {
        yield return new WaitForSeconds(1);
        float timeBetweenBandits = InputManager.UsingGamepad ? 2.5f : 2;
        float timeBeforeShoot = InputManager.UsingGamepad ? 1.5f : 1;
        WildCorruptionist.CrossHair.EnableControl();

        for (int i = 0; i < 15; i++)
        {
            var prefab = BanditPrefabs[Random.Range(0, BanditPrefabs.Length)];

            var doorway = GetUnusedDoorway();

            // The first spawn always uses the last prefab at the first doorway, replacing the
            // random choices above.
            if (i == 0)
            {
                prefab = BanditPrefabs[BanditPrefabs.Length - 1];
                doorway = Doorways[0];
            }

            // doorway is declared inside the loop body, so each callback keeps its own doorway and
            // scores at that character's position.
            doorway.SpawnCharacter(prefab, 1, timeBeforeShoot, () =>
                    {
                        WildCorruptionist.ScreenFlash.FlashWhite();
                        WildCorruptionist.AddScore(100, doorway.CharacterPosition);
                    },
                    () =>
                    {
                        // Several characters can shoot the player; the flag makes game over run
                        // only once.
                        if (!playerIsDead)
                        {
                            playerIsDead = true;
                            WildCorruptionist.CrossHair.DisableControl();
                            WildCorruptionist.ScreenFlash.FlashRed();
                            WildCorruptionist.GamOver(false);
                        }
                    });

            yield return new WaitForSeconds(timeBetweenBandits);

            // Death is checked only after each wait, so it can take up to one interval to stop
            // spawning.
            if (playerIsDead)
                yield break;
        }

        WildCorruptionist.CrossHair.DisableControl();
        yield return new WaitForSeconds(2);
        WildCorruptionist.GoToNextScreen(2);
    }

    /// <summary>
    /// Keeps picking a random doorway until one is not in use, so it returns only when at least one
    /// doorway is free.
    /// </summary>
    WCBuildingDoorway GetUnusedDoorway()
    {
        WCBuildingDoorway doorway = null;
        while (doorway == null || doorway.IsBeingUsed)
        {
            doorway = Doorways[Random.Range(0, Doorways.Length)];
        }
        return doorway;
    }
}
