// Stand-in for UnityEngine.Color32: the engine's RGBA colour in bytes (0..255), converting to and from Color.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color32 : IEquatable<Color32>
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>Each channel clamped to 0..1 and rounded to the nearest of 256 steps.</summary>
		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		private static byte ToByte(float channel)
		{
			return (byte)Mathf.Round(Mathf.Clamp01(channel) * 255f);
		}

		public bool Equals(Color32 other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
		public override bool Equals(object other) { return other is Color32 c && Equals(c); }
		public override int GetHashCode() { return r | (g << 8) | (b << 16) | (a << 24); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}
}
