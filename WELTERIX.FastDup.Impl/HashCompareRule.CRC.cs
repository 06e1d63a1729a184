/*
 * Computes a CRC-32 over a file's whole content.
 */
using System.IO;
using WELTERIX.Common.Utils.Objects;
using WELTERIX.FastDup.Impl.FileSystem;

/////////////////////////////////////////////////////////////////////////

sealed partial class HashCompareRule
{
    /////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Checksum of the whole file.
    /// </summary>
    private static int CalculateCRC(EFFileInfo obj)
    {
        // A missing or locked file throws here, and the exception is not caught in this method.
        using (var stream = File.OpenRead(obj.Path))
        {
            // The whole file is read, so the cost grows with its size.
            return Crc32.Compute(stream);
        }
    }

    /////////////////////////////////////////////////////////////////////////
}
