/*
 * Assign-if-changed helpers: each stores the new value and returns true only when it differs from
 * the current one, so callers can react just to real changes.
 */
using System;
using UnityEngine;

namespace SVGImporter.Utils
{
	public static class SVGPropertyUtility 
	{
		public static bool SetColor(ref Color currentValue, Color newValue)
		{
			// Compares channels exactly, so even a tiny difference counts as a change.
			if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a)
				return false;

			currentValue = newValue;
			return true;
		}
			
		public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
		{
			if (currentValue.Equals(newValue))
				return false;

			currentValue = newValue;
			return true;
		}

		public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
		{
			// Null to null is no change; null to non-null and non-null to null both assign and
			// return true, and otherwise the current value's Equals decides.
			if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
				return false;

			currentValue = newValue;
			return true;
		}
	}
}
