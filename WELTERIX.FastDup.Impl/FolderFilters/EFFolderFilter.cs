using WELTERIX.Common.Win32.FileSystem;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;
using Unity;

namespace WELTERIX.FastDup.Impl.FolderFilters
{
    /// <summary>
    ///     Represents a folder filter.
    /// </summary>
    public class EFFolderFilter : IEFFolderFilter
    {
        /// <summary>
        /// Unity uses this parameterless constructor; the properties are then filled by setters.
        /// </summary>
        [InjectionConstructor]
        public EFFolderFilter()
        {
        }

        /// <summary>
        ///     Creates a new instance.
        /// </summary>
        /// <param name="path">The folder path</param>
        /// <param name="action">The action (e.g scan or ignore)</param>
        /// <param name="includeSubfolders">
        ///     <c>True</c> to perform the action on the given folder subfolders.
        /// </param>
        public EFFolderFilter(string path, EFFilterActionType action, bool includeSubfolders)
        {
            Path = path;
            ActionType = action;
            IncludeSubfolders = includeSubfolders;
        }

        #region IEFFolderFilter implementation

        /// <summary>
        ///     Gets the filter's root folder.
        /// </summary>
        public string GetRootFolder()
        {
            // Only include filters define a root to scan; exclude filters return null so the group
            // skips them.
            if (ActionType == EFFilterActionType.Include)
                return Path;
            return null;
        }

        public EFFolderFilterResult FilterFolder(string path)
        {
            // An include filter never restricts anything below its root, so it always allows the
            // folder and its subfolders.
            if (ActionType == EFFilterActionType.Include)
                return EFFolderFilterResult.IncludeWithSubFolders;

            // Exact match on the excluded folder: without subfolders excluded, the folder itself
            // is still scanned but not descended.
            if (path == Path)
            {
                if (!IncludeSubfolders)
                    return EFFolderFilterResult.IncludeWithoutSubFolders;

                return EFFolderFilterResult.Ignore;
            }

            // Descendants are ignored only when the exclusion covers subfolders; any other path
            // passes unchanged.
            if (IncludeSubfolders && FileUtils.IsDirectoryParentOf(Path, path))
                return EFFolderFilterResult.Ignore;
            return EFFolderFilterResult.IncludeWithSubFolders;
        }

        #endregion

        #region Public data fields

        /// <summary>
        ///     Indicates to include or exclude a folder (and its sub folders).
        /// </summary>
        public EFFilterActionType ActionType { get; set; }

        /// <summary>
        ///     Full path of folder to include or exclude.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        ///     Indicates to include or exclude sub folders of the folder
        ///     defined by the <c>Path</c> property.
        /// </summary>
        public bool IncludeSubfolders { get; set; }

        #endregion
    }
}
