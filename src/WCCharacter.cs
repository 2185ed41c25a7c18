/*
 * Drives one enemy or civilian figure in a shooting sequence. WalkInto moves the figure to a spot
 * and then aims, while Aim starts the aiming phase directly. After a delay, a non-civilian that is
 * still alive shoots and reports a player kill. Kill and KillCouple end the figure early, but only
 * once it is aiming. Callbacks passed in are stored in fields and called when aiming begins, when
 * a hit lands and when the player is shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WCCharacter : MonoBehaviour
{
    private static int IsWalkingHash = Animator.StringToHash("IsWalking");
    private static int IsAimingHash = Animator.StringToHash("IsAiming");
    private static int ShootHash = Animator.StringToHash("Shoot");
    private static int SurrenderHash = Animator.StringToHash("Surrender");
    private static int DieHash = Animator.StringToHash("Die");
    private static int Die1Hash = Animator.StringToHash("Die1");
    private static int Die2Hash = Animator.StringToHash("Die2");

    [SerializeField] private AudioSource AudioSource = null;
    [SerializeField] private AudioClip AimSound = null;
    [SerializeField] private AudioClip ShootSound = null;
    [SerializeField] private AudioClip DeathSound = null;
    [SerializeField] private WCCharacterCollider Collider = null;
    [SerializeField] private bool isCivilian = false;

    /// <summary>
    /// Track the two halves of a two-figure character separately, so KillCouple can drop each one
    /// in turn.
    /// </summary>
    private bool oneDead = false;
    private bool twoDead = false;
    private System.Action aimCallback = null;
    private System.Action deathCallback = null;
    private System.Action killPlayerCallback = null;

    private Animator animator = null;
    private bool isKilled = false;
    private bool shot = false;
    private bool isAiming = false;

    public bool IsCivilian { get { return isCivilian; } }

    public bool ShouldSurrender { get; set; }

    public void Kill()
    {
        // A hit counts only during the aiming window, and only once, and not after this figure has
        // already fired.
        if (!isAiming || isKilled || shot) return;

        if (ShouldSurrender)
            animator.SetTrigger(SurrenderHash);
        else
            animator.SetTrigger(DieHash);
        isKilled = true;

        if (deathCallback != null) deathCallback();
        Collider.gameObject.SetActive(false);

        if (DeathSound != null) AudioSource.PlayOneShot(DeathSound);
    }

    /// <summary>
    /// Any index other than 1 is handled as the second figure. Each hit calls deathCallback, so a
    /// couple reports two deaths.
    /// </summary>
    public void KillCouple(int index)
    {
        if (!isAiming || isKilled) return;
        if ((index == 1 && oneDead) || (index == 2 && twoDead)) return;

        if (index == 1)
        {
            oneDead = true;
            // The single-figure death animation plays only while the partner is alive. When the
            // second one falls, the shared Die trigger below plays instead.
            if (!twoDead) animator.SetTrigger(Die1Hash);
            if (deathCallback != null) deathCallback();
        }
        else
        {
            twoDead = true;
            if (!oneDead) animator.SetTrigger(Die2Hash);
            if (deathCallback != null) deathCallback();
        }

        if (oneDead && twoDead)
        {
            animator.SetTrigger(DieHash);
            isKilled = true;
        }

        if (DeathSound != null) AudioSource.PlayOneShot(DeathSound);
    }

    public void WalkInto(Vector2 origin, Vector2 dest, float duration, float delayBeforeAim, float delayBeforeShoot,
                         System.Action aimCallback, System.Action deathCallback, System.Action killPlayerCallback)
    {
        this.aimCallback = aimCallback;
        this.deathCallback = deathCallback;
        this.killPlayerCallback = killPlayerCallback;

        StartCoroutine(WalkCoroutine(origin, dest, duration, delayBeforeAim, delayBeforeShoot));
    }

    /// <summary>
    /// Does not set aimCallback, so any value stored by an earlier WalkInto is still used.
    /// </summary>
    public void Aim(float delayBeforeShoot, System.Action deathCallback, System.Action killPlayerCallback)
    {
        this.deathCallback = deathCallback;
        this.killPlayerCallback = killPlayerCallback;

        StartCoroutine(AimCoroutine(delayBeforeShoot));
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private IEnumerator WalkCoroutine(Vector2 origin, Vector2 dest, float duration, float delayBeforeAim, float delayBeforeShoot)
    {
        transform.position = origin;
        animator.SetBool(IsWalkingHash, true);
        float time = 0;
        // Lerp clamps its factor, and the final assignment below lands the figure exactly on dest.
        // With a duration of zero or less the loop is skipped and the figure jumps straight there.
        while (time < duration)
        {
            yield return 0;
            time += Time.deltaTime;
            transform.position = Vector2.Lerp(origin, dest, time / duration);
        }
        transform.position = dest;
        animator.SetBool(IsWalkingHash, false);

        yield return new WaitForSeconds(delayBeforeAim);

        yield return StartCoroutine(AimCoroutine(delayBeforeShoot));
    }

    private IEnumerator AimCoroutine(float delayBeforeShoot)
    {
        animator.SetBool(IsWalkingHash, false);
        // Civilians raise their hands instead of aiming and make no aim sound, but they still
        // become hittable.
        if (IsCivilian)
        {
            animator.SetBool(SurrenderHash, true);
        }
        else
        {
            animator.SetBool(IsAimingHash, true);
            if (AimSound != null) AudioSource.PlayOneShot(AimSound);
        }
        isAiming = true;

        if (aimCallback != null) aimCallback();

        yield return new WaitForSeconds(delayBeforeShoot);

        // Only a figure that is still alive and is not a civilian fires. Civilians never call
        // killPlayerCallback.
        if (!isKilled && !IsCivilian)
        {
            shot = true;
            if (ShootSound != null) AudioSource.PlayOneShot(ShootSound);
            animator.SetTrigger(ShootHash);
            if (killPlayerCallback != null) killPlayerCallback();
        }
    }
}
