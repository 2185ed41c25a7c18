// Stand-in for UnityEngine.Random: the engine's shared random number source (xorshift128), with its ranges.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static uint s0, s1, s2, s3;

		static Random()
		{
			Seed(unchecked((int)(DateTime.UtcNow.Ticks ^ Environment.TickCount64)));
		}

		private static void Seed(int seed)
		{
			unchecked
			{
				s0 = (uint)seed;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		private static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>A float in 0..1, both ends included.</summary>
		public static float value
		{
			get { return (Next() & 0x7FFFFFu) / 8388607f; }
		}

		/// <summary>A float from min to max, both ends included.</summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			float result = t * maxInclusive + (1f - t) * minInclusive;
			float low = Math.Min(minInclusive, maxInclusive);
			float high = Math.Max(minInclusive, maxInclusive);
			return result < low ? low : (result > high ? high : result);
		}

		/// <summary>
		/// An int from min up to but not including max. Equal bounds give min; with max below min the
		/// result lies above max, up to and including min, as in the engine.
		/// </summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
				return (int)(minInclusive + Next() % (uint)((long)maxExclusive - minInclusive));
			if (minInclusive > maxExclusive)
				return (int)(minInclusive - Next() % (uint)((long)minInclusive - maxExclusive));
			return minInclusive;
		}

		/// <summary>A point spread evenly over the disc of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * Mathf.PI * 2f;
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}

		/// <summary>A point spread evenly through the ball of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get { return OnUnitSphere() * (float)Math.Cbrt(value); }
		}

		private static Vector3 OnUnitSphere()
		{
			float z = Range(-1f, 1f);
			float angle = value * Mathf.PI * 2f;
			float ring = Mathf.Sqrt(Math.Max(0f, 1f - z * z));
			return new Vector3(Mathf.Cos(angle) * ring, Mathf.Sin(angle) * ring, z);
		}
	}
}
