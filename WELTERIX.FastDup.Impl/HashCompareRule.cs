/*
 * Compare rule that matches files by a CRC of their contents. The CRC is computed by CalculateCRC
 * and cached in each file's CustomProperties. The rule declares a dependency on the size rule, so
 * DuplicateSearch adds a size rule to any chain that lacks one.
 */
using WELTERIX.Common.Utils.Objects;
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed partial class HashCompareRule : EFCompareRule, IEFCompareRuleHash
{
    /////////////////////////////////////////////////////////////////////////

    public HashCompareRule()
        : base(EFCompareRuleType.FileCRC, (int)EFCompareRulesPriority.Hash)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFCompareRuleType DependsOn
    {
        get { return EFCompareRuleType.Size; }
    }

    public override int CalculateHash(EFFileInfo obj)
    {
        // Hash
        object res;
        // Unlike ContentCompareRule, this method has no shortcut for empty files, so their CRC is
        // computed and cached like any other.
        if (obj.CustomProperties.TryGetValue(EncodedStringTable.ResolveString(1609287514), out res))
        {
            return (int)res;
        }

        int crc = CalculateCRC(obj);
        obj.CustomProperties.Add(EncodedStringTable.ResolveString(1609287514), crc);
        return crc;
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        // Compare uses only the cached CRCs, so two files with equal CRCs compare equal without
        // their bytes being compared.
        int crc1 = CalculateHash(obj1);
        int crc2 = CalculateHash(obj2);

        if (crc1 < crc2)
            return -1;
        if (crc1 > crc2)
            return +1;

        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
