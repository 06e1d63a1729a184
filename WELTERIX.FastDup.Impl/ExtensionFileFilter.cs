/*
 * File filter that passes a file when its extension is in the configured extension group, and
 * rejects it otherwise.
 */
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using System;
using WELTERIX.FastDup.Interfaces.Extensions;

/////////////////////////////////////////////////////////////////////////

sealed class ExtensionFileFilter : EFFileFilter, IEFFileFilterExtension
{
    private IEFExtensionGroup _extensionGroup;

    /////////////////////////////////////////////////////////////////////////

    public ExtensionFileFilter() : base(EFFileFilterType.Extension)
    {
    }

    /////////////////////////////////////////////////////////////////////////

    public IEFExtensionGroup ExtensionGroup
    {
        get { return _extensionGroup; }
        set { _extensionGroup = value; }
    }

    /////////////////////////////////////////////////////////////////////////

    public override EFFileFilterResult FilterFile(IEFFileInfo fileInfo)
    {
        // ExtensionGroup must be assigned before filtering, because it is dereferenced without a
        // null check. How extensions are matched, for example whether case matters, is left to the
        // group's Contains.
        if (ExtensionGroup.Contains(fileInfo.Extension))
        {
            return PositiveResult;
        }
        return NegativeResult;
    }

    /////////////////////////////////////////////////////////////////////////
}
