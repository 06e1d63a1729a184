/*
 * Two file filters that each judge one file and answer with the base class's PositiveResult or
 * NegativeResult. AttributeFileFilter holds four optional attribute flags, where null means the
 * flag is ignored, and passes a file when any flag that is set equals the file's own value.
 * CreateDateFileFilter holds an optional lower and upper bound on the creation date and passes a
 * file whose creation date lies within both. Each filter reads only its own properties and the
 * given IEFFileInfo, so the properties can be set in any order before FilterFile is called.
 */
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using System;

/////////////////////////////////////////////////////////////////////////

sealed class AttributeFileFilter : EFFileFilter, IEFFileFilterAttr
{
    /////////////////////////////////////////////////////////////////////////

    private bool? _hidden;
    private bool? _system;
    private bool? _temporary;
    private bool? _compressed;
    
    /////////////////////////////////////////////////////////////////////////

    public AttributeFileFilter() : base(EFFileFilterType.Attr)
    {
    }

    public bool? Hidden
    {
        get { return _hidden; }
        set { _hidden = value; }
    }

    public bool? System
    {
        get { return _system; }
        set { _system = value; }
    }

    public bool? Temporary
    {
        get { return _temporary; }
        set { _temporary = value; }
    }

    public bool? Compressed
    {
        get { return _compressed; }
        set { _compressed = value; }
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFFileFilterResult FilterFile(IEFFileInfo fileInfo)
    {
        // && binds tighter than ||, so each flag is tested on its own and one match is enough.
        // Example: Hidden = true and System = false passes every hidden file and every non-system
        // file, and rejects only a visible system file. With all four flags null no clause holds,
        // and every file gets NegativeResult.
        if (Hidden.HasValue && Hidden == fileInfo.Hidden ||
            System.HasValue && System == fileInfo.System ||
            Temporary.HasValue && Temporary == fileInfo.Temporary ||
            Compressed.HasValue && Compressed == fileInfo.Compressed)
            return PositiveResult;
        return NegativeResult;
    }

    /////////////////////////////////////////////////////////////////////////
}

/////////////////////////////////////////////////////////////////////////

sealed class CreateDateFileFilter : EFFileFilter, IEFFileFilterCreateDate
{
    /////////////////////////////////////////////////////////////////////////

    private DateTime? _createDateFrom;
    private DateTime? _createDateTo;
    
    /////////////////////////////////////////////////////////////////////////

    public CreateDateFileFilter() : base(EFFileFilterType.CreateDate)
    {
    }

    public DateTime? CreateDateFrom
    {
        get { return _createDateFrom; }
        set { _createDateFrom = value; }
    }

    public DateTime? CreateDateTo
    {
        get { return _createDateTo; }
        set { _createDateTo = value; }
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFFileFilterResult FilterFile(IEFFileInfo fileInfo)
    {
        DateTime createDate = fileInfo.CreateDate;
        
        // Each bound is optional and inclusive, so a file created exactly at CreateDateFrom or
        // CreateDateTo passes. With both bounds null every file passes, and a From later than To
        // rejects every file.
        if (CreateDateFrom.HasValue)
        {
            if (createDate < CreateDateFrom.Value)
            {
                return NegativeResult;
            }
        }

        if (CreateDateTo.HasValue)
        {
            if (createDate > CreateDateTo.Value)
            {
                return NegativeResult;
            }
        }
        return PositiveResult;
    }

    /////////////////////////////////////////////////////////////////////////
}
