/*
 * Connects the human player's check, call, bet, fold and quit buttons to PokerPlayerHuman.
 * Initialize must run before the buttons or Update do anything, since it supplies the game and the
 * player. Update polls the player's IsBetting flag each frame and rebuilds the buttons only when
 * it changes. Bet hides these controls while PokerBetControls picks an amount.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PokerPlayerControls : MonoBehaviour
{
  [SerializeField] private GameObject ControlsRoot;
  [SerializeField] private Button CheckButton;
  [SerializeField] private Button CallButton;
  [SerializeField] private TextMeshProUGUI CallButtonText;
  [SerializeField] private Button BetButton;
  [SerializeField] private TextMeshProUGUI BetButtonText;
  [SerializeField] private Button FoldButton;
  [SerializeField] private Button QuitButton;
  [SerializeField] PokerBetControls BetControls;

  private PokerGameManager gameManager;
  private PokerPlayerHuman player;
  private bool wasBetting;

  public void Initialize(PokerGameManager game)
  {
    gameManager = game;
    player = game.Game.HumanPlayer;
  }

  public void Check()
  {
    player.Check();
  }

  public void Call()
  {
    // If the player cannot cover the gap, calling becomes all in; e.g. current bet 50, own bet 10,
    // money 30: gap 40 > 30, so AllIn.
    if (gameManager.Game.CurrentBet - player.CurrentBet <= player.Money)
      player.Call();
    else
      player.AllIn();
  }

  public void Bet()
  {
    bool raising = gameManager.Game.CurrentBet > player.CurrentBet;
    ControlsRoot.SetActive(false);
    // The maximum is what remains after matching the current bet; e.g. money 200, current bet 50,
    // own bet 20 leaves 170. The minimum bet is both the lower bound and the step.
    BetControls.Open(raising, gameManager.Game.MinimumBet, player.Money - (gameManager.Game.CurrentBet - player.CurrentBet), gameManager.Game.MinimumBet, (int amount) =>
    {
      // Runs on both confirm and back, so the main controls always return.
      ControlsRoot.SetActive(true);

      if (amount > 0)
      {
        if (raising)
          player.Raise(amount);
        else
          player.Bet(amount);
      }
    });
  }

  public void Fold()
  {
    player.Fold();
  }

  public void Quit()
  {
    if (player.HasLost)
      gameManager.Quit();
    else
      BaseWindowSingleton<ConfirmationWindow>.Instance.Show(TextDatabase.GetLocalizedText("PokerQuitMessage"), (bool result) =>
        {
          if (result)
            gameManager.Quit();
        });
  }

  private void Awake()
  {
    DisableControls();
  }

  private void Update()
  {
    // Does nothing until Initialize has run, or while IsBetting matches the last frame.
    if (gameManager == null || player.IsBetting == wasBetting)
      return;

    if (player.IsBetting)
      EnableControls();
    else
      DisableControls();

    wasBetting = player.IsBetting;
  }

  private void EnableControls()
  {
    int callAmount = gameManager.Game.CurrentBet - player.CurrentBet;

    if (callAmount == 0)
    {
      CallButton.gameObject.SetActive(false);
      CheckButton.gameObject.SetActive(true);
      CheckButton.interactable = true;
    }
    else
    {
      CheckButton.gameObject.SetActive(false);
      CallButton.gameObject.SetActive(true);
      // A player with no money left cannot call.
      CallButton.interactable = player.Money > 0;

      if (player.Money >= callAmount)
        CallButtonText.text = TextDatabase.GetLocalizedText("PokerCall") + " (" + TextFormatter.Money(callAmount) + ")";
      else
        CallButtonText.text = TextDatabase.GetLocalizedText("PokerAllIn") + " (" + TextFormatter.Money(player.Money) + ")";
    }

    BetButtonText.text = callAmount > 0 ? TextDatabase.GetLocalizedText("PokerRaise") : TextDatabase.GetLocalizedText("PokerBet");
    // A raise needs enough to call plus one minimum bet, the lowest amount PokerBetControls
    // offers.
    BetButton.interactable = player.Money >= callAmount + gameManager.Game.MinimumBet;

    FoldButton.interactable = true;
  }

  private void DisableControls()
  {
    CallButton.gameObject.SetActive(false);
    CheckButton.gameObject.SetActive(true);
    CheckButton.interactable = false;

    BetButton.interactable = false;
    FoldButton.interactable = false;
    // Quit stays usable even when it is not the human's turn.
    QuitButton.interactable = true;
  }
}
