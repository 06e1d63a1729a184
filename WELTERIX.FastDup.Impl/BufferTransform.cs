/////////////////////////////////////////////////////////////////////////

static class BufferTransform
{
    /////////////////////////////////////////////////////////////////////////

    public static byte[] Transform(byte[] key, byte[] plainData)
    {
        byte k0 = key[1];
        int nLength = plainData.Length;
        // + binds tighter than ^, so k1 is (length + 11) XOR (key[1] + 7), cut to a byte. The key
        // must hold at least three bytes.
        byte k1 = (byte) (nLength + 11 ^ k0 + 7);
        uint md = (uint) (key[0] | (key[2] << 8)) + (uint) (k1 << 3);
        ushort rnd = 0;

        for (int i = 0; i < nLength; i++)
        {
            // A new 16-bit value is drawn from the linear congruential state every two bytes. Its
            // low byte is used first, and its high byte after the shift.
            if ((i & 0x1) == 0)
            {
                md = md * 214013 + 2531011;
                rnd = (ushort) (md >> 16);
            }

            byte rand = (byte) rnd;
            rnd >>= 8;

            byte plainByte = plainData[i];
            plainData[i] = (byte) (plainByte ^ k0 ^ k1 + 3 ^ rand);
            // The array is changed in place and returned. k1 takes the input byte read before it
            // is overwritten, so each output byte depends on the previous input byte.
            k1 = plainByte;
        }
        return plainData;
    }

    /////////////////////////////////////////////////////////////////////////
}
