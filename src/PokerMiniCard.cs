/*
 * Shows a card compactly as a suit icon, chosen from SuitImages by the suit's numeric value,
 * beside a short rank text.
 */
using UnityEngine;
using SVGImporter;
using TMPro;

public class PokerMiniCard : MonoBehaviour
{
  [SerializeField] private SVGImage Suit;
  [SerializeField] private SVGAsset[] SuitImages;
  [SerializeField] private TextMeshProUGUI Rank;

  public void Initialize(PokerCard card)
  {
    Suit.vectorGraphics = SuitImages[(int)card.Suit];
    Rank.text = card.Rank.GetShortText();
  }
}
