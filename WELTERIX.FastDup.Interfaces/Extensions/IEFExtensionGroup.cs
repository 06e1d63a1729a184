/*
 * Defines a named group of file extensions and a repository that lists, replaces, resets and saves
 * these groups.
 */
using System.Collections.Generic;

namespace WELTERIX.FastDup.Interfaces.Extensions
{
    public enum EFExtensionGroupType
    {
        Regular,
        /// <summary>
        /// MainVM uses an All group for the extension group it passes to SetCompareRules.
        /// </summary>
        All,
        Images,
        Music
    }

    /// <summary>
    /// A named list of file extensions such as ".jpg".
    /// </summary>
    public interface IEFExtensionGroup
    {
        EFExtensionGroupType Type { get; set; }
        string Name { get; set; }
        IEnumerable<string> Extensions { get; }

        /// <summary>
        /// Turns a text list of extensions into separate entries. The SetExtensions overload that
        /// takes a string takes the same kind of text.
        /// </summary>
        IEnumerable<string> ParseExtensions(string extensions);
        void SetExtensions(string extensions);
        void SetExtensions(IEnumerable<string> extensions);
        bool Contains(string extension);
        /// <summary>
        /// Tests a whole group against this one.
        /// </summary>
        bool Contains(IEFExtensionGroup group);
        void CopyTo(IEFExtensionGroup group);
        IEFExtensionGroup Clone();
    }

    public interface IEFExtensionRepository
    {
        IEnumerable<IEFExtensionGroup> GetExtensionGroups();
        void SetExtensionGroups(IEnumerable<IEFExtensionGroup> groups);
        IEFExtensionGroup CreateExtensionGroup();
        void Reset();
        void Save();
    }
}
