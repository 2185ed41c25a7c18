using System.Linq;
using UnityEngine;

/// <summary>
/// The window of the shift start: the cards of today's shift, whom badges promote; its toggles act only while it has
/// focus. Once open it shows the badges, on the first day after the tutorials' question.
/// </summary>
public class ShiftWindow : BaseWindow
{
	[SerializeField]
	private Transform CurrentShiftGrid;
	[SerializeField]
	private EmployeeCard CardTemplate;

	private void Start()
	{
		// Those of today's shift who are absent get a card too; a badge dropped on it only shakes it.
		var employees = GameManager.State.Employees.CurrentShift.Concat(GameManager.State.Employees.AbsentEmployees).ToList();
		employees.Sort();
		// In reverse sort order, as the next shift's cards are.
		for (int i = employees.Count - 1; i >= 0; i--)
		{
			var card = Instantiate(CardTemplate);
			card.Initialize(employees[i]);
			card.transform.SetParent(CurrentShiftGrid);
			card.transform.localScale = Vector3.one;
		}
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		if (GameManager.State.Day == 1)
		{
			BaseWindowSingleton<TutorialStartWindow>.Instance.Show(BadgesWindow.Show);
		}
		else
		{
			BadgesWindow.Show();
		}
	}
}
