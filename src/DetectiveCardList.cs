using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card list of the shift's detectives, shown beside the windows that take detectives; the one
/// shown last is Current.
/// </summary>
public class DetectiveCardList : CardList
{
	[SerializeField]
	private ResourceCard EmployeeCardTemplate;

	public static DetectiveCardList Current { get; private set; }

	/// <summary>
	/// Lists the living detectives of the shift, except those already on the given investigation
	/// and, without showBusy, those working on a case.
	/// </summary>
	public void Show(Investigation investigation = null, Action callback = null, bool showBusy = true)
	{
		Current = this;
		gameObject.SetActive(true);
		Clear();

		List<Employee> detectives = new List<Employee>(GameManager.State.Employees.CurrentShiftDetectives);
		detectives.Sort((a, b) => b.CompareTo(a));
		foreach (Employee detective in detectives)
		{
			if (detective.IsDead || (!showBusy && detective.IsWorkingOnACase)
				|| (investigation != null && investigation.Detectives.Contains(detective)))
			{
				continue;
			}
			ResourceCard card = Instantiate(EmployeeCardTemplate.gameObject).GetComponent<ResourceCard>();
			card.GetComponent<EmployeeCard>().Initialize(detective);
			card.transform.SetParent(List);
			card.transform.localScale = Vector3.one;
			card.Enter();
		}
		UpdateCardSizes();
		NavigationGroup.ForceActivate();

		if (callback != null)
		{
			callback();
		}
	}

	public void Hide(Action callback = null)
	{
		NavigationGroup.Deactivate();
		Clear();
		gameObject.SetActive(false);
		if (Current == this)
		{
			Current = null;
		}

		if (callback != null)
		{
			callback();
		}
	}

	public override void PutBack(ResourceCard card, bool withAnimation)
	{
		card.OnAddedToList();
		if (withAnimation)
		{
			card.gameObject.SetActive(false);
		}
		card.transform.SetParent(List);
		card.transform.localScale = Vector3.one;
		SortCards();
	}

	/// <summary>
	/// Cards are deactivated first because Destroy waits until the end of the frame.
	/// </summary>
	private void Clear()
	{
		for (int i = List.childCount - 1; i >= 0; i--)
		{
			GameObject card = List.GetChild(i).gameObject;
			card.SetActive(false);
			Destroy(card);
		}
	}
}
