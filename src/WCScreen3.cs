/// <summary>
/// Runs the third screen. Input is locked while the two characters are shown and walked to their
/// destination points. Two seconds later a prefab is spawned at the doorway, and aiming unlocks
/// four seconds after that. Each callback flashes white and updates a local that the coroutine
/// polls; once both characters have reported and the spawn callback has fired twice, aiming locks,
/// the screen flashes green and the game ends as a win.
/// </summary>
public class WCScreen3 : WCScreen {
    [UnityEngine.SerializeField]
    WCBuildingDoorway Door;
    [UnityEngine.SerializeField]
    WCCharacter CouplePrefab;
    [UnityEngine.SerializeField]
    WCCharacter Woman;
    [UnityEngine.SerializeField]
    UnityEngine.Transform WomanDestination;
    [UnityEngine.SerializeField]
    WCCharacter Gentleman;
    [UnityEngine.SerializeField]
    UnityEngine.Transform GentlemanDestination;

    void Awake() {
        // Kept inactive until the coroutine enables them one second into the screen.
        this.Woman.gameObject.SetActive(false);
        this.Gentleman.gameObject.SetActive(false);
    }

    protected override System.Collections.IEnumerator DoScreenCoroutine() {
        this.WildCorruptionist.CrossHair.DisableControl();
        yield return new UnityEngine.WaitForSeconds(1f);
        var womanIsDead = false;
        this.Woman.gameObject.SetActive(true);
        this.Woman.WalkInto(this.Woman.transform.position, this.WomanDestination.position, 4f, 2f, 1f, () => {
        }, () => {
            womanIsDead = true;
            this.WildCorruptionist.ScreenFlash.FlashWhite();
        }, null);
        var gentlemanIsDead = false;
        this.Gentleman.gameObject.SetActive(true);
        this.Gentleman.WalkInto(this.Gentleman.transform.position, this.GentlemanDestination.position, 4f, 2f, 1f, () => {
        }, () => {
            gentlemanIsDead = true;
            this.WildCorruptionist.ScreenFlash.FlashWhite();
        }, null);
        yield return new UnityEngine.WaitForSeconds(2f);
        var coupleAreDead = 0;
        this.Door.SpawnCharacter(this.CouplePrefab, 3f, 1f, () => {
            coupleAreDead++;
            this.WildCorruptionist.ScreenFlash.FlashWhite();
        }, null);
        yield return new UnityEngine.WaitForSeconds(4f);
        this.WildCorruptionist.CrossHair.EnableControl();
        // Checked once per frame; the spawn callback must fire at least twice, so a single report
        // keeps the screen waiting here.
        while (!womanIsDead || !gentlemanIsDead || coupleAreDead < 2) {
            yield return 0;
        }
        yield return new UnityEngine.WaitForSeconds(1f);
        this.WildCorruptionist.CrossHair.DisableControl();
        this.WildCorruptionist.ScreenFlash.FlashGreen();
        this.WildCorruptionist.GamOver(true);
        UnityEngine.Debug.Log("Won!");
    }
}
