using WELTERIX.Common.Utils.Objects;
using WELTERIX.FastDup.Impl.FileSystem;

/////////////////////////////////////////////////////////////////////////

sealed partial class PartialHashCompareRule
{
    /////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Checksum of the file's first bytes, as the small-file cache holds them.
    /// </summary>
    private int CalculatePartialCRC(EFFileInfo obj)
    {
        return Crc32.Compute(FileCache.LoadFileHeader(obj));
    }

    /////////////////////////////////////////////////////////////////////////
}
