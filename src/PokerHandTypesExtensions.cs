/*
 * Looks up localized display text for a hand type under the key "Poker" followed by its enum name.
 */
using UnityEngine;

public static class PokerHandTypesExtensions
{
	public static string GetText(this PokerHandTypes hand)
	{
		return TextDatabase.GetLocalizedText("Poker" + hand);
	}
}
