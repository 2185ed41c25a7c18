/*
 * Displays the player's badge count and animates it in shortly after Show is called. Awake stores
 * the component as the static instance that Show uses. Update polls the state every frame, but
 * only redraws once canBeUpdated is set, either by the coroutine or later through
 * OnUpdateBadgeCount.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class BadgesWindow : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI NumBadges;
    [SerializeField]
    TextMeshProUGUI AdditionalBadges;
    [SerializeField]
    Animator Animator;
    [SerializeField]
    bool IsShiftStart;

    static BadgesWindow instance;

    int previousNumBadges;
    bool canBeUpdated;

    public static void Show()
    {
        instance.StartCoroutine(instance.ShowWithAnimation());
    }

    private void UpdateInfo()
    {
        // Redraws only when the count differs from the last drawn value. Reaching zero hides both
        // the number and the badge.
        if (!GameManager.GameInitialized || !canBeUpdated || previousNumBadges == GameManager.State.Badges) return;

        NumBadges.text = GameManager.State.Badges.ToString();
        if (GameManager.State.Badges == 0)
        {
            NumBadges.gameObject.SetActive(false);
            Animator.SetBool("IsVisible", false);
        }
        previousNumBadges = GameManager.State.Badges;

    }

    public void OnUpdateBadgeCount()
    {
        NumBadges.text = GameManager.State.Badges.ToString();
        canBeUpdated = true;
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        UpdateInfo();
    }

    IEnumerator ShowWithAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        if (GameManager.State.Badges > 0)
        {
            Animator.SetBool("IsVisible", true);
            // At a week start after day 1, shows the old count plus "+1". With 5 badges, the
            // number reads 4 until OnUpdateBadgeCount writes 5.
            if (IsShiftStart && GameManager.State.IsStartOfTheWeek && GameManager.State.Day != 1)
            {
                int newBadges = 1;
                NumBadges.text = (GameManager.State.Badges - newBadges).ToString();
                AdditionalBadges.text = "+" + newBadges;
                yield return new WaitForSeconds(0.5f);
                Animator.SetTrigger("NewBadge");
            }
            else
            {
                canBeUpdated = true;
            }
        }
    }
}
