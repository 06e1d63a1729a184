/*
 * Compare rule that matches files of equal byte size, the prerequisite that HashCompareRule
 * declares. CalculateHash folds the 64-bit size into an int, so different sizes can share a hash.
 * Compare orders files by the full size and keeps them apart.
 */
using WELTERIX.FastDup.Impl.Compare;
using WELTERIX.FastDup.Impl.CompareRules;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.CompareRules;

/////////////////////////////////////////////////////////////////////////

sealed class SizeCompareRule : EFCompareRule, IEFCompareRuleSize
{
    /////////////////////////////////////////////////////////////////////////

    public SizeCompareRule()
        : base(EFCompareRuleType.Size, (int)EFCompareRulesPriority.Size)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public override int CalculateHash(EFFileInfo obj)
    {
        return obj.Size.GetHashCode();
    }

    public override int Compare(EFFileInfo obj1, EFFileInfo obj2)
    {
        if (obj1.Size < obj2.Size)
            return -1;
        if (obj1.Size > obj2.Size)
            return 1;
        return 0;
    }

    /////////////////////////////////////////////////////////////////////////
}
