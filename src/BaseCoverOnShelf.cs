/*
 * A record cover on the music shelf that is picked up when clicked: it locks the shelf, plays the
 * pick-up animation, reports an opened window to the music room and, half a second later, opens
 * the cover window for its index, whose close callback lowers the cover again.
 */
using UnityEngine;

public class BaseCoverOnShelf : ListUIItem
{
	public int Index
	{
		get; private set;
	}

	[SerializeField] private Animator Animator;

	private MusicShelf shelf;
	private bool pickedUp;

	private int IsLeanedParam = Animator.StringToHash("Leaned");
	private int IsPickedUp = Animator.StringToHash("Pickedup");

	public virtual void Initialize(Vinyl vinyl, bool isNew, int index, MusicShelf shelf)
	{
		if (isNew)
		{
			Animator.SetTrigger("InstantlyPickup");
			Animator.SetBool(IsPickedUp, false);
		}
		Index = index;
		this.shelf = shelf;
	}

	public void PutBack()
	{
		if (!pickedUp)
		{
			return;
		}
		pickedUp = false;
		Animator.SetBool(IsPickedUp, false);
	}

	public void SetIsLeaned(bool isLeaned)
	{
		Animator.SetBool(IsLeanedParam, isLeaned);
	}

	protected override void OnClick()
	{
		IsSelected = false;
		shelf.IsEnabled = false;

		Animator.SetBool(IsPickedUp, true);
		pickedUp = true;

		MusicRoom.Instance.OnWindowOpened();

		// Invoke finds ShowCoverWindow by its name, so renaming that method stops the window from
		// opening; the half-second delay lets the pick-up animation play first.
		Invoke("ShowCoverWindow", 0.5f);
	}

	private void ShowCoverWindow()
	{
		CoverWindow.Instance.Show(Index, delegate
		{
			// Only the animator bool is cleared here; pickedUp stays true until PutBack runs, and
			// PutBack acts only while it is true.
			Animator.SetBool(IsPickedUp, false);
		});
	}

	private void Reset()
	{
		Animator = GetComponent<Animator>();
	}
}
