/*
 * Reports a finished side quest. Show opens the window and starts a coroutine that builds one card
 * per affected employee and then plays grouped card animations, drunk, academy, energy, promotion
 * and professionalism in that order, one second apart. A close request during this only sets a
 * skip flag that drops the waits; a later close clears all cards and either shows the money
 * window, with the quest's ResultsShown as its close callback, or calls ResultsShown at once. One
 * quest id turns closing into a yes or no choice panel that OnYes and OnNo answer.
 */
using System.Collections;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class SideQuestReportWindow : BaseWindowSingleton<SideQuestReportWindow>
{
	[SerializeField] private TMPro.TextMeshProUGUI Title;
	[SerializeField] private SVGImage Image;
	[SerializeField] private TMPro.TextMeshProUGUI Message;
	[SerializeField] private EmployeeCard EmployeeCardTemplate;
	[SerializeField] private Transform CardsRoot;
	[SerializeField] private Accordion Accordion;
	[SerializeField] private AccordionElement CardsAccordion;
	[SerializeField] private AccordionElement ChoiceAccordion;
	[SerializeField] private TMPro.TextMeshProUGUI ChoiceMessage;

	private SideQuest sideQuest;

	/// <summary>
	/// True while the Initialize coroutine runs; Close will not close the window until it is false.
	/// </summary>
	private bool playingAnimation;
	private bool shouldSkip;

	/// <summary>
	/// Holds one card per employee; the animation lists hold the same cards, and one card can sit
	/// in several of them.
	/// </summary>
	private Dictionary<Employee, EmployeeCardReport> cards = new Dictionary<Employee, EmployeeCardReport>();

	private List<EmployeeCardReport> drunkCards = new List<EmployeeCardReport>();
	private List<EmployeeCardReport> energyCards = new List<EmployeeCardReport>();
	private List<EmployeeCardReport> professionalismCards = new List<EmployeeCardReport>();
	private List<EmployeeCardReport> promotionCards = new List<EmployeeCardReport>();
	private List<EmployeeCardReport> academyCards = new List<EmployeeCardReport>();

	public void Show(SideQuest sideQuest)
	{
		Open();
		this.sideQuest = sideQuest;
		StartCoroutine(Initialize());
	}

	public override void Close()
	{
		if (playingAnimation)
		{
			shouldSkip = true;
			return;
		}

		// This quest reads its first two allocated resources as employees for the choice text, so
		// it needs at least two.
		if (sideQuest.Id == "SIDE0024")
		{
			var first = sideQuest.AllocatedResources[0] as Employee;
			var second = sideQuest.AllocatedResources[1] as Employee;

			ChoiceMessage.text = string.Format(TextDatabase.GetLocalizedText("SideQuest24ChoiceText"), first.Surname, second.Surname);
			// Tween animates the switch to the choice panel, while Initialize uses Instant to
			// reset the panels without animation.
			Accordion.transition = Accordion.Transition.Tween;
			CardsAccordion.isOn = false;
			ChoiceAccordion.isOn = true;
		}
		else
		{
			base.Close();
		}
	}

	public void OnYes()
	{
		foreach (Employee e in sideQuest.AllocatedResources)
		{
			GameManager.State.Deputy.SendToAcademy(e, true, 4);
			e.Stay();
		}

		// base.Close bypasses this class's Close override, so the choice panel is not shown again.
		base.Close();
	}

	public void OnNo()
	{
		base.Close();
	}

	protected override void OnClose()
	{
		base.OnClose();

		ClearAll();

		// ResultsShown is passed as the money window's callback, so it runs only when that window
		// closes.
		if (sideQuest.Money > 0)
		{
			MoneyRecievedWindow.Instance.Show(TextDatabase.GetLocalizedText("SideQuestMoneyTitle"), sideQuest.Name,
			sideQuest.MoneyMessage, "Messages/IllegalMoney", sideQuest.Money, "Sounds/Illegal Money", sideQuest.ResultsShown);
		}
		else
		{
			sideQuest.ResultsShown();
		}

		if (sideQuest.Id == GameParametersDatabase.Instance.PaddyWagonSideQuest)
		{
			GameManager.State.PaddyWagon.IsActivated = true;
			MapCardList.Instance.AddPaddyWagonCard();
		}
	}

	private IEnumerator Initialize()
	{
		playingAnimation = true;
		shouldSkip = false;

		Accordion.transition = Accordion.Transition.Instant;
		CardsAccordion.isOn = true;
		ChoiceAccordion.isOn = false;
		
		Title.text = sideQuest.Title;
		Image.vectorGraphics = sideQuest.VectorImage;
		// The message panel is hidden when the quest has no result text.
		Message.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(sideQuest.ResultText));
		Message.text = sideQuest.ResultText;

		foreach (var cop in sideQuest.LeavingEmployees)
		{
			AddCard(cop);
		}

		foreach (var cop in sideQuest.NoComebackEmployees)
		{
			AddCard(cop);
		}

		foreach (var cop in sideQuest.DeadEmployees)
		{
			AddCard(cop);
		}

		foreach (var change in sideQuest.Changes)
		{
			AddCard(change.Value);
		}

		// Allocated employees with no other entry still get a plain card.
		foreach (Employee cop in sideQuest.AllocatedResources)
		{
			if (!cards.ContainsKey(cop))
			{
				AddCard(cop);
			}
		}

		if (!shouldSkip)
		{
			yield return new WaitForSeconds(1.0f);
		}

		if (drunkCards.Count > 0)
		{
			foreach (var it in drunkCards)
			{
				it.PlayDrunkAnimation();
			}

			if (!shouldSkip)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		if (academyCards.Count > 0)
		{
			foreach (var it in academyCards)
			{
				it.PlayAcademyAnimation();
			}

			if (!shouldSkip)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		if (energyCards.Count > 0)
		{
			foreach (var it in energyCards)
			{
				it.PlayEnergyAnimation();
			}

			if (!shouldSkip)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		if (promotionCards.Count > 0)
		{
			foreach (var it in promotionCards)
			{
				PlayPromotionAnimation(it);
			}

			if (!shouldSkip)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		if (professionalismCards.Count > 0)
		{
			foreach (var it in professionalismCards)
			{
				it.PlayProfessionalismAnimation();
			}

			if (!shouldSkip)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		// A skipped run still waits half a second before the window may close.
		if (shouldSkip)
		{
			yield return new WaitForSeconds(0.5f);
		}

		playingAnimation = false;
	}

	private EmployeeCardReport AddCard(Employee cop)
	{
		if (cards.TryGetValue(cop, out EmployeeCardReport card))
		{
			return card;
		}

		var newCard = Instantiate(EmployeeCardTemplate.gameObject).GetComponent<EmployeeCardReport>();
		newCard.transform.SetParent(CardsRoot);
		// SetParent keeps the world transform, which can change the local scale, so the scale is
		// reset to 1.
		newCard.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		newCard.GetComponent<EmployeeCard>().Initialize(cop);

		// Employees staying on a call get a card that cannot be clicked.
		if (cop.IsStayingOnCall)
		{
			newCard.GetComponent<Button>().interactable = false;
		}

		cards[cop] = newCard;

		return newCard;
	}

	private void AddCard(SideQuest.EmployeeChange change)
	{
		var card = AddCard(change.Cop);

		if (change.GotDrunk)
		{
			card.InitializeDrunkAnimation();
			drunkCards.Add(card);
		}

		if (change.SentToAcademy)
		{
			card.InitializeAcademyAnimation();
			academyCards.Add(card);
		}

		if (change.NewEnergy != change.OriginalEnergy)
		{
			card.InitializeEnergyAnimation(change.OriginalEnergy, change.NewEnergy);
			energyCards.Add(card);
		}

		if (change.Promoted)
		{
			promotionCards.Add(card);
			Debug.Log("Adding to promoted: " + card.Employee.Surname);
			// A promoted card first shows one badge fewer so the animation can raise it: an
			// employee with 3 badges shows 2, then 3 when the badge animation finishes.
			card.GetComponent<EmployeeCard>().SetBadges(card.Employee.Badges - 1);
		}

		if (change.PChange != 0)
		{
			card.InitializeProfessionalism(change.OriginalP, change.PChange);
			professionalismCards.Add(card);
		}
	}

	private void PlayPromotionAnimation(EmployeeCardReport card)
	{
		card.PlayBadgeAnimation(() =>
		{
			Debug.Log("Setting badges of " + card.Employee.Surname + " to " + card.Employee.Badges);
			card.GetComponent<EmployeeCard>().SetBadges(card.Employee.Badges);
		});
	}

	private void ClearAll()
	{
		// Destroy takes effect at the end of the frame, so the children stay indexable while this
		// loop runs.
		for (int i = 0; i < CardsRoot.childCount; i++)
		{
			Destroy(CardsRoot.GetChild(i).gameObject);
		}

		// The lists are emptied too, or the next report would replay animations on destroyed
		// cards.
		cards.Clear();
		drunkCards.Clear();
		energyCards.Clear();
		professionalismCards.Clear();
		promotionCards.Clear();
		academyCards.Clear();
	}
}
