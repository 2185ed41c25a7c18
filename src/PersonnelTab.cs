/*
 * Shows the employees of shift A and shift B as EmployeeCards in two grids, checked on each
 * enable. A grid is rebuilt only when its card count differs from the shift's employee count. In
 * that case its old cards are destroyed and new ones are made from the template in reverse list
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersonnelTab : MonoBehaviour
{
	[SerializeField]
	private RectTransform ShiftAGrid;

	[SerializeField]
	private RectTransform ShiftBGrid;

	[SerializeField]
	private EmployeeCard CardTemplate;

	private List<EmployeeCard> shiftA = new List<EmployeeCard>();
	private List<EmployeeCard> shiftB = new List<EmployeeCard>();

	private void OnEnable()
	{
		FillTheLists();
	}

	private void FillTheLists()
	{
		// A change is detected by count alone: with 3 cards and 3 employees in shift A, nothing is
		// rebuilt, whichever employees those are.
		if (shiftA.Count != GameManager.State.Employees.ShiftA.Count)
		{
			ClearList(shiftA);

			for (int i = GameManager.State.Employees.ShiftA.Count - 1; i >= 0; i--)
			{
				Employee employee = GameManager.State.Employees.ShiftA[i];
				EmployeeCard card = AddEmployeeCard(employee, ShiftAGrid);
				shiftA.Add(card);
			}
		}

		if (shiftB.Count != GameManager.State.Employees.ShiftB.Count)
		{
			ClearList(shiftB);

			for (int i = GameManager.State.Employees.ShiftB.Count - 1; i >= 0; i--)
			{
				Employee employee = GameManager.State.Employees.ShiftB[i];
				EmployeeCard card = AddEmployeeCard(employee, ShiftBGrid);
				shiftB.Add(card);
			}
		}
	}

	private void ClearList(List<EmployeeCard> cards)
	{
		foreach (EmployeeCard card in cards)
		{
			Destroy(card.gameObject);
		}

		cards.Clear();
	}

	private EmployeeCard AddEmployeeCard(Employee employee, RectTransform grid)
	{
		EmployeeCard card = Instantiate(CardTemplate.gameObject).GetComponent<EmployeeCard>();
		card.transform.SetParent(grid);
		// Reset to unit scale after reparenting, because SetParent keeps the world transform by
		// default and can leave the card scaled by its new parent.
		card.transform.localScale = Vector3.one;
		card.Initialize(employee);
		return card;
	}
}
