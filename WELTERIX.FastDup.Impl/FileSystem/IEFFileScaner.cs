using System.Collections.Generic;
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Impl.FolderFilters;
using WELTERIX.FastDup.Interfaces;

namespace WELTERIX.FastDup.Impl.FileSystem
{
    /// <summary>
    ///     Scans the file system for files to analyze.
    /// </summary>
    public interface IEFFileScaner
    {
        /// <summary>
        /// The listener, folder filters and file filters are set before StartScaning.
        /// </summary>
        void SetListener(IEFDupProgressListener listener);
        void SetFolderFilters(IEnumerable<EFFolderFilter> filters);
        void SetFileFilters(IEnumerable<EFFileFilter> filter);

        /// <summary>
        ///     Starts scaning the file system.
        /// </summary>
        void StartScaning();

        /// <summary>
        ///     Returns the next file found.
        ///     A file is only returned after its parent folder is checked with the folder filter.
        ///     If the folder is disqualified, all subfolders and all files are skipped,
        ///     otherwise, files are checked with the file filter.
        /// </summary>
        EFFileInfo GetNextFile();
    }
}
