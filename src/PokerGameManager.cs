/*
 * Runs a poker session as a coroutine loop, one hand per pass, with pauses so table animations and
 * the human player's input can catch up. Start builds the PokerGame from the chosen limit and
 * wires up the pot, the player controls and the player UI items. It then repeats reset, ante,
 * deal, betting rounds and payout until fewer than two players remain. The folded and askedToLeave
 * flags persist between steps so the fold animation and the quit prompt do not repeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokerGameManager : MonoBehaviour
{
  public PokerGame Game { get; private set; }

  [SerializeField] PokerPlayerUIItem[] PlayerItems;
  [SerializeField] PokerCardObject[] CommunityCards;
  [SerializeField] PokerCardObject[] HoleCards;
  [SerializeField] PokerPotUIItem Pot;
  [SerializeField] PokerPlayerControls PlayerControls;
  [SerializeField] Animator Player2Animator;
  [SerializeField] Animator Player4Animator;
  [SerializeField] Animator BossAnimator;

  private bool folded;
  private bool askedToLeave;

  private IEnumerator Start()
  {
    HideAllCards(true);

    // A zero limit means none was stored, so the first configured limit is used.
    int limit = GameManager.State.LabourUnion.PokerLimit;
    if (limit == 0)
      limit = GameParametersDatabase.Instance.PokerLimit1;

    Game = new PokerGame(limit, GameParametersDatabase.Instance.PokerMinimumBet);

    Pot.Initialize(Game);
    PlayerControls.Initialize(this);
    InitializedPlayerItems();

    while (true)
    {
      yield return new WaitForSeconds(1f);

      Game.ResetTheDeck();
      // Players who have lost are sent off the table before the check below counts who is left.
      UpdatePlayers();

      if (Game.NumPlayersLeft < 2) // only one player left
      {
        yield return new WaitForSeconds(1f);
        Quit();
        yield break;
      }

      // A human with no money keeps watching the other players; ASkToQuit prompts only once per
      // session.
      if (Game.HumanPlayer.HasLost) // player lost
      {
        yield return StartCoroutine(ASkToQuit());
      }

      yield return StartCoroutine(GameCoroutine());

      yield return new WaitForSeconds(1f);

      HideAllCards(false);
    }
  }

  private IEnumerator GameCoroutine()
  {
    Game.BetAnteForAllPlayers();

    yield return new WaitForSeconds(1f);

    Game.DealHoleCards();
    yield return StartCoroutine(ShowPlayerHoleCards());

    bool dealtNewCards = true;
    do
    {
      if (Game.NumPlayersThatCanBet >= 2)
      {
        while (Game.DoBettingForNextPlayer())
        {
          // The game starts each player's turn itself; this waits until that player, human or AI,
          // has finished acting.
          yield return new WaitWhile(() => Game.BettingPlayer != null && Game.BettingPlayer.IsBetting);

          // Checked after every turn so the human's hole cards turn over as soon as they fold.
          CheckForPlayerFold();

          yield return new WaitForSeconds(1f);
        }
      }

      // If everyone else folded, the pot is paid out without dealing further cards or showing
      // hands.
      if (Game.NumPlayersLeft < 2)
      {
        Game.SplitWinnings();
        yield break;
      }

      // When no new cards are dealt the loop ends and the hand goes to the showdown.
      dealtNewCards = Game.DealCommunityCards();
      if (dealtNewCards)
      {
        yield return StartCoroutine(UpdateCommunityCards());

        yield return new WaitForSeconds(1f);
      }
    } while (dealtNewCards);

    Game.ShowHands();
    yield return new WaitForSeconds(2f);

    Game.SplitWinnings();
  }

  public void Quit()
  {
    // The human's remaining chips go back to the main money balance before the day start level
    // loads.
    GameManager.State.Jack.Earn(Game.HumanPlayer.Money);
    GameLevelManager.LoadLevel("DayStart", true, null);
  }

  private void InitializedPlayerItems()
  {
    // Assumes PlayerItems has at least as many entries as the game has players.
    for (int i = 0; i < Game.Players.Count; i++)
      PlayerItems[i].Initialize(Game.Players[i]);
  }

  private void HideAllCards(bool instantly)
  {
    foreach (PokerCardObject card in CommunityCards)
    {
      card.Exit(instantly);
      // Every card ends up hidden and face down, ready to be dealt again.
      card.Flip(instantly);
    }

    foreach (PokerCardObject card in HoleCards)
    {
      card.Exit(instantly);
      card.Flip(instantly);
    }
  }

  private IEnumerator ShowPlayerHoleCards()
  {
    if (Game.HumanPlayer.HasLost)
      yield break;

    for (int i = 0; i < 2; i++)
      HoleCards[i].Initialize(Game.HumanPlayer.Hand.HoleCards[i]);

    HoleCards[0].Enter(false);
    yield return new WaitForSeconds(0.15f);
    HoleCards[1].Enter(false);
    yield return new WaitForSeconds(0.5f);

    HoleCards[0].FlipBack(false);
    yield return new WaitForSeconds(0.15f);
    HoleCards[1].FlipBack(false);
    yield return new WaitForSeconds(0.3f);

    // Reset each hand so CheckForPlayerFold can turn the hole cards over again if the human folds
    // this hand.
    folded = false;
  }

  private void CheckForPlayerFold()
  {
    if (folded)
      return;

    if (Game.HumanPlayer.HasFolded)
    {
      folded = true;
      HoleCards[0].Flip(false);
      HoleCards[1].Flip(false);
    }
  }

  private IEnumerator UpdateCommunityCards()
  {
    for (int i = 0; i < Game.CommunityCards.Count; i++)
    {
      // Visible cards were dealt in an earlier round; only new ones animate in, 0.3 seconds apart.
      if (CommunityCards[i].IsVisible)
        continue;

      CommunityCards[i].Initialize(Game.CommunityCards[i]);
      // The face is shown instantly so the card enters already revealed.
      CommunityCards[i].FlipBack(true);
      CommunityCards[i].Enter(false);
      yield return new WaitForSeconds(0.3f);
    }
  }

  /// <summary>
  /// Fires the Exit animation of each of the three AI opponents that has lost.
  /// </summary>
  private void UpdatePlayers()
  {
    // Player 2
    PokerPlayer player2 = Game.Players.Find(p => p is PokerPlayerAI && (p as PokerPlayerAI).Identity == PokerAIPlayers.Player2);
    if (player2.HasLost)
      Player2Animator.SetTrigger("Exit");

    // Player 4
    PokerPlayer player4 = Game.Players.Find(p => p is PokerPlayerAI && (p as PokerPlayerAI).Identity == PokerAIPlayers.Player4);
    if (player4.HasLost)
      Player4Animator.SetTrigger("Exit");

    // Boss
    PokerPlayer boss = Game.Players.Find(p => p is PokerPlayerAI && (p as PokerPlayerAI).Identity == PokerAIPlayers.Boss);
    if (boss.HasLost)
      BossAnimator.SetTrigger("Exit");
  }

  private IEnumerator ASkToQuit()
  {
    if (askedToLeave)
      yield break;

    yield return new WaitForSeconds(1f);

    // Set before the window opens, so the question is asked once even if the player chooses to
    // stay.
    askedToLeave = true;

    bool isAsking = true;
    BaseWindowSingleton<ConfirmationWindow>.Instance.Show(TextDatabase.GetLocalizedText("PokerLostMessage"), (bool result) =>
      {
        if (result)
          Quit();

        isAsking = false;
      });

    // Holds the hand loop until the window answers; yes quits, otherwise the human keeps watching.
    yield return new WaitWhile(() => isAsking);
  }
}
