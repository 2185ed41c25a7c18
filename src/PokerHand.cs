/*
 * Ranks a poker hand of up to five cards and finds the best five-card hand from hole and community
 * cards. CalculateHand sorts Cards and tries each hand check from strongest to weakest; the first
 * match sets Type and splits the cards into cardsInUse, the cards that form the hand, and
 * cardsNotInUse, the kickers. CompareHand ranks two hands by Type, then by these lists from the
 * highest card down. CreateBestHand scores five-card combinations and keeps the one that compares
 * highest, so CalculateHand must run on a hand before it is compared.
 */
using System;
using System.Collections.Generic;

public class PokerHand
{
    /// <summary>
    /// Cards that make up the scored combination, such as the three of a kind in trips or in a full
    /// house; compared first on a tie of Type.
    /// </summary>
    private List<PokerCard> cardsInUse = new List<PokerCard>();
    /// <summary>
    /// Remaining cards (kickers, or the pair of a full house), compared only when the in-use cards
    /// tie.
    /// </summary>
    private List<PokerCard> cardsNotInUse = new List<PokerCard>();

    public PokerHand()
    {
        Cards = new List<PokerCard>();
    }

    /// <summary>
    /// Filled by AddCard and AddCards; Type and the two lists do not follow changes here until
    /// CalculateHand runs again.
    /// </summary>
    public List<PokerCard> Cards { get; private set; }

    public PokerHandTypes Type { get; private set; }
    
    public void AddCard(PokerCard cardToAdd)
    {
        Cards.Add(cardToAdd);
    }

    public void AddCards(IEnumerable<PokerCard> cardsToAdd)
    {
        Cards.AddRange(cardsToAdd);
    }

    /// <summary>
    /// Only empties Cards; Type and the in-use lists keep their old values until the next
    /// CalculateHand.
    /// </summary>
    public void Clear()
    {
        Cards.Clear();
    }

    public void CalculateHand()
    {
        // The checks read cards by position, such as Cards[0] against Cards[3], so they rely on
        // this order putting equal ranks next to each other.
        Cards.Sort(PokerCard.GenericComparison);
        // Emptied first because each check only appends, and a hand may be recalculated.
        cardsInUse.Clear();
        cardsNotInUse.Clear();
        CheckForHands();
        // Ascending order lets the comparers read from the last index down, highest card first.
        cardsInUse.Sort(PokerCard.RankComparison);
        cardsNotInUse.Sort(PokerCard.RankComparison);
        // In a straight from the ace (A 2 3 4 5) the ace counts low, so it goes below the two.
        if ((Type == PokerHandTypes.Straight || Type == PokerHandTypes.StraightFlush) && cardsInUse[0].Rank == PokerCardRanks.Two && cardsInUse[4].Rank == PokerCardRanks.Ace)
        {
            // Example: 2 3 4 5 A becomes A 2 3 4 5, so the top card read in a tie is the five and
            // this straight loses to 2 3 4 5 6.
            cardsInUse.Insert(0, cardsInUse[4]);
            cardsInUse.RemoveAt(5);
        }
    }

    /// <summary>
    /// The ace that ends a sorted 2 3 4 5 A, the straight from the ace.
    /// </summary>
    private bool IsAceAfterFive(int i)
    {
        return Cards[i - 1].Rank == PokerCardRanks.Five && Cards[i].Rank == PokerCardRanks.Ace;
    }

    public int CompareHand(PokerHand otherHand)
    {
        if (Type != otherHand.Type)
        {
            // Positive when this hand's type ranks higher by enum value; CreateBestHand treats a
            // larger result as the better hand.
            return (int)Type - (int)otherHand.Type;
        }
        return CompareInUseThenNotInUse(otherHand);
    }
    
    public static PokerHand CreateBestHand(List<PokerCard> holeCards, List<PokerCard> communityCards)
    {
        PokerHand bestHand = null;

        // With three or fewer community cards there is nothing to choose, so all cards form the
        // one hand.
        if (communityCards.Count <= 3)
        {
            bestHand = new PokerHand();
            bestHand.AddCards(holeCards);
            bestHand.AddCards(communityCards);
            bestHand.CalculateHand();
            return bestHand;
        }

        List<PokerCard> cards = new List<PokerCard>();
        cards.AddRange(holeCards);
        cards.AddRange(communityCards);
        // Each combination is scored on its own; only a strictly better one replaces bestHand, so
        // of equal hands the first found is kept.
        var combinations = CardCominationFinder.GetPermutations(cards, 5);
        foreach (var cardCombination in combinations)
        {
            PokerHand comparedHand = new PokerHand();
            comparedHand.AddCards(cardCombination);
            comparedHand.CalculateHand();
            if (bestHand == null || bestHand.CompareHand(comparedHand) < 0)
            {
                bestHand = comparedHand;
            }
        }

        // Stays null if the finder yields no combinations.
        return bestHand;
    }

    /// <summary>
    /// Order matters: a straight flush also passes the flush and straight checks, and a full house
    /// also holds three of a kind, so the stronger hands are tried first. Only the check that
    /// succeeds leaves cards in the lists.
    /// </summary>
    private void CheckForHands()
    {
        if (CheckForStraightFlush())
        {
            Type = PokerHandTypes.StraightFlush;
        }
        else if (CheckForFourOfAKind())
        {
            Type = PokerHandTypes.FourOfAKind;
        }
        else if (CheckForFullHouse())
        {
            Type = PokerHandTypes.FullHouse;
        }
        else if (CheckForFlush())
        {
            Type = PokerHandTypes.Flush;
        }
        else if (CheckForStraight())
        {
            Type = PokerHandTypes.Straight;
        }
        else if (CheckForThreeOfAKind())
        {
            Type = PokerHandTypes.ThreeOfAKind;
        }
        else if (CheckForTwoPair())
        {
            Type = PokerHandTypes.TwoPairs;
        }
        else if (CheckForOnePair())
        {
            Type = PokerHandTypes.OnePair;
        }
        else
        {
            Type = PokerHandTypes.NoPair;
            cardsInUse.AddRange(Cards);
        }
    }

    private bool CheckForStraightFlush()
    {
        if (Cards.Count < 5)
        {
            return false;
        }
        for (int i = 1; i < Cards.Count; i++)
        {
            if (Cards[0].Suit != Cards[i].Suit)
            {
                return false;
            }
            // A step of one in RankNumber continues the run; the ace after a five is allowed so 2
            // 3 4 5 A counts.
            if (Cards[i - 1].RankNumber != Cards[i].RankNumber - 1 && !IsAceAfterFive(i))
            {
                return false;
            }
        }
        cardsInUse.AddRange(Cards);
        return true;
    }

    private bool CheckForFourOfAKind()
    {
        if (Cards.Count < 4)
        {
            return false;
        }
        if (Cards.Count == 4)
        {
            // In sorted order first equal to fourth means all four match.
            bool isFourOfAKind = Cards[0].Rank == Cards[3].Rank;
            if (isFourOfAKind)
            {
                cardsInUse.AddRange(Cards);
            }
            return isFourOfAKind;
        }
        // Four of a kind in five sorted cards sits either at the low end with the kicker last, or
        // at the high end with the kicker first.
        if (Cards[0].Rank == Cards[3].Rank)
        {
            cardsInUse.AddRange(Cards, 0, 4);
            cardsNotInUse.Add(Cards[4]);
            return true;
        }
        if (Cards[1].Rank == Cards[4].Rank)
        {
            cardsInUse.AddRange(Cards, 1, 4);
            cardsNotInUse.Add(Cards[0]);
            return true;
        }
        return false;
    }

    private bool CheckForFullHouse()
    {
        if (Cards.Count < 5)
        {
            return false;
        }
        // Example: 6 6 6 J J takes the first branch; 6 6 J J J takes the second. The trips go in
        // use so they decide a tie before the pair.
        if (Cards[0].Rank == Cards[1].Rank && Cards[1].Rank == Cards[2].Rank && Cards[3].Rank == Cards[4].Rank)
        {
            cardsInUse.AddRange(Cards, 0, 3);
            cardsNotInUse.AddRange(Cards, 3, 2);
            return true;
        }
        else if (Cards[0].Rank == Cards[1].Rank && Cards[2].Rank == Cards[3].Rank && Cards[3].Rank == Cards[4].Rank)
        {
            cardsInUse.AddRange(Cards, 2, 3);
            cardsNotInUse.AddRange(Cards, 0, 2);
            return true;
        }
        return false;
    }

    private bool CheckForFlush()
    {
        if (Cards.Count < 5)
        {
            return false;
        }
        for (int i = 1; i < Cards.Count; i++)
        {
            if (Cards[i - 1].Suit != Cards[i].Suit)
            {
                return false;
            }
        }
        cardsInUse.AddRange(Cards);
        return true;
    }

    private bool CheckForStraight()
    {
        if (Cards.Count < 5)
        {
            return false;
        }
        for (int i = 1; i < Cards.Count; i++)
        {
            if (Cards[i - 1].RankNumber != Cards[i].RankNumber - 1 && !IsAceAfterFive(i))
            {
                return false;
            }
        }
        cardsInUse.AddRange(Cards);
        return true;
    }

    private bool CheckForThreeOfAKind()
    {
        if (Cards.Count < 3)
        {
            return false;
        }
        // Index where the current run of equal ranks starts; it moves on each rank change.
        int pairStartIndex = 0;
        for (int i = 1; i < Cards.Count; i++)
        {
            // The run reached three cards, so the search stops with pairStartIndex on the trips.
            if (i == pairStartIndex + 3)
            {
                break;
            }
            if (Cards[i].Rank != Cards[i - 1].Rank)
            {
                pairStartIndex = i;
                // A run starting after index 2 ends the search with false.
                if (pairStartIndex > 2)
                {
                    return false;
                }
            }
        }
        // Rejects a run that starts late but ends with the cards, e.g. 4 4 7 8 8 has
        // pairStartIndex 3 after the loop.
        if (Cards.Count - pairStartIndex < 3)
        {
            return false;
        }
        // Example: 4 7 7 7 9 gives pairStartIndex 1, so 7 7 7 are in use and 4 and 9 are kickers.
        cardsInUse.AddRange(Cards, pairStartIndex, 3);
        cardsNotInUse.AddRange(Cards, 0, pairStartIndex);
        cardsNotInUse.AddRange(Cards, pairStartIndex + 3, Cards.Count - pairStartIndex - 3);
        return true;
    }

    private bool CheckForTwoPair()
    {
        if (Cards.Count < 4)
        {
            return false;
        }
        int pairsFound = 0;
        for (int i = 0; i < Cards.Count; i++)
        {
            for (int j = i + 1; j < Cards.Count; j++)
            {
                if (Cards[i].Rank == Cards[j].Rank)
                {
                    pairsFound++;
                    cardsInUse.Add(Cards[i]);
                    cardsInUse.Add(Cards[j]);
                    // Jumping i to the pair's second card, then the loop's i++, stops a card
                    // joining two pairs. Example: 3 3 8 8 K pairs index 0 with 1, then 2 with 3,
                    // then finds nothing for the king.
                    i = j;
                    break;
                }
            }
        }
        if (pairsFound == 2)
        {
            if (Cards.Count == 5)
            {
                // The kicker is the one card in neither pair; a four-card hand has none.
                cardsNotInUse.Add(Cards.Find(c => !cardsInUse.Contains(c)));
            }
            return true;
        }
        // Pairs are added during the scan, so a failed check must remove them before the later
        // checks run.
        cardsInUse.Clear();
        return false;
    }

    private bool CheckForOnePair()
    {
        if (Cards.Count < 2)
        {
            return false;
        }
        for (int i = 0; i < Cards.Count - 1; i++)
        {
            if (Cards[i].Rank == Cards[i + 1].Rank)
            {
                // The first adjacent equal ranks form the pair; the cards before and after it are
                // kickers.
                cardsInUse.AddRange(Cards, i, 2);
                cardsNotInUse.AddRange(Cards, 0, i);
                cardsNotInUse.AddRange(Cards, i + 2, Cards.Count - 2 - i);
                return true;
            }
        }
        return false;
    }

    private int CompareCardsInUse(PokerHand otherHand)
    {
        // Only reached with equal Types; compares from the highest card down and returns the
        // rank-number gap, e.g. a pair of nines against a pair of sevens gives 2.
        for (int i = cardsInUse.Count - 1; i >= 0 ; i--)
        {
            if (cardsInUse[i].Rank != otherHand.cardsInUse[i].Rank)
            {
                return cardsInUse[i].RankNumber - otherHand.cardsInUse[i].RankNumber;
            }
        }
        return 0;
    }

    private int CompareCardsNotInUse(PokerHand otherHand)
    {
        for (int i = cardsNotInUse.Count - 1; i >= 0; i--)
        {
            if (cardsNotInUse[i].Rank != otherHand.cardsNotInUse[i].Rank)
            {
                return cardsNotInUse[i].RankNumber - otherHand.cardsNotInUse[i].RankNumber;
            }
        }
        return 0;
    }

    /// <summary>
    /// In-use cards decide first, so a higher pair wins whatever the kickers are.
    /// </summary>
    private int CompareInUseThenNotInUse(PokerHand otherHand)
    {
        int comparisonResult;
        comparisonResult = CompareCardsInUse(otherHand);
        if (comparisonResult != 0)
        {
            return comparisonResult;
        }
        return CompareCardsNotInUse(otherHand);
    }
}
