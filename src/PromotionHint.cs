/*
 * Plays an animated promotion hint while the player has badges and the current-shift grid is
 * active. It fires animator triggers only when that state changes.
 */
using UnityEngine;

public class PromotionHint : MonoBehaviour
{
    [SerializeField]
    private GameObject CurrentShiftGrid;

    private Animator anim;

    /// <summary>
    /// Starts false, so the first Update with badges fires "Normal".
    /// </summary>
    private bool isEnabled;

    private void OnEnable()
    {
        // On day 2 or earlier, or with no badges, the object deactivates itself on enable, so
        // Update never runs.
        if (GameManager.State.Day <= 2 || GameManager.State.Badges == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        // A missing grid counts as active, so only the badge count matters then.
        if (GameManager.State.Badges == 0 || (CurrentShiftGrid != null && !CurrentShiftGrid.activeSelf))
        {
            Disable();
        }
        else
        {
            Enable();
        }
    }

    private void Disable()
    {
        if (!isEnabled)
        {
            return;
        }
        isEnabled = false;
        anim.SetTrigger("Disabled");
    }

    private void Enable()
    {
        if (isEnabled)
        {
            return;
        }
        isEnabled = true;
        anim.SetTrigger("Normal");
    }
}
