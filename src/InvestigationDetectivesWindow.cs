using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Assigns the shift's free detectives to a running investigation as assistants of its lead, or
/// takes them off it. Cards move between the detective card list and this window's list.
/// </summary>
public class InvestigationDetectivesWindow : BaseWindowSingleton<InvestigationDetectivesWindow>
{
	[SerializeField]
	private DetectiveCardList CardList;
	[SerializeField]
	private Transform DetectivesList;
	[SerializeField]
	private ResourceCard EmployeeCardTemplate;

	[NonSerialized]
	private Investigation investigation;
	private Action callback;

	public void Show(Investigation investigation, Action callback)
	{
		this.investigation = investigation;
		this.callback = callback;
		Open();

		for (int i = DetectivesList.childCount - 1; i >= 0; i--)
		{
			GameObject old = DetectivesList.GetChild(i).gameObject;
			old.SetActive(false);
			Destroy(old);
		}
		foreach (Employee detective in investigation.Detectives)
		{
			ResourceCard card = Instantiate(EmployeeCardTemplate.gameObject).GetComponent<ResourceCard>();
			card.GetComponent<EmployeeCard>().Initialize(detective);
			card.transform.SetParent(DetectivesList);
			card.transform.localScale = Vector3.one;
		}
		CardList.Show(investigation, null, false);
	}

	/// <summary>
	/// Only a living detective who is not on a case can join.
	/// </summary>
	public bool AddResource(ResourceCard card)
	{
		Employee detective = card.Resource as Employee;
		if (detective == null || detective.Type != ResourceTypes.Detective || detective.IsDead || detective.IsWorkingOnACase)
		{
			return false;
		}
		investigation.AddDetective(detective);
		card.transform.SetParent(DetectivesList);
		card.transform.localScale = Vector3.one;
		card.Deselect();
		return true;
	}

	public bool RemoveResource(ResourceCard card)
	{
		Employee detective = card.Resource as Employee;
		if (detective == null || !investigation.Detectives.Contains(detective))
		{
			return false;
		}
		investigation.RemoveDetective(detective);
		CardList.PutBack(card, true);
		return true;
	}

	/// <summary>
	/// The base close runs after the card list is hidden; the callback runs once.
	/// </summary>
	public override void Close()
	{
		CardList.Hide(() => base.Close());
	}

	protected override void OnClose()
	{
		base.OnClose();
		investigation = null;
		if (callback != null)
		{
			callback();
		}
		callback = null;
	}
}
