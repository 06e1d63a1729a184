/*
 * Read-only views of a scanned file, a folder and a group of duplicate files, with the include or
 * exclude action that the filters share.
 */
using System;
using System.Collections.Generic;

namespace WELTERIX.FastDup.Interfaces.FileSystem
{
    public enum EFFilterActionType
    {
        Include,
        Exclude
    }

    public interface IEFFileInfo
    {
        string Name { get; }
        string Extension { get; }
        string Path { get; }
        /// <summary>
        /// The file's size.
        /// </summary>
        long Size { get; }
        DateTime CreateDate { get; }
        bool Hidden { get; }
        bool System { get; }
        bool Temporary { get; }
        bool Compressed { get; }
    }

    public interface IEFFolderInfo
    {
        string Path { get; }
    }

    public interface IEFFileDupGroup
    {
        /// <summary>
        /// The files that the compare rules grouped together.
        /// </summary>
        IEnumerable<IEFFileInfo> Files { get; }
    }
}
