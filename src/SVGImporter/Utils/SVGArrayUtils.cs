/*
 * Fills a new array of the given length with one value; reference types share one instance.
 */
using UnityEngine;

namespace SVGImporter.Utils
{
	public class SVGArrayUtils
	{
		public static T[] CreatePreinitializedArray<T>(T value, int length) 
		{
            T[] items = new T[length];
            for (int i = 0; i < length; i++)
            {
                items[i] = value;
            }
            return items;
        }
	}
}
