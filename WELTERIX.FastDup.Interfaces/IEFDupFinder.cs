using System.Collections.Generic;
using WELTERIX.FastDup.Interfaces.CompareRules;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;

namespace WELTERIX.FastDup.Interfaces
{
    /// <summary>
    /// Scans the filtered folders and groups the files that every compare rule treats as equal.
    /// </summary>
    public interface IEFDupFinder
    {
        void Initialize();
        void LoadDefaultConfiguration();
        void SetListener(IEFDupProgressListener listener);
        void SetFolderFilters(IEnumerable<IEFFolderFilter> filters);
        void SetFileFilters(IEnumerable<IEFFileFilter> filters);
        void SetCompareRules(IEFExtensionGroup extensionGroup, IEnumerable<IEFCompareRule> rules);

        /// <summary>
        /// Runs the search; param is the boxed CancellationToken.
        /// </summary>
        void Process(object param);
        IEFDupResult GetResult();
    }

    public interface IEFDupFinderConstructor
    {
        IEFDupFinder CreateFinder();
    }

    public interface IEFDupResult
    {
        IEnumerable<IEFFileDupGroup> DupGroups { get; }
    }

    /// <summary>
    /// Told of each step of a search, from the search thread.
    /// </summary>
    public interface IEFDupProgressListener
    {
        void StartSearch();
        void EndSearch();
        void StartScaningFolder(string folderPath);
        void StartProcessingFile(string filePath);
        void CompleteProcessingFile(IEFFileInfo fileInfo);
        void DuplicateFileFound(string filePath, long reclaimSizeDelta);
        void FilteredFileFound();
    }
}
