/*
 * Lets the player pick a bet or raise amount in fixed steps between a minimum and a maximum, then
 * reports the choice through a one-shot callback. Open must run first, because it stores the
 * bounds and the callback that Bet and GoBack invoke. Increase and Decrease only move the amount
 * and refresh the buttons, which are disabled before a step would pass a bound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PokerBetControls : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI Text;
  [SerializeField] private TextMeshProUGUI AmountText;
  [SerializeField] private TextMeshProUGUI BetButtonText;
  [SerializeField] private Button IncreaseButton;
  [SerializeField] private Button DecreaseButton;

  private int minAmount;
  private int maxAmount;
  private int step;
  private int currentAmount;
  private System.Action<int> callback;

  public void Open(bool raising, int minAmount, int maxAmount, int step, System.Action<int> callback)
  {
    this.callback = callback;

    gameObject.SetActive(true);
    this.minAmount = minAmount;
    this.maxAmount = maxAmount;
    this.step = step;
    currentAmount = minAmount;
    UpdateUI();

    Text.text = raising ? TextDatabase.GetLocalizedText("PokerRaiseBy") : TextDatabase.GetLocalizedText("PokerBetBy");
    BetButtonText.text = raising ? TextDatabase.GetLocalizedText("PokerRaise") : TextDatabase.GetLocalizedText("PokerBet");
  }

  public void Bet()
  {
    gameObject.SetActive(false);

    callback(currentAmount);
    callback = null;
  }

  public void GoBack()
  {
    gameObject.SetActive(false);

    // Zero tells the caller that no amount was chosen, so no bet is placed.
    callback(0);
    callback = null;
  }

  public void Increase()
  {
    currentAmount += step;
    UpdateUI();
  }

  public void Decrease()
  {
    currentAmount -= step;
    UpdateUI();
  }

  private void UpdateUI()
  {
    AmountText.text = TextFormatter.Money(currentAmount);

    // Example: min 10, max 50, step 10; at 40 the check 40 <= 40 keeps Increase enabled, and at 50
    // it disables it.
    IncreaseButton.interactable = currentAmount <= maxAmount - step;
    DecreaseButton.interactable = currentAmount >= minAmount + step;
  }

  private void OnEnable()
  {
    InputManager.GetExclusiveFocus(gameObject);
  }

  private void OnDisable()
  {
    InputManager.ReleaseExclusiveFocus();
  }
}
