/*
 * Displays the pot of a bound PokerGame, polled every frame. On each change it updates the text
 * and plays a sound chosen by the size of the change.
 */
using TMPro;
using UnityEngine;

public class PokerPotUIItem : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI PotAmount;

	[SerializeField]
	private AudioSource AudioSource;

	[SerializeField]
	private AudioClip[] PotSounds;

	private PokerGame game;

	private int previousPot;

	public void Initialize(PokerGame game)
	{
		this.game = game;
	}

	private void Update()
	{
		if (game == null)
		{
			return;
		}

		if (game.Pot.Amount != previousPot)
		{
			int difference = Mathf.Abs(game.Pot.Amount - previousPot);
			previousPot = game.Pot.Amount;
			PotAmount.text = TextFormatter.Money(game.Pot.Amount);

			// The change counted in minimum bets, minus one, picks the clip and is clamped to the
			// array: with MinimumBet 10, a change of 30 gives index 2, and any change under 20
			// gives 0.
			int potSound = Mathf.Clamp(difference / game.MinimumBet - 1, 0, PotSounds.Length - 1);
			SoundUtility.PlayOneShot(PotSounds[potSound], AudioSource);
		}
	}
}
