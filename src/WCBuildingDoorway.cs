/*
 * Controls one doorway that spawns a single character at a time, opens and closes its door through
 * the animator, and reports when the character dies or shoots the player. SpawnCharacter marks the
 * doorway busy and starts one of two coroutines. After a non-civilian dies, the cleanup coroutine
 * removes it and frees the doorway.
 */
using UnityEngine;
using System.Collections;

public class WCBuildingDoorway : MonoBehaviour
{
    [SerializeField]
    Transform CharacterRoot;

    bool isOpened;
    Animator animator;

    /// <summary>
    /// The hash is computed once and shared by every doorway, so the animator parameter is not
    /// looked up by name each time.
    /// </summary>
    static int IsOpenHash = Animator.StringToHash("IsOpen");

    public Vector2 CharacterPosition { get { return (Vector2)CharacterRoot.position; } }

    /// <summary>
    /// Setting this needs the animator, which Awake fetches.
    /// </summary>
    public bool IsOpen
    {
        get { return isOpened; }
        set
        {
            isOpened = value;
            animator.SetBool(IsOpenHash, value);
        }
    }

    public bool IsBeingUsed { get; private set; }

    public void SpawnCharacter(WCCharacter prefab, float delayBeforeAim, float delayBeforeShoot, System.Action deathCallback, System.Action killPlayerCallback)
    {
        IsBeingUsed = true;
        if (prefab.IsCivilian)
        {
            StartCoroutine(SpawnCivilianCoroutine(prefab, delayBeforeAim, deathCallback, killPlayerCallback));
        }
        else
        {
            StartCoroutine(SpawnBanditCoroutine(prefab, delayBeforeAim, delayBeforeShoot, deathCallback, killPlayerCallback));
        }
    }

    /// <summary>
    /// The bandit is created behind the closed door, and the door opens only after delayBeforeAim,
    /// just before it starts aiming.
    /// </summary>
    IEnumerator SpawnBanditCoroutine(WCCharacter prefab, float delayBeforeAim, float delayBeforeShoot, System.Action deathCallback, System.Action killPlayerCallback)
    {
        IsOpen = false;

        var character = Instantiate(prefab.gameObject).GetComponent<WCCharacter>();
        character.transform.SetParent(CharacterRoot);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = new Vector3(1, 1, 1);


        yield return new WaitForSeconds(delayBeforeAim);

        IsOpen = true;

        character.Aim(delayBeforeShoot, () =>
        {
            if (!character.IsCivilian)
            {
                StartCoroutine(CleanUpCoroutine(character));
            }
            deathCallback();
        }, killPlayerCallback);
    }

    /// <summary>
    /// For a civilian the door opens after a fixed one second, before the character is created. Aim
    /// then gets 0 in place of a shoot delay.
    /// </summary>
    IEnumerator SpawnCivilianCoroutine(WCCharacter prefab, float delayBeforeAim, System.Action deathCallback, System.Action killPlayerCallback)
    {
        IsOpen = false;

        yield return new WaitForSeconds(1);

        IsOpen = true;

        var character = Instantiate(prefab.gameObject).GetComponent<WCCharacter>();
        character.transform.SetParent(CharacterRoot);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(delayBeforeAim);

        character.Aim(0, () =>
        {
            // Only non-civilians are cleaned up here, and only cleanup sets IsBeingUsed back to
            // false.
            if (!character.IsCivilian)
            {
                StartCoroutine(CleanUpCoroutine(character));
            }
            deathCallback();
        }, killPlayerCallback);
    }

    /// <summary>
    /// The two-second wait keeps the body on screen before it is destroyed and the door shuts.
    /// </summary>
    IEnumerator CleanUpCoroutine(WCCharacter character)
    {
        yield return new WaitForSeconds(2);
        Destroy(character.gameObject);

        IsOpen = false;
        IsBeingUsed = false;
    }


    void Awake()
    {
        animator = GetComponent<Animator>();
        IsOpen = false;
    }
}
