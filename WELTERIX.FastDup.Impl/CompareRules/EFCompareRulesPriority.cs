using WELTERIX.FastDup.Impl.FileSystem;

namespace WELTERIX.FastDup.Impl.CompareRules
{
    /// <summary>
    ///     Represents the different type of rules to compare files.
    ///     The order of the items in the enum defines the order the rules are evaluated.
    /// </summary>
    public enum EFCompareRulesPriority
    {
        /// <summary>
        ///     If the file is zero sized, the content evaluation rule is always selected as it always produces definitive result
        ///     (i.e. files are either different or identical).
        /// </summary>
        Content = 0, // will work on zero sies files.

        /// <summary>
        /// Enum order is evaluation order, so inserting or moving members changes which rule runs
        /// first.
        /// </summary>
        Hash,

        QuickHash,

        /// <summary>
        ///     If the file is a music file.
        /// </summary>
        Music,

        /// <summary>
        ///     If the file is a picture file.
        /// </summary>
        Image,

        Dates,

        Size,

        /// <summary>
        ///     If the file has no extension, or file length is less than the quick content limit.
        /// </summary>
        Name,
    }
}
