/*
 * Base for horizontal lists of resource cards. `SortCards` reorders the children with a fixed
 * comparer and can animate only a chosen subset of cards. It also marks the list so that the next
 * `Update` turns on any hidden children and plays their enter animation. `UpdateCardSizes` shrinks
 * the cards to fit the list's width. Subclasses define how a card is put back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class CardList : MonoBehaviour
{
	[SerializeField]
	protected Transform List;
	[SerializeField]
	private UIGroupNavigation navigationGroup;

	private bool enabledHiddenCards;

	private bool putTravelingOnTheLeft;

	public UIGroupNavigation NavigationGroup
	{
		get
		{
			return navigationGroup;
		}
	}

	public abstract void PutBack(ResourceCard card, bool withAnimation);

	/// <summary>
	/// Cards out of place are either moved at once or, when `animatedCards` is given, moved only if
	/// they are in that list, using exit, move and enter. Cards not in the list stay where they
	/// are.
	/// </summary>
	public void SortCards(List<ResourceCard> animatedCards = null)
	{
		List<ResourceCard> cards = new List<ResourceCard>();
		foreach (Transform child in List)
		{
			ResourceCard card = child.GetComponent<ResourceCard>();
			if (card != null)
			{
				cards.Add(card);
			}
		}
		cards.Sort(CardComparer);
		for (int i = 0; i < cards.Count; i++)
		{
			if (cards[i].transform.GetSiblingIndex() != i)
			{
				if (animatedCards != null)
				{
					if (animatedCards.Contains(cards[i]))
					{
						InsertTheCardWithAnimation(cards[i], i);
					}
					else
					{
						// Leaves this card at its current index; only cards chosen for animation
						// move.
						continue;
					}
				}
				else
				{
					cards[i].transform.SetSiblingIndex(i);
				}
			}
		}
		enabledHiddenCards = true;
	}

	protected virtual void Awake()
	{
		
	}
	
	private void InsertTheCardWithAnimation(ResourceCard card, int index)
	{
		// The sibling index changes only after the exit animation has finished, and then the card
		// plays its enter animation at its new place.
		card.Exit(() =>
		{
			card.transform.SetSiblingIndex(index);
			card.Enter();
		});
	}

	protected virtual void Update()
	{
		// Runs once after each `SortCards`: inactive children are switched on and, if they are
		// cards, enter.
		if (enabledHiddenCards)
		{
			enabledHiddenCards = false;
			for (int i = 0; i < List.childCount; i++)
			{
				GameObject go = List.GetChild(i).gameObject;
				if (!go.activeSelf)
				{
					go.SetActive(true);
					ResourceCard card = go.GetComponent<ResourceCard>();
					if (card != null)
					{
						card.Enter();
					}
				}
			}
		}
	}


	/// <summary>
	/// When the traveling flag is set and travel times differ, a resource with zero travel time
	/// sorts after one that is traveling, and traveling resources sort by shorter time first.
	/// Otherwise employees come first, ordered by their own comparison in reverse (y to x), then
	/// other resources, with a `PaddyWagon` pushed later.
	/// </summary>
	private int CardComparer(ResourceCard a, ResourceCard b)
	{
		Resource x = a.Resource;
		Resource y = b.Resource;
		if (putTravelingOnTheLeft && x.TotalTravelTime != y.TotalTravelTime)
		{
			if (x.TotalTravelTime == 0f)
			{
				return 1;
			}
			if (y.TotalTravelTime == 0f)
			{
				return -1;
			}
			return x.TotalTravelTime.CompareTo(y.TotalTravelTime);
		}
		if (x is Employee && y is Employee)
		{
			return (y as IComparable<Employee>).CompareTo(x as Employee);
		}
		if (x is Employee && !(y is Employee))
		{
			return -1;
		}
		if (!(x is Employee) && y is Employee)
		{
			return 1;
		}
		if (x is PaddyWagon)
		{
			return 1;
		}
		if (y is PaddyWagon)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Each card ideally takes 130 units. For example, a width of 650 with 10 cards gives 650/1300
	/// = 0.5, while 4 cards give 1.25, which is clamped down to the upper bound.
	/// </summary>
	protected void UpdateCardSizes()
	{
		float totalWidth = GetComponent<RectTransform>().rect.width;
		int childCount = List.childCount;
		float optimalWidth = 130f * childCount;
		float scale = Mathf.Clamp(totalWidth / optimalWidth, 0f, 1.08333337f);
		for (int i = 0; i < childCount; i++)
		{
			ResourceCard card = List.GetChild(i).GetComponent<ResourceCard>();
			card.SetListElementSize(scale);
		}
	}
}
