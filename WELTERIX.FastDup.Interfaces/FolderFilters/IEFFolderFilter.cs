using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.Interfaces.FolderFilters
{
    public enum EFFolderFilterResult
    {
        IncludeWithSubFolders,
        IncludeWithoutSubFolders,
        Ignore
    }

    public interface IEFFolderFilter
    {
        EFFilterActionType ActionType { get; set; }
        string Path { get; set; }
        bool IncludeSubfolders { get; set; }

        /// <summary>
        /// The folder to scan, or null for a filter that only excludes.
        /// </summary>
        string GetRootFolder();
        EFFolderFilterResult FilterFolder(string path);
    }
}
