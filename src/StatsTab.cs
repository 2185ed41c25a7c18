/*
 * Fills the stats tab from the game state each time it is enabled: date and days left, salary and
 * money earned against spent, crimes solved against failed and cases solved, deaths and firings by
 * role, and cards for the best officer and best detective.
 */
using System.Globalization;
using UnityEngine;

public class StatsTab : MonoBehaviour
{
	[SerializeField] private TMPro.TextMeshProUGUI Date;
	[SerializeField] private TMPro.TextMeshProUGUI DaysLeft;
	[SerializeField] private TMPro.TextMeshProUGUI WeekSalary;
	[SerializeField] private TMPro.TextMeshProUGUI MoneyEarnedSpent;

	[SerializeField] private TMPro.TextMeshProUGUI CrimesSolvedFailed;
	[SerializeField] private TMPro.TextMeshProUGUI CasesSolved;

	[SerializeField] private TMPro.TextMeshProUGUI OfficersDied;
	[SerializeField] private TMPro.TextMeshProUGUI DetectivesDied;
	[SerializeField] private TMPro.TextMeshProUGUI OfficersFired;
	[SerializeField] private TMPro.TextMeshProUGUI DetectivesFired;

	[SerializeField] private EmployeeCard BestOfficerCard;
	[SerializeField] private EmployeeCard BestDetectiveCard;

	private void OnEnable()
	{
		Initialize();
	}

	private void Initialize()
	{
		// Shows the localized word for day, the day number and the date with month, day and
		// weekday in the current culture.
		Date.text = TextDatabase.GetLocalizedText("Day") + " " + GameManager.State.Day.ToString() + " (" + GameManager.State.Date.ToString("MMMM d, dddd", CultureInfo.CurrentCulture) + ")";
		// Days left is NumDays minus the current day: 30 days on day 12 shows 18.
		DaysLeft.text = (GameParametersDatabase.Instance.NumDays - GameManager.State.Day).ToString();
		WeekSalary.text = TextFormatter.Money(GameManager.State.Jack.Salary);
		MoneyEarnedSpent.text = TextFormatter.Money(GameManager.State.Jack.MoneyEarned) + " / " + TextFormatter.Money(GameManager.State.Jack.MoneySpent);

		CrimesSolvedFailed.text = GameManager.State.CrimesSolved + " / " + GameManager.State.CrimesFailed;
		CasesSolved.text = GameManager.State.Investigations.NumCasesSolved.ToString();

		OfficersDied.text = GameManager.State.Employees.OfficersDied.ToString();
		DetectivesDied.text = GameManager.State.Employees.DetectivesDied.ToString();
		OfficersFired.text = GameManager.State.Employees.OfficersFired.ToString();
		DetectivesFired.text = GameManager.State.Employees.DetectivesFired.ToString();

		SetBestEmployees();
	}

	private void SetBestEmployees()
	{
		Employee bestOfficer = null;
		Employee bestDetective = null;

		// A single pass keeps the highest employee of each kind by CompareTo; the test is strictly
		// greater, so on a tie the earlier employee in the list stays best.
		for (int i = 0; i < GameManager.State.Employees.Count; i++)
		{
			Employee e = GameManager.State.Employees[i];
			if (e.Type == ResourceTypes.Officer)
			{
				// Best Officer
				if (bestOfficer == null || e.CompareTo(bestOfficer) > 0)
				{
					bestOfficer = e;
				}
			}
			else // Detective
			{
				// Every type other than Officer is counted here as a detective.
				if (bestDetective == null || e.CompareTo(bestDetective) > 0)
				{
					bestDetective = e;
				}
			}
		}
		// A card is hidden when no employee of its kind exists.
		if (bestOfficer != null)
		{
			BestOfficerCard.gameObject.SetActive(true);
			BestOfficerCard.Initialize(bestOfficer);
		}
		else
		{
			BestOfficerCard.gameObject.SetActive(false);
		}

		if (bestDetective != null)
		{
			BestDetectiveCard.gameObject.SetActive(true);
			BestDetectiveCard.Initialize(bestDetective);
		}
		else
		{
			BestDetectiveCard.gameObject.SetActive(false);
		}
	}
}
