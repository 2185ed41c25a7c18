/*
 * Show stores the investigation and callback, marks the result as shown, opens the window and
 * starts Initialize as a coroutine. Initialize destroys the cards of the previous showing, picks
 * the message by outcome, fills the reused lead card and adds one card per other living detective,
 * keeping the report of each card that has a professionalism entry. After its one-second wait it
 * plays the animation of every kept report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Shown when an investigation is closed, caught, escaped or cancelled. It lists the lead detective
/// and the assisting detectives with their professionalism changes, then animates those changes
/// after one second.
/// </summary>
public class CaseClosedWindow : BaseWindowSingleton<CaseClosedWindow>
{
	[SerializeField]
	private TextMeshProUGUI Title;

	[SerializeField]
	private TextMeshProUGUI Message;

	[Space(20f)]
	[SerializeField]
	private EmployeeCard LeadDetectiveCard;

	[SerializeField]
	private Transform DetectivesListRoot;

	[SerializeField]
	private GameObject EmployeeCardTemplate;

	[NonSerialized]
	private Investigation investigation;

	private Action callback;

	private List<GameObject> cards = new List<GameObject>();

	private List<EmployeeCardReport> reportCards = new List<EmployeeCardReport>();

	public void Show(Investigation investigation, Action callback)
	{
		this.callback = callback;
		this.investigation = investigation;
		investigation.ShownResult = true;
		Open();
		StartCoroutine(Initialize());
	}

	private IEnumerator Initialize()
	{
		// Only the instantiated cards are destroyed; the lead card stays in the layout and is
		// reinitialized.
		foreach (GameObject card in cards)
		{
			Destroy(card);
		}
		cards.Clear();
		reportCards.Clear();

		Title.text = investigation.Title;
		// Caught is checked before escaped, and any other state is reported as cancelled.
		if (investigation.AllSuspectsCaught)
		{
			Message.text = TextDatabase.GetLocalizedText("CaseClosedSuccessMessage");
		}
		else if (investigation.SuspectHasEscaped)
		{
			Message.text = TextDatabase.GetLocalizedText("CaseClosedEscapedMessage");
		}
		else
		{
			Message.text = TextDatabase.GetLocalizedText("CaseClosedCanceledMessage");
		}

		Dictionary<string, ProfessionalismChange> changes = investigation.CaseClosedProfessionalismChanges;
		LeadDetectiveCard.Initialize(investigation.LeadDetective);
		ProfessionalismChange value;
		// With no changes dictionary, or no entry for a detective, the card shows without a
		// professionalism change and is left out of the animation.
		if (changes != null && changes.TryGetValue(investigation.LeadDetective.Id, out value))
		{
			EmployeeCardReport report = LeadDetectiveCard.GetComponent<EmployeeCardReport>();
			report.InitializeProfessionalism(value.Original, value.Change);
			reportCards.Add(report);
		}
		foreach (Employee detective in investigation.Detectives)
		{
			// The lead detective already has its own card.
			if (detective.IsDead || detective == investigation.LeadDetective)
			{
				continue;
			}
			EmployeeCard card = Instantiate(EmployeeCardTemplate).GetComponent<EmployeeCard>();
			card.transform.SetParent(DetectivesListRoot);
			// SetParent keeps the world scale by default, so the local scale is reset to one.
			card.transform.localScale = Vector3.one;
			card.Initialize(detective);
			cards.Add(card.gameObject);
			if (changes != null && changes.TryGetValue(detective.Id, out value))
			{
				EmployeeCardReport report = card.GetComponent<EmployeeCardReport>();
				report.InitializeProfessionalism(value.Original, value.Change);
				reportCards.Add(report);
			}
		}
		yield return new WaitForSeconds(1f);
		foreach (EmployeeCardReport report in reportCards)
		{
			report.PlayProfessionalismAnimation();
		}
	}

	/// <summary>
	/// The callback runs once and is then cleared.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();
		if (callback != null)
		{
			callback();
		}
		callback = null;
	}
}
