using System.IO;
using WELTERIX.Common.Utils.Objects;
using WELTERIX.FastDup.Impl.FileSystem;

/////////////////////////////////////////////////////////////////////////////

sealed partial class ContentCompareRule
{
    /////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Checksum of the file's header bytes, which the small-file cache keeps for Compare as well.
    /// </summary>
    private int CalculateCRC(EFFileInfo obj)
    {
        return Crc32.Compute(FileCache.LoadFileHeader(obj));
    }

    private static int CompareStreams(byte[] data1, byte[] data2)
    {
        return CompareBytes(data1, data1.Length, data2, data2.Length);
    }

    /// <summary>
    /// Reads both streams block by block into _buffer1 and _buffer2; the first differing byte
    /// decides, and a stream that ends first is the smaller.
    /// </summary>
    private int CompareStreams(Stream stream1, Stream stream2)
    {
        while (true)
        {
            int read1 = ReadBlock(stream1, _buffer1);
            int read2 = ReadBlock(stream2, _buffer2);
            int res = CompareBytes(_buffer1, read1, _buffer2, read2);
            if (res != 0 || read1 == 0)
                return res;
        }
    }

    private static int CompareBytes(byte[] data1, int length1, byte[] data2, int length2)
    {
        int length = length1 < length2 ? length1 : length2;
        for (int i = 0; i < length; i++)
        {
            if (data1[i] != data2[i])
                return data1[i] - data2[i];
        }
        return length1 - length2;
    }

    /// <summary>
    /// Fills the buffer unless the stream ends first; returns the count read.
    /// </summary>
    private static int ReadBlock(Stream stream, byte[] buffer)
    {
        int count = 0;
        int read;
        while (count < buffer.Length && (read = stream.Read(buffer, count, buffer.Length - count)) > 0)
            count += read;
        return count;
    }

    /////////////////////////////////////////////////////////////////////////
}
