/*
 * Lists candidates for hire as CandidateCards and keeps their hire buttons and the slot counters
 * in step with the game state. Cards are made once, on the first enable, by walking the candidate
 * list from its end. Each card gets a callback that reruns UpdateSlots and raises OnHired.
 * UpdateSlots shows hired and available counts for cops and detectives. It enables a card's button
 * only while that type has a free slot and the employee is not already hired.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LabourMarketTab : MonoBehaviour
{
	public event HireDelegate OnHired;

	[SerializeField]
	private CandidateCard CandidateCardTemplate;

	[SerializeField]
	private RectTransform Grid;

	[SerializeField]
	private TextMeshProUGUI CopSlots;

	[SerializeField]
	private TextMeshProUGUI DetectiveSlots;

	private List<CandidateCard> cards = new List<CandidateCard>();

	private void OnEnable()
	{
		FillList();
		UpdateSlots();
	}

	private void FillList()
	{
		if (cards.Count > 0)
		{
			// already filled
			return;
		}

		List<Employee> candidates = GameManager.State.Employees.Candidates.Candidates;
		for (int i = candidates.Count - 1; i >= 0; i--)
		{
			CandidateCard card = Instantiate(CandidateCardTemplate.gameObject).GetComponent<CandidateCard>();
			card.Initialize(candidates[i], () => {
				UpdateSlots();
				OnHired?.Invoke();
			});
			card.transform.SetParent(Grid);
			// Buttons start disabled, and the UpdateSlots call that follows FillList in OnEnable
			// decides which ones to enable.
			card.GetComponent<Button>().interactable = false;
			cards.Add(card);
		}
	}

	private void UpdateSlots()
	{
		int numCops = GameManager.State.Employees.NumCops;
		int numDetectives = GameManager.State.Employees.NumDetectives;
		CopSlots.text = $"{GameManager.State.Employees.NumCops}/{GameManager.State.Employees.CopSlots}";
		DetectiveSlots.text = $"{numDetectives}/{GameManager.State.Employees.DetectivesSlots}";

		bool canHireCops = numCops < GameManager.State.Employees.CopSlots;
		bool canHireDetectives = numDetectives < GameManager.State.Employees.DetectivesSlots;

		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].UpdatePoliticalView();
			Employee employee = cards[i].Employee;
			bool isHired = GameManager.State.Employees.IsHired(employee);

			// For types other than Officer and Detective, the button is left as it is.
			if (employee.Type == ResourceTypes.Officer)
			{
				cards[i].GetComponent<Button>().interactable = canHireCops && !isHired;
			}
			else if (employee.Type == ResourceTypes.Detective)
			{
				cards[i].GetComponent<Button>().interactable = canHireDetectives && !isHired;
			}
		}

		Grid.GetComponent<UIGroupNavigation>().ForceFixNavigation();
	}
}
