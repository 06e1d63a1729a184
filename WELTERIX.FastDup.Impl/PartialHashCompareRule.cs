/*
 * Orders and groups files by a partial checksum kept in each file's custom properties, after the
 * files have been split by size. Compare computes both hashes through CalculateHash, so each
 * file's checksum is computed once and then read from the cache.
 */
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed partial class PartialHashCompareRule : EFCompareRule
{
    /////////////////////////////////////////////////////////////////////////

    public PartialHashCompareRule()
        : base(EFCompareRuleType.RegEx, (int)EFCompareRulesPriority.QuickHash)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFCompareRuleType DependsOn
    {
        // Files are split by size first, so these checksums are compared only among files of equal
        // length.
        get { return EFCompareRuleType.Size; }
    }

    /// <summary>
    /// Same caching as the full checksum, but under its own property key, so partial and full
    /// values never overwrite each other.
    /// </summary>
    public override int CalculateHash(EFFileInfo obj)
    {
        // Zero-length files hash to 0 without computing a checksum or adding a cache entry.
        if (obj.Size == 0)
        {
            return 0;
        }

        object res;
        if (obj.CustomProperties.TryGetValue(EncodedStringTable.ResolveString(1609287433), out res))
        {
            return (int) res;
        }
        int crc = CalculatePartialCRC(obj);
        // This runs only after TryGetValue missed, so Add never meets an existing key.
        obj.CustomProperties.Add(EncodedStringTable.ResolveString(1609287433), crc);
        return crc;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        int crc1 = CalculateHash(obj1);
        int crc2 = CalculateHash(obj2);

        // Equal checksums return 0 even when contents differ, so a match here does not prove two
        // files identical.
        if (crc1 < crc2)
            return -1;
        if (crc1 > crc2)
            return +1;

        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
