/*
 * Wraps an OS file info and a shell extended file info behind IEFSystemFileInfo: size, dates and
 * attribute flags come from the OS object, while music and picture metadata come from the shell
 * object. The class stores no values of its own, and each property forwards to one of the two
 * wrapped objects when it is read.
 */
using System;
using System.IO;
using WELTERIX.Common.Shell.FileInfo;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.Impl.FileSystem
{
    /// <summary>
    ///     Extends the file system metadata with more info.
    /// </summary>
    public class EFSystemFileInfo : IEFSystemFileInfo
    {
        /// <summary>
        ///     The original system <see cref="System.IO.FileInfo" />
        /// </summary>
        private readonly System.IO.FileInfo mFileInfo;

        /// <summary>
        /// Shell-side source for Artist, Album, Title, DateTaken, BitDepth, Width and Height.
        /// </summary>
        private readonly WELTERIX.Common.Shell.FileInfo.EFFileInfo mFileInfoEx;

        /// <summary>
        ///     Creates a new instance.
        /// </summary>
        /// <param name="fileInfo">OS provided file info.</param>
        /// <param name="fileInfoEx">Shell provided extended file info.</param>
        public EFSystemFileInfo(System.IO.FileInfo fileInfo, WELTERIX.Common.Shell.FileInfo.EFFileInfo fileInfoEx)
        {
            // Neither argument is checked, so a null only fails later, when a property that uses
            // it is read.
            mFileInfo = fileInfo;
            mFileInfoEx = fileInfoEx;
        }

        #region IEFSystemFileInfo implementation

        public long Size => mFileInfo.Length;

        public DateTime ModDate => mFileInfo.LastWriteTime;

        public DateTime CreateDate => mFileInfo.CreationTime;

        /// <summary>
        /// Each flag property masks one bit out of Attributes, e.g. Hidden|Archive masked with
        /// Hidden leaves Hidden, which is non-zero, so the result is true.
        /// </summary>
        public bool Hidden => (mFileInfo.Attributes & FileAttributes.Hidden) != 0;

        public bool System => (mFileInfo.Attributes & FileAttributes.System) != 0;

        public bool Temporary => (mFileInfo.Attributes & FileAttributes.Temporary) != 0;

        public bool Compressed => (mFileInfo.Attributes & FileAttributes.Compressed) != 0;

        /// <summary>
        /// What these return for a file without such metadata is decided by the shell info object,
        /// not here.
        /// </summary>
        public string Artist => mFileInfoEx.GetAttribute(EFFileAttributeType.Artist);
        public string Album => mFileInfoEx.GetAttribute(EFFileAttributeType.Album);
        public string Title => mFileInfoEx.GetAttribute(EFFileAttributeType.Title);
        public DateTime DateTaken => mFileInfoEx.GetDateTaken();
        public int BitDepth => mFileInfoEx.BitDepth();
        public int Width => mFileInfoEx.GetWidth();
        public int Height => mFileInfoEx.GetHeight();

        #endregion
    }
}
