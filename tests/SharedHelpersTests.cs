/*
 * These tests check two kinds of shared extension helpers. TryGetValue on a LitJson row returns
 * false for a missing key, a null cell or text that does not parse, leaving the type's default; it
 * converts numeric and TRUE text. Randomize returns a new shuffled list and leaves its source
 * alone, while PopRandomItem removes what it returns.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Xunit;

public class SharedHelpersTests
{
	[Fact]
	public void SheetCellsReadAbsentNullAndNumericText()
	{
		var row = JsonMapper.ToObject("{\"id\":\"a\",\"empty\":null,\"count\":\"12\",\"rate\":\"2.5\",\"flag\":\"TRUE\",\"word\":\"x\"}");

		Assert.False(row.TryGetValue("missing", out string s));
		Assert.Null(s);
		Assert.False(row.TryGetValue("empty", out int n));
		Assert.Equal(0, n);
		Assert.True(row.TryGetValue("count", out n));
		Assert.Equal(12, n);
		Assert.True(row.TryGetValue("rate", out float f));
		Assert.Equal(2.5f, f);
		Assert.True(row.TryGetValue("flag", out bool b));
		Assert.True(b);
		Assert.False(row.TryGetValue("word", out n));
	}

	[Fact]
	public void RandomizeShufflesACopyAndPopRandomItemRemovesWhatItReturns()
	{
		var items = Enumerable.Range(0, 50).ToList();

		var shuffled = items.Randomize();
		// Removing from the shuffled list shows it is a separate list from items.
		shuffled.RemoveAt(0);

		Assert.Equal(Enumerable.Range(0, 50), items);
		Assert.Equal(49, shuffled.Count);

		var popped = items.PopRandomItem();
		Assert.Equal(49, items.Count);
		Assert.DoesNotContain(popped, items);
	}
}
