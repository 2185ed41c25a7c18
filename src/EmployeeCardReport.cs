/*
 * Forwards report-screen animation requests for one employee card to its sub-animators: the badge,
 * professionalism and energy animators, plus icons for drunkenness, academy and a dead soul. Each
 * icon has an Initialize method that hides it and a Play method that shows it and turns on its
 * Animator, so Initialize is meant to run before Play. The employee is read through the
 * EmployeeCard that Awake finds on the same object. The drunk and dead-soul icons also play a
 * one-shot sound through the shared AudioSource.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeCardReport : MonoBehaviour
{
    [SerializeField]
    private ProfessionalismAnimation ProfessionalismAnimation;

    [SerializeField]
    private BadgeAnimation BadgeAnimation;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private Animator DrunkIconAnimator;

	[SerializeField]
	private AudioClip DrunkSound;

	[SerializeField]
	private Animator DeadSoulAnimator;

	[SerializeField]
	private AudioClip DeadSoulSound;

	[SerializeField]
    private Animator AcademyIconAnimator;

    [SerializeField]
    private EnergyAnimator EnergyAnimator;

    private EmployeeCard card;

    /// <summary>
    /// Returns null instead of throwing when no EmployeeCard was found on this object.
    /// </summary>
    public Employee Employee
    {
        get
        {
			if (card != null)
			{
				return card.Employee;
			}
			return null;
        }
    }

    public void PlayBadgeAnimation(Action callback)
    {
        BadgeAnimation.PlayAnimation(callback);
    }

    /// <summary>
    /// Only stores the values and shows the starting number; the change is revealed by
    /// PlayProfessionalismAnimation.
    /// </summary>
    public void InitializeProfessionalism(int originalProfessionalism, int professionalismChange)
    {
        ProfessionalismAnimation.InitializeAnimation(originalProfessionalism, professionalismChange);
    }

    public void PlayProfessionalismAnimation()
    {
        ProfessionalismAnimation.PlayAnimation();
    }

    public void InitializeDrunkAnimation()
    {
        // Both the Image and its GameObject are hidden, so PlayDrunkAnimation has to re-enable
        // both as well as the Animator.
        DrunkIconAnimator.GetComponent<Image>().enabled = false;
        DrunkIconAnimator.gameObject.SetActive(false);
    }

    public void PlayDrunkAnimation()
    {
		SoundUtility.PlayOneShot(DrunkSound, AudioSource);
		DrunkIconAnimator.GetComponent<Image>().enabled = true;
        DrunkIconAnimator.gameObject.SetActive(true);
        // The Animator is off until this point, so enabling it is what starts the icon animation.
        DrunkIconAnimator.enabled = true;
    }

    public void InitializeAcademyAnimation()
    {
        AcademyIconAnimator.GetComponent<Image>().enabled = false;
        AcademyIconAnimator.gameObject.SetActive(false);
    }

    public void PlayAcademyAnimation()
    {
        AcademyIconAnimator.GetComponent<Image>().enabled = true;
        AcademyIconAnimator.gameObject.SetActive(true);
        AcademyIconAnimator.enabled = true;
    }

    /// <summary>
    /// The card shows the original energy immediately; the move to the new value comes with
    /// PlayEnergyAnimation.
    /// </summary>
    public void InitializeEnergyAnimation(int originalEnergy, int newEnergy)
    {
        EnergyAnimator.InitializeAnimation(originalEnergy, newEnergy);
    }

    public void PlayEnergyAnimation()
    {
        EnergyAnimator.PlayAnimation();
    }

	public void InitializeDeadSoulAnimation()
	{
		DeadSoulAnimator.gameObject.SetActive(false);
	}

	public void PlayDeadSoulAnimation()
	{
		// Relies on the card cached in Awake, and asks it to show its dead-soul state before the
		// sound and icon play.
		card.ForceShowDeadSoul();
		SoundUtility.PlayOneShot(DeadSoulSound, AudioSource);
		DeadSoulAnimator.gameObject.SetActive(true);
		DeadSoulAnimator.enabled = true;
	}

    /// <summary>
    /// Cached once here; the Employee property and PlayDeadSoulAnimation both read this reference.
    /// </summary>
    private void Awake()
    {
        card = GetComponent<EmployeeCard>();
    }
}
