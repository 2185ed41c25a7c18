using UnityEngine;
using SVGImporter;

public class PokerCardGenerator : MonoBehaviour
{
  public static PokerCardGenerator Instance { get; private set; }

  [SerializeField] private SVGAsset[] Clubs;
  [SerializeField] private SVGAsset[] Diamonds;
  [SerializeField] private SVGAsset[] Hearts;
  [SerializeField] private SVGAsset[] Spades;

  public SVGAsset GetCardFace(PokerCardSuits suit, PokerCardRanks rank)
  {
    switch (suit)
    {
      case PokerCardSuits.Clubs:
        return Clubs[(int)rank];

      case PokerCardSuits.Diamonds:
        return Diamonds[(int)rank];

      case PokerCardSuits.Hearts:
        return Hearts[(int)rank];

      case PokerCardSuits.Spades:
        return Spades[(int)rank];

      default:
        throw new System.ApplicationException("Invalid card suit: " + suit);
    }
  }

  [ContextMenu("Find Card Faces")]
  private void FindCardFaces()
  {
    Clubs = new SVGAsset[13];
    Diamonds = new SVGAsset[13];
    Hearts = new SVGAsset[13];
    Spades = new SVGAsset[13];

    for (int i = 0; i < 9; i++)
    {
      string rank = (i + 2).ToString();
      Clubs[i] = LoadAssetEditor("Clubs", rank);
      Diamonds[i] = LoadAssetEditor("Diamonds", rank);
      Hearts[i] = LoadAssetEditor("Hearts", rank);
      Spades[i] = LoadAssetEditor("Spades", rank);
    }
    Clubs[9] = LoadAssetEditor("Clubs", "Joker");
    Diamonds[9] = LoadAssetEditor("Diamonds", "Joker");
    Hearts[9] = LoadAssetEditor("Hearts", "Joker");
    Spades[9] = LoadAssetEditor("Spades", "Joker");
    Clubs[10] = LoadAssetEditor("Clubs", "Queen");
    Diamonds[10] = LoadAssetEditor("Diamonds", "Queen");
    Hearts[10] = LoadAssetEditor("Hearts", "Queen");
    Spades[10] = LoadAssetEditor("Spades", "Queen");
    Clubs[11] = LoadAssetEditor("Clubs", "King");
    Diamonds[11] = LoadAssetEditor("Diamonds", "King");
    Hearts[11] = LoadAssetEditor("Hearts", "King");
    Spades[11] = LoadAssetEditor("Spades", "King");
    Clubs[12] = LoadAssetEditor("Clubs", "Ace");
    Diamonds[12] = LoadAssetEditor("Diamonds", "Ace");
    Hearts[12] = LoadAssetEditor("Hearts", "Ace");
    Spades[12] = LoadAssetEditor("Spades", "Ace");
  }

  private SVGAsset LoadAssetEditor(string suit, string rank)
  {
#if UNITY_EDITOR
    return UnityEditor.AssetDatabase.LoadAssetAtPath<SVGAsset>("Assets/This And That/TWO/TELVIDOR/Velbelia/SVGs/Poker_Cards/" + suit + "/" + rank + ".svg");
#else
    return null;
#endif
  }

  private void Awake()
  {
    Instance = this;
  }

  private void OnDestroy()
  {
    Instance = null;
  }
}
