/*
 * Reports whether a given action is one of the targets of a delegate. It scans the delegate's
 * invocation list. Four overloads cover actions with zero to three parameters, and a null argument
 * on either side gives false.
 */
using System; 

namespace SVGImporter.Utils
{
	public static class SVGDeleagate 
	{
		public static bool IsRegistered(Delegate source, Action compare)
		{
			if (source == null || compare == null)
				return false;

			// A single-target delegate yields a one-item list, so plain and multicast delegates go
			// through the same loop.
			Delegate[] checkObjects = source.GetInvocationList ();
			if (checkObjects == null || checkObjects.Length == 0)
				return false;

			for (int i = 0; i < checkObjects.Length; i++) {
				// Delegate equality compares method and target rather than reference, so a
				// separately created delegate for the same method and object still matches.
				if (checkObjects [i] == (Delegate)compare)
					return true;
			}
			return false;
		}

		public static bool IsRegistered<T>(Delegate source, Action<T> compare)
		{
			if (source == null || compare == null)
				return false;

			Delegate[] checkObjects = source.GetInvocationList ();
			if (checkObjects == null || checkObjects.Length == 0)
				return false;

			for (int i = 0; i < checkObjects.Length; i++) {
				if (checkObjects [i] == (Delegate)compare)
					return true;
			}
			return false;
		}

		public static bool IsRegistered<T1, T2>(Delegate source, Action<T1, T2> compare)
		{
			if (source == null || compare == null)
				return false;

			Delegate[] checkObjects = source.GetInvocationList ();
			if (checkObjects == null || checkObjects.Length == 0)
				return false;

			for (int i = 0; i < checkObjects.Length; i++) {
				if (checkObjects [i] == (Delegate)compare)
					return true;
			}
			return false;
		}

		public static bool IsRegistered<T1, T2, T3>(Delegate source, Action<T1, T2, T3> compare)
		{
			if (source == null || compare == null)
				return false;

			Delegate[] checkObjects = source.GetInvocationList ();
			if (checkObjects == null || checkObjects.Length == 0)
				return false;

			for (int i = 0; i < checkObjects.Length; i++) {
				if (checkObjects [i] == (Delegate)compare)
					return true;
			}
			return false;
		}
	}
}
