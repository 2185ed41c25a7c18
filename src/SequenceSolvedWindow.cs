/*
 * Shown when a crime sequence is solved. It lists the investigation's suspects, the lead detective
 * and the assisting detectives still available, each with their professionalism change, then after
 * one second plays the change animations and a sound. Show stores the investigation and callback,
 * opens the window and starts Initialize, which calls ClearAll first to reset the lists and flags.
 * AddCopCard collects the report cards that PlayProfessionalismAnimation later animates, and
 * OnClose hands control back through the callback once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SequenceSolvedWindow : BaseWindowSingleton<SequenceSolvedWindow>
{
	[SerializeField]
	private TextMeshProUGUI Message;

	[SerializeField]
	private GameObject SuspectItemTemplate;

	[SerializeField]
	private Transform SuspectList;

	[Space(20f)]
	[SerializeField]
	private EmployeeCard LeadDetectiveCard;

	[SerializeField]
	private Transform DetectivesListRoot;

	[SerializeField]
	private GameObject EmployeeCardTemplate;

	[SerializeField]
	private AudioSource ProfessionalityUpSound;

	[SerializeField]
	private AudioSource ProfessionalityDownSound;

	[NonSerialized]
	private Investigation investigation;

	private Action callback;

	private List<GameObject> cards = new List<GameObject>();

	private List<EmployeeCardReport> reportCards = new List<EmployeeCardReport>();

	/// <summary>
	/// Set when any shown detective gained or lost professionalism. If both happen, only the up
	/// sound plays.
	/// </summary>
	private bool changeUp;

	private bool changeDown;

	public void Show(Investigation investigation, Action callback)
	{
		this.callback = callback;
		this.investigation = investigation;
		Open();
		StartCoroutine(Initialize());
	}

	private IEnumerator Initialize()
	{
		ClearAll();
		// Exactly one suspect uses the singular message; zero or more than one use the plural.
		if (investigation.NumSuspects == 1)
		{
			Message.text = TextDatabase.GetLocalizedText("SuspectListMessageSigular");
		}
		else
		{
			Message.text = TextDatabase.GetLocalizedText("SuspectListMessagePlural");
		}
		// The first NumSuspects entries of SuspectNames and SuspectDescriptions are read, so both
		// need at least that many. Each line reads "- name, description".
		for (int i = 0; i < investigation.NumSuspects; i++)
		{
			TextMeshProUGUI component = UnityEngine.Object.Instantiate(SuspectItemTemplate).GetComponent<TextMeshProUGUI>();
			component.text = "- " + investigation.SuspectNames[i] + ", " + investigation.SuspectDescriptions[i];
			component.transform.SetParent(SuspectList);
			component.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		LeadDetectiveCard.Initialize(investigation.LeadDetective);
		ProfessionalismChange professionalismChange;
		if (investigation.SequenceFinishedProfessionalismChanges.TryGetValue(investigation.LeadDetective.Id, out professionalismChange))
		{
			LeadDetectiveCard.GetComponent<EmployeeCardReport>().InitializeProfessionalism(professionalismChange.Original, professionalismChange.Change);
		}
		if (professionalismChange.Change > 0)
		{
			changeUp = true;
		}
		if (professionalismChange.Change < 0)
		{
			changeDown = true;
		}
		foreach (DetectiveAssist detectiveAssist in investigation.DetectiveAssists)
		{
			Employee employee = GameManager.State.Employees[detectiveAssist.Id];
			// Assistants who are dead, fired or under investigation get no card, and neither does
			// the lead, who already has one.
			if (!employee.IsDead && !employee.IsFired && !employee.IsUnderInvestigation && employee != investigation.LeadDetective)
			{
				AddCopCard(employee);
			}
		}
		// The one-second wait lets the window show its starting values before the change
		// animations run.
		yield return new WaitForSeconds(1f);
		PlayProfessionalismAnimation();
	}

	private void ClearAll()
	{
		foreach (GameObject card in cards)
		{
			UnityEngine.Object.Destroy(card);
		}
		cards.Clear();
		reportCards.Clear();
		// Destroy only takes effect at the end of the frame, so deactivating first hides the old
		// suspect lines at once.
		foreach (Transform item in SuspectList)
		{
			item.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(item.gameObject);
		}
		changeUp = (changeDown = false);
	}

	private void AddCopCard(Employee cop)
	{
		EmployeeCard card = UnityEngine.Object.Instantiate(EmployeeCardTemplate).GetComponent<EmployeeCard>();
		card.transform.SetParent(DetectivesListRoot);
		card.transform.localScale = Vector3.one;
		card.Initialize(cop);
		cards.Add(card.gameObject);
		EmployeeCardReport reportCard = card.GetComponent<EmployeeCardReport>();
		ProfessionalismChange professionalismChange;
		if (investigation.SequenceFinishedProfessionalismChanges.TryGetValue(cop.Id, out professionalismChange))
		{
			reportCard.InitializeProfessionalism(professionalismChange.Original, professionalismChange.Change);
			// Only cops with a recorded change join reportCards and animate; the lead's card is
			// animated separately.
			reportCards.Add(reportCard);
			if (professionalismChange.Change > 0)
			{
				changeUp = true;
			}
			if (professionalismChange.Change < 0)
			{
				changeDown = true;
			}
		}
	}

	private bool PlayProfessionalismAnimation()
	{
		LeadDetectiveCard.GetComponent<EmployeeCardReport>().PlayProfessionalismAnimation();
		foreach (EmployeeCardReport reportCard in reportCards)
		{
			reportCard.PlayProfessionalismAnimation();
		}
		if (changeUp)
		{
			ProfessionalityUpSound.Play();
		}
		else if (changeDown)
		{
			ProfessionalityDownSound.Play();
		}
		// The result tells whether any change was shown; Initialize ignores it.
		return changeUp || changeDown;
	}

	protected override void OnClose()
	{
		base.OnClose();
		// The callback is cleared after the call, so it fires at most once per Show.
		if (callback != null)
		{
			callback();
		}
		callback = null;
	}
}
