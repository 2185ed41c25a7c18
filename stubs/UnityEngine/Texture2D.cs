// Stands in for the engine's Texture2D: holds its size, its pixels when set, and the image bytes it was loaded from; no GPU upload.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture2D : Texture
	{
		/// <summary>The size of a blank placeholder texture.</summary>
		internal const int PlaceholderSize = 100;

		private Color[] pixels;
		private byte[] imageBytes;

		/// <summary>A blank placeholder texture.</summary>
		public Texture2D() : this(PlaceholderSize, PlaceholderSize)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
			: this(width, height, textureFormat, mipChain, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			format = textureFormat;
			mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1;
		}

		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		public override int width
		{
			get { return m_Width; }
			set { throw new InvalidOperationException("Can't set the width of a Texture2D; use Reinitialize."); }
		}

		public override int height
		{
			get { return m_Height; }
			set { throw new InvalidOperationException("Can't set the height of a Texture2D; use Reinitialize."); }
		}

		public bool Reinitialize(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			pixels = null;
			imageBytes = null;
			return true;
		}

		public bool Resize(int width, int height)
		{
			return Reinitialize(width, height);
		}

		public Color GetPixel(int x, int y)
		{
			if (pixels == null || m_Width == 0 || m_Height == 0)
			{
				return BlankColor();
			}
			// Unity clamps or repeats an out-of-range coordinate according to the texture's wrap
			// mode; this stub always clamps.
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return;
			}
			EnsurePixels();
			pixels[y * m_Width + x] = color;
			imageBytes = null;
		}

		public Color[] GetPixels()
		{
			EnsurePixels();
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < m_Width * m_Height)
			{
				throw new ArgumentException("Texture2D.SetPixels: the array is too small for the texture.");
			}
			EnsurePixels();
			Array.Copy(colors, pixels, pixels.Length);
			imageBytes = null;
		}

		/// <summary>
		/// These Apply overloads are empty in this stub, while Unity uploads the changed pixels to
		/// the GPU. Passing true for makeNoLongerReadable also leaves the texture readable here.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>Nothing is rendered, so the screen read is blank: the area is set to opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			if (w <= 0 || h <= 0)
			{
				return;
			}
			EnsurePixels();
			var black = new Color(0f, 0f, 0f, 1f);
			for (int y = Math.Max(0, destY); y < Math.Min(m_Height, destY + h); y++)
			{
				for (int x = Math.Max(0, destX); x < Math.Min(m_Width, destX + w); x++)
				{
					pixels[y * m_Width + x] = black;
				}
			}
			imageBytes = null;
		}

		/// <summary>Keeps the bytes and takes the size from a PNG or JPEG header; other data is refused.</summary>
		public bool LoadImage(byte[] data)
		{
			return LoadImage(data, false);
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			// markNonReadable is ignored here, so the texture stays readable after loading.
			int w, h;
			if (data == null || !ReadImageSize(data, out w, out h))
			{
				return false;
			}
			m_Width = w;
			m_Height = h;
			// Unlike Unity, which decodes the image into its pixels, this stub keeps no pixels.
			// GetPixel then gives the blank color until pixels are set.
			pixels = null;
			imageBytes = (byte[])data.Clone();
			return true;
		}

		/// <summary>The loaded PNG bytes if unchanged since loading, else a PNG made from the pixels.</summary>
		public byte[] EncodeToPNG()
		{
			if (imageBytes != null && IsPng(imageBytes))
			{
				return (byte[])imageBytes.Clone();
			}
			return EncodePng();
		}

		public byte[] EncodeToJPG()
		{
			return EncodeToJPG(75);
		}

		/// <summary>The loaded JPEG bytes if unchanged since loading; otherwise the stand-in has no JPEG coder and gives the PNG encoding.</summary>
		public byte[] EncodeToJPG(int quality)
		{
			if (imageBytes != null && IsJpeg(imageBytes))
			{
				return (byte[])imageBytes.Clone();
			}
			return EncodeToPNG();
		}

		private Color BlankColor()
		{
			return format == TextureFormat.RGB24 ? new Color(0f, 0f, 0f, 1f) : new Color(0f, 0f, 0f, 0f);
		}

		private void EnsurePixels()
		{
			if (pixels == null || pixels.Length != m_Width * m_Height)
			{
				pixels = new Color[m_Width * m_Height];
				var blank = BlankColor();
				if (blank.a != 0f)
				{
					for (int i = 0; i < pixels.Length; i++)
					{
						pixels[i] = blank;
					}
				}
			}
		}

		private static bool IsPng(byte[] d)
		{
			return d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47
				&& d[4] == 0x0D && d[5] == 0x0A && d[6] == 0x1A && d[7] == 0x0A;
		}

		private static bool IsJpeg(byte[] d)
		{
			return d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8;
		}

		private static bool ReadImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (IsPng(d))
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (IsJpeg(d))
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF)
					{
						i++;
						continue;
					}
					byte marker = d[i + 1];
					if (marker == 0xFF)
					{
						i++;
						continue;
					}
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
					{
						i += 2;
						continue;
					}
					int segmentLength = (d[i + 2] << 8) | d[i + 3];
					bool isFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
					if (isFrame)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + segmentLength;
				}
			}
			return false;
		}

		private byte[] EncodePng()
		{
			int w = Math.Max(1, m_Width);
			int h = Math.Max(1, m_Height);
			var blank = BlankColor();
			byte[] raw;
			using (var rawStream = new MemoryStream())
			{
				using (var z = new ZLibStream(rawStream, CompressionLevel.Fastest, true))
				{
					var row = new byte[1 + w * 4];
					// PNG rows run top to bottom; texture rows run bottom to top.
					for (int y = h - 1; y >= 0; y--)
					{
						row[0] = 0;
						for (int x = 0; x < w; x++)
						{
							Color c = (pixels != null && x < m_Width && y < m_Height) ? pixels[y * m_Width + x] : blank;
							int o = 1 + x * 4;
							row[o] = ToByte(c.r);
							row[o + 1] = ToByte(c.g);
							row[o + 2] = ToByte(c.b);
							row[o + 3] = ToByte(c.a);
						}
						z.Write(row, 0, row.Length);
					}
				}
				raw = rawStream.ToArray();
			}

			using (var png = new MemoryStream())
			{
				png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
				var header = new byte[13];
				WriteBigEndian(header, 0, w);
				WriteBigEndian(header, 4, h);
				header[8] = 8;
				header[9] = 6;
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", raw);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		private static byte ToByte(float v)
		{
			return (byte)Math.Round(Mathf.Clamp01(v) * 255f);
		}

		private static void WriteBigEndian(byte[] b, int offset, int value)
		{
			b[offset] = (byte)(value >> 24);
			b[offset + 1] = (byte)(value >> 16);
			b[offset + 2] = (byte)(value >> 8);
			b[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			var lengthBytes = new byte[4];
			WriteBigEndian(lengthBytes, 0, data.Length);
			s.Write(lengthBytes, 0, 4);
			var typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
			{
				typeAndData[i] = (byte)type[i];
			}
			Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
			s.Write(typeAndData, 0, typeAndData.Length);
			var crcBytes = new byte[4];
			WriteBigEndian(crcBytes, 0, unchecked((int)StandInChecksum.Compute(typeAndData)));
			s.Write(crcBytes, 0, 4);
		}
	}
}
