/*
 * Asks whether the player joins poker night and, if so, which buy-in limit to take. Open resets
 * the accordion to the yes/no step and enables only the choices the current money can cover. OnYes
 * then opens the limit step, and OnLimit deducts the chosen limit and stores it for the poker
 * game. The choseToCome and choseLimit flags let each step accept only its first answer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

public class PokerInvitationWindow : BaseWindowSingleton<PokerInvitationWindow>
{
  [SerializeField]
  [Space(20f)]
  private Accordion Accordion;

  [SerializeField] private UIGroupNavigation YesNoGroup;
  [SerializeField] private AccordionElement YesNoAccordion;
  [SerializeField] private UIGroupNavigation LimitGroup;
  [SerializeField] private AccordionElement LimitAccordion;
  [SerializeField] private Button YesButton;
  [SerializeField] private GameObject NotEnoughMoney;
  [SerializeField] private Button LimitButton1;
  [SerializeField] private TextMeshProUGUI LimitText1;
  [SerializeField] private Button LimitButton2;
  [SerializeField] private TextMeshProUGUI LimitText2;
  [SerializeField] private Button LimitButton3;
  [SerializeField] private TextMeshProUGUI LimitText3;

  private bool choseToCome;
  private bool choseLimit;

  public override void Open()
  {
    base.Open();

    // Instant so reopening shows the first step at once; OnYes switches to a tween for the
    // animated change.
    Accordion.transition = Accordion.Transition.Instant;
    YesNoAccordion.isOn = true;
    LimitAccordion.isOn = false;
    choseToCome = false;
    choseLimit = false;

    int playerMoney = GameManager.State.Jack.Money;
    // Joining needs at least the first limit; e.g. limit 100 with money 80 disables Yes and shows
    // the not-enough-money note.
    YesButton.interactable = playerMoney >= GameParametersDatabase.Instance.PokerLimit1;
    NotEnoughMoney.SetActive(!YesButton.interactable);

    LimitText1.text = "$" + GameParametersDatabase.Instance.PokerLimit1;
    LimitButton1.interactable = playerMoney >= GameParametersDatabase.Instance.PokerLimit1;

    LimitText2.text = "$" + GameParametersDatabase.Instance.PokerLimit2;
    LimitButton2.interactable = playerMoney >= GameParametersDatabase.Instance.PokerLimit2;

    LimitText3.text = "$" + GameParametersDatabase.Instance.PokerLimit3;
    LimitButton3.interactable = playerMoney >= GameParametersDatabase.Instance.PokerLimit3;
  }

  public void OnYes()
  {
    if (choseToCome)
      return;

    choseToCome = true;

    GameManager.State.LabourUnion.IsPokerNight = true;

    Accordion.transition = Accordion.Transition.Tween;
    YesNoAccordion.isOn = false;
    LimitAccordion.isOn = true;

    LimitGroup.Activate(true);
  }

  public void OnNo()
  {
    if (choseToCome)
      return;

    GameManager.State.LabourUnion.IsPokerNight = false;

    choseToCome = true;

    Close();
  }

  public void OnLimit(int index)
  {
    if (choseLimit)
      return;

    choseLimit = true;

    switch (index)
    {
      case 1:
        // The buy-in leaves the player's money here; PokerGameManager later passes PokerLimit to
        // the PokerGame and returns the remaining chips on Quit.
        GameManager.State.Jack.Money -= GameParametersDatabase.Instance.PokerLimit1;
        GameManager.State.LabourUnion.PokerLimit = GameParametersDatabase.Instance.PokerLimit1;
        break;
      case 2:
        GameManager.State.Jack.Money -= GameParametersDatabase.Instance.PokerLimit2;
        GameManager.State.LabourUnion.PokerLimit = GameParametersDatabase.Instance.PokerLimit2;
        break;
      case 3:
        GameManager.State.Jack.Money -= GameParametersDatabase.Instance.PokerLimit3;
        GameManager.State.LabourUnion.PokerLimit = GameParametersDatabase.Instance.PokerLimit3;
        break;
      default:
        throw new System.ApplicationException("Invalid limit index");
    }

    // Close is invoked by method name after one second, so renaming Close would stop the window
    // closing.
    Invoke("Close", 1f);
  }
}
