// Stand-in for UnityEngine.Mathf: the engine's float maths helpers, with their real results.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		/// <summary>The smallest float above zero, as the engine gives it with denormals on.</summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		/// <summary>1 for zero or above, -1 below zero.</summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		/// <summary>Halves go to the even neighbour (2.5 gives 2), as in the engine.</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		/// <summary>Halves go to the even neighbour (2.5 gives 2), as in the engine.</summary>
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f)
				return 0f;
			if (value > 1f)
				return 1f;
			return value;
		}

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }

		public static float InverseLerp(float a, float b, float value)
		{
			if (a != b)
				return Clamp01((value - a) / (b - a));
			return 0f;
		}

		/// <summary>Hermite ease between from and to, t clamped to 0..1.</summary>
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(0.000001f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}

		/// <summary>Wraps t into 0..length (never negative).</summary>
		public static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Abs(t - length);
		}

		#region Perlin noise

		/// <summary>
		/// The table built here is not the engine's, so PerlinNoise gives values of its own that
		/// need not match Unity's at the same point.
		/// </summary>
		private static readonly int[] perm = BuildPermutation();

		private static int[] BuildPermutation()
		{
			// A fixed shuffle, so the noise is the same on every run.
			var table = new int[256];
			for (int i = 0; i < 256; i++)
				table[i] = i;
			var random = new System.Random(1);
			for (int i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				int swap = table[i];
				table[i] = table[j];
				table[j] = swap;
			}
			var doubled = new int[512];
			for (int i = 0; i < 512; i++)
				doubled[i] = table[i & 255];
			return doubled;
		}

		private static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

		private static float Gradient(int hash, float x, float y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		/// <summary>Smooth 2D gradient noise, mostly in 0..1; the same point always gives the same value.</summary>
		public static float PerlinNoise(float x, float y)
		{
			float fx = Floor(x);
			float fy = Floor(y);
			int xi = (int)((long)fx & 255);
			int yi = (int)((long)fy & 255);
			x -= fx;
			y -= fy;
			float u = Fade(x);
			float v = Fade(y);
			int aa = perm[perm[xi] + yi];
			int ab = perm[perm[xi] + yi + 1];
			int ba = perm[perm[xi + 1] + yi];
			int bb = perm[perm[xi + 1] + yi + 1];
			float x1 = LerpUnclamped(Gradient(aa, x, y), Gradient(ba, x - 1f, y), u);
			float x2 = LerpUnclamped(Gradient(ab, x, y - 1f), Gradient(bb, x - 1f, y - 1f), u);
			return (LerpUnclamped(x1, x2, v) + 1f) * 0.5f;
		}

		#endregion
	}
}
