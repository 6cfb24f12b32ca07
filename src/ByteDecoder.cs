/// <summary>
/// Decodes data in place by XORing each byte with key[1], the previous encoded byte plus 3, and a
/// linear congruential keystream seeded from key[0], key[2] and the length.
/// </summary>
internal static class ByteDecoder
{
	public static byte[] Decrypt(byte[] key, byte[] data)
	{
		byte seed = key[1];
		int length = data.Length;
		byte previous = (byte)(length + 11 ^ seed + 7);
		uint state = (key[0] | (uint)key[2] << 8) + ((uint)previous << 3);
		ushort random = 0;
		for (int i = 0; i < length; i++)
		{
			if ((i & 1) == 0)
			{
				state = state * 214013u + 2531011u;
				random = (ushort)(state >> 16);
			}
			byte mask = (byte)random;
			random >>= 8;
			byte current = data[i];
			data[i] = (byte)(current ^ seed ^ (previous + 3) ^ mask);
			previous = current;
		}
		return data;
	}
}
