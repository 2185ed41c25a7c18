// Stands in for nothing of the engine: the CRC-32 the stand-in uses for Animator.StringToHash and PNG chunks.
namespace UnityEngine
{
	internal static class StandInChecksum
	{
		private static readonly uint[] table = BuildTable();

		private static uint[] BuildTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				t[n] = c;
			}
			return t;
		}

		public static uint Update(uint crc, byte[] data, int offset, int count)
		{
			uint c = crc ^ 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
			{
				c = table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			}
			return c ^ 0xFFFFFFFFu;
		}

		public static uint Compute(byte[] data)
		{
			return Update(0u, data, 0, data.Length);
		}
	}
}
