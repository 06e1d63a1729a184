/*
 * Computes the standard CRC-32 of a byte array or a stream, using a 256-entry lookup table built
 * once.
 */
using System.IO;

namespace WELTERIX.Common.Utils.Objects
{
    /// <summary>
    /// The CRC-32 checksum (polynomial 0xEDB88320), returned as an int.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] Table = CreateTable();

        public static int Compute(byte[] data)
        {
            // A null array throws. Empty data gives 0, and ASCII "123456789" gives 0xCBF43926,
            // which as an int is -873187034.
            return (int)~Append(0xFFFFFFFF, data, data.Length);
        }

        public static int Compute(Stream stream)
        {
            // The stream is read from its current position to its end and is not rewound.
            var buffer = new byte[65536];
            uint crc = 0xFFFFFFFF;
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                crc = Append(crc, buffer, read);
            }
            return (int)~crc;
        }

        private static uint Append(uint crc, byte[] data, int count)
        {
            for (var i = 0; i < count; i++)
            {
                // The low byte of the running CRC, XORed with the input byte, picks the table
                // entry.
                crc = Table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    // This is the reflected form: shift right, and XOR the polynomial whenever a 1
                    // bit drops out.
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
