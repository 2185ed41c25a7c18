using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Investigations list window: a card for each case still being worked on, and the gangs tab,
/// which it refreshes on request.
/// </summary>
public class InvestigationsWindow : BaseWindowSingleton<InvestigationsWindow>
{
	[SerializeField]
	private GangsTab GangsTab;

	[SerializeField]
	private InvestigationCard CardTemplate;

	[SerializeField]
	private Transform InvestigationsList;

	private List<InvestigationCard> cards = new List<InvestigationCard>();

	public override void Open()
	{
		UpdateInvestigations();
		base.Open();
	}

	public void UpdateGangs()
	{
		GangsTab.UpdateGangs();
	}

	/// <summary>
	/// Closed, failed and archived cases get no card; a solved case stays listed until its
	/// suspects are caught or escape.
	/// </summary>
	private void UpdateInvestigations()
	{
		foreach (InvestigationCard card in cards)
		{
			Destroy(card.gameObject);
		}
		cards.Clear();

		foreach (Investigation investigation in GameManager.State.Investigations.Investigations)
		{
			if (investigation.CaseIsClosed || investigation.AllDetectivesDiedOrFired || investigation.IsArchived)
			{
				continue;
			}

			InvestigationCard card = Instantiate(CardTemplate.gameObject).GetComponent<InvestigationCard>();
			card.transform.SetParent(InvestigationsList);
			// Reparenting can change the scale of the copy, so it is reset to 1.
			card.transform.localScale = new Vector3(1, 1, 1);
			card.gameObject.SetActive(true);
			card.Initialize(investigation);
			cards.Add(card);
		}
	}
}
