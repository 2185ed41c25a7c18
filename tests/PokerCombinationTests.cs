using System.Collections.Generic;
using System.Linq;
using Xunit;

public class PokerCombinationTests
{
	[Fact]
	public void BestHandSearchSeesEveryFiveOfSevenCardsOnce()
	{
		var cards = Enumerable.Range(0, 7).ToList();

		var combos = CardCominationFinder.GetPermutations(cards, 5).ToList();

		Assert.Equal(21, combos.Count);
		Assert.All(combos, c => Assert.Equal(5, c.Distinct().Count()));
		Assert.Equal(21, combos.Select(c => string.Join(",", c.OrderBy(x => x))).Distinct().Count());
	}
}
