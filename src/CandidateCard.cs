/*
 * Presents one hiring candidate. Initialize fills in the name, type, portrait, professionalism and
 * known political view from an Employee and stores a callback. Hiring for shift A or B records the
 * hire in the game state, disables the card and turns its images grey, moves selection to the next
 * sibling, repairs the parent group's navigation and then runs the callback.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using System;

public class CandidateCard : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI Name;

	[SerializeField]
	private TextMeshProUGUI Type;

	[SerializeField]
	private Image Portrait;

	[SerializeField]
	private Image PortraitBackground;

	[SerializeField]
	private TextMeshProUGUI Professionalism;

	[SerializeField]
	private TextMeshProUGUI PoliticalViews;

	[SerializeField]
	private Material GrayscaleMaterial;

	private Action hireCallback;

	public Employee Employee { get; private set; }

	public void Initialize(Employee employee, Action hireCallback)
	{
		Employee = employee;
		this.hireCallback = hireCallback;
		if (employee.Type == ResourceTypes.Detective)
		{
			Name.color = EmployeeDatabase.Instance.DetectiveNameColor;
		}

		Name.text = employee.FullName;
		Type.text = employee.Type.GetText();
		Portrait.sprite = employee.Portrait;
		Professionalism.text = employee.Professionalism.ToString();
		UpdatePoliticalView();
	}

	public void UpdatePoliticalView()
	{
		// The background colour and the label both come from the known view, so calling this again
		// after that view changes keeps the card in step.
		PortraitBackground.color = Employee.GetKnownPoliticalView(true).GetColor();
		PoliticalViews.text = Employee.GetKnownPoliticalView(true).GetText();
	}

	public void HireForShiftA() => Hire(Shifts.A);
	public void HireForShiftB() => Hire(Shifts.B);

	private void Hire(Shifts shift)
	{
		GameManager.State.Employees.Candidates.Hire(Employee, shift);

		GetComponent<Button>().interactable = false;
		foreach (Image image in GetComponentsInChildren<Image>())
		{
			image.material = GrayscaleMaterial;
		}

		LayoutUtils.SelectNextObjectInSiblings(transform);
		GetComponentInParent<UIGroupNavigation>().ForceFixNavigation();
		hireCallback?.Invoke();
	}
}
