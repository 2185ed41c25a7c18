/*
 * Yields every way to choose count items from items, each as a new list in the original order, so
 * [A,B,C] with count 2 gives [A,B], [A,C], [B,C].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class CardCominationFinder
{
	public static IEnumerable<List<T>> GetPermutations<T>(List<T> items, int count)
	{
		int i = 0;
		foreach (var item in items)
		{
			if (count == 1)
			{
				yield return new List<T> { item };
			}
			else
			{
				var newList = new List<T>(items);
				// remove all the items until the current index

				newList.RemoveRange(0, i + 1);
				
				foreach (var result in GetPermutations(newList, count - 1))
				{
					var combination = new List<T> { item };
					combination.AddRange(result);
					yield return combination;
				}
			}
			
			++i;
		}
	}
}
