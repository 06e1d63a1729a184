/*
 * File filter that passes a file whose size lies within an optional lower and upper bound and
 * rejects it otherwise. A null bound is not checked.
 */
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;

/////////////////////////////////////////////////////////////////////////

sealed class SizeFileFilter : EFFileFilter, IEFFileFilterSize
{
    /////////////////////////////////////////////////////////////////////////

    private long? _sizeFrom;
    private long? _sizeTo;

    /////////////////////////////////////////////////////////////////////////

    public SizeFileFilter() : base(EFFileFilterType.Size)
    {
    }

    public long? FileSizeFrom
    {
        get { return _sizeFrom; }
        set { _sizeFrom = value; }
    }

    public long? FileSizeTo
    {
        get { return _sizeTo; }
        set { _sizeTo = value; }
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFFileFilterResult FilterFile(IEFFileInfo fileInfo)
    {
        long fileSize = fileInfo.Size;
        // Both bounds are inclusive. Example: From 100 and To 200 passes sizes 100 and 200 and
        // rejects 99 and 201. With From above To every file is rejected, and with both bounds null
        // every file passes.
        if (FileSizeFrom.HasValue)
        {
            if (fileSize < FileSizeFrom.Value)
            {
                return NegativeResult;
            }
        }
        if (FileSizeTo.HasValue)
        {
            if (fileSize > FileSizeTo.Value)
            {
                return NegativeResult;
            }
        }
        return PositiveResult;
    }

    /////////////////////////////////////////////////////////////////////////
}
