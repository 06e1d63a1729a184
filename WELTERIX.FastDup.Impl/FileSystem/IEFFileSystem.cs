using System.Collections.Generic;
using WELTERIX.FastDup.Impl.FolderFilters;

namespace WELTERIX.FastDup.Impl.FileSystem
{
    /// <summary>
    ///     Defines a file system wrapper that enable testing
    ///     using a mock for the file system.
    /// </summary>
    public interface IEFFileSystem
    {
        /// <summary>
        ///     Gets a list of all the directories directly in a folder.
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <returns>The subfolders. May be empty, of folder is null.</returns>
        List<string> GetDirectSubfolders(string folder);

        /// <summary>
        ///     Gets an enumerator for all the files in a folder.
        /// </summary>
        /// <param name="path">The folder.</param>
        /// <returns>
        ///     <c>EFSystemFileEnumerator</c> enumerator over all the folder files,
        ///     or null if folder does not exist.
        /// </returns>
        IEnumerator<string> GetFileEnumerator(string path);

        /// <summary>
        ///     Gets an enumerator for all the directories in a folder.
        /// </summary>
        /// <param name="path">The folder.</param>
        /// <returns>
        ///     <c>EFSystemFolderEnumerator</c> folder over a list of subfolders
        ///     or null if folder does not exist.
        /// </returns>
        IEnumerator<string> GetFolderEnumerator(string path);

        /// <summary>
        ///     Returns the file info of a given file.
        /// </summary>
        /// <param name="path">The file to retrive info for.</param>
        /// <returns>The file info.</returns>
        IEFSystemFileInfo GetFileInfo(string path);
    }
}
