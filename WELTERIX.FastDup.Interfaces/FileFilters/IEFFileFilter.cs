/*
 * Defines the contracts of the file filters: by extension group, size range, creation-date range
 * and file attributes. Each filter has an include or exclude action, and the priority constants
 * set the order in which the filters of one action run.
 */
using System;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.Interfaces.FileFilters
{
    /// <summary>
    /// Priorities of the file filters; filters of one action run in this order.
    /// </summary>
    public static class EFFileFilterType
    {
        /// <summary>
        /// These are plain int constants, not an enum, so priorities compare and sort as numbers:
        /// extension 0 first, attributes 3 last.
        /// </summary>
        public const int Extension = 0;
        public const int Size = 1;
        public const int CreateDate = 2;
        public const int Attr = 3;
    }

    public enum EFFileFilterResult
    {
        Include,
        Exclude
    }

    public interface IEFFileFilter
    {
        /// <summary>
        /// Says whether a file that matches is included or excluded.
        /// </summary>
        EFFilterActionType ActionType { get; set; }
    }

    public interface IEFFileFilterAttr : IEFFileFilter
    {
        /// <summary>
        /// Each attribute is a nullable bool, so a filter can leave it unset.
        /// </summary>
        bool? Hidden { get; set; }
        bool? System { get; set; }
        bool? Temporary { get; set; }
        bool? Compressed { get; set; }
    }

    public interface IEFFileFilterCreateDate : IEFFileFilter
    {
        /// <summary>
        /// Each range bound is nullable, so either end can be left open.
        /// </summary>
        DateTime? CreateDateFrom { get; set; }
        DateTime? CreateDateTo { get; set; }
    }

    public interface IEFFileFilterExtension : IEFFileFilter
    {
        IEFExtensionGroup ExtensionGroup { get; set; }
    }

    public interface IEFFileFilterSize : IEFFileFilter
    {
        long? FileSizeFrom { get; set; }
        long? FileSizeTo { get; set; }
    }
}
