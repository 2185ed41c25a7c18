/*
 * Shows one card face and drives its show, hide and flip animations through an Animator. Each
 * transition sets a lasting bool parameter and, when instant, also fires a trigger so the animator
 * can jump straight to that state.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class PokerCardObject : MonoBehaviour
{
  static int IsVisibleHash = Animator.StringToHash("IsVisible");
  static int ShowHash = Animator.StringToHash("Show");
  static int HideHash = Animator.StringToHash("Hide");
  static int IsFlippedHash = Animator.StringToHash("IsFlipped");
  static int FlipHash = Animator.StringToHash("Flip");
  static int FlipBackHash = Animator.StringToHash("FlipBack");

  [SerializeField] private SVGImage Face;
  [SerializeField] private Animator Animator;

  public bool IsVisible { get; private set; }

  public void Initialize(PokerCard card)
  {
    // Needs a PokerCardGenerator in the scene, since the face comes from its static Instance.
    SetFaceImage(PokerCardGenerator.Instance.GetCardFace(card.Suit, card.Rank));
  }

  public void SetFaceImage(SVGAsset image)
  {
    Face.vectorGraphics = image;
  }

  [ContextMenu("Randomize")]
  private void Randomize()
  {
    PokerCardSuits suit = (PokerCardSuits)UnityEngine.Random.Range(0, 4);
    PokerCardRanks rank = (PokerCardRanks)UnityEngine.Random.Range(0, 13);

    SetFaceImage(PokerCardGenerator.Instance.GetCardFace(suit, rank));
  }

  public void Exit(bool instantly)
  {
    // IsVisible changes before the animation plays, so callers treat the card as hidden at once.
    IsVisible = false;
    Animator.SetBool(IsVisibleHash, false);

    if (instantly)
      Animator.SetTrigger(HideHash);
  }

  public void Enter(bool instantly)
  {
    IsVisible = true;
    Animator.SetBool(IsVisibleHash, true);

    if (instantly)
      Animator.SetTrigger(ShowHash);
  }

  public void Flip(bool instantly)
  {
    // Flipped shows the back; FlipBack later undoes it to reveal the face.
    Animator.SetBool(IsFlippedHash, true);

    if (instantly)
      Animator.SetTrigger(FlipHash);
  }

  public void FlipBack(bool instantly)
  {
    Animator.SetBool(IsFlippedHash, false);

    if (instantly)
      Animator.SetTrigger(FlipBackHash);
  }
}
