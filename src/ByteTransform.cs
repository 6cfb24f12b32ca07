/// <summary>
/// Rewrites data in place and returns the same array. A linear congruential state is seeded from
/// key bytes 0 and 2 and the length, and each step yields two mask bytes. Each output byte mixes
/// its mask with key byte 1 and the previous input byte.
/// </summary>
static class ByteTransform
{
    public static byte[] Transform(byte[] key, byte[] data)
    {
        byte keyByte = key[1];
        int length = data.Length;
        // Addition binds before XOR, so a length of 5 and a key byte of 0 give 16 ^ 7 = 23.
        byte previous = (byte)(length + 11 ^ keyByte + 7);
        uint state = (key[0] | (uint)key[2] << 8) + ((uint)previous << 3);

        ushort randomBits = 0;

        for (int i = 0; i < length; i++)
        {
            if ((i & 1) == 0)
            {
                state = state * 214013 + 2531011;
                randomBits = (ushort)(state >> 16);
            }

            byte mask = (byte)randomBits;
            randomBits >>= 8;

            byte current = data[i];
            data[i] = (byte)(current ^ keyByte ^ (previous + 3) ^ mask);

            previous = current;
        }
        return data;
    }
}
