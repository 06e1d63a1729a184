using System;

namespace WELTERIX.FastDup.Impl.FileSystem
{
    /// <summary>
    ///     This class extends the file system information of a file.
    /// </summary>
    public interface IEFSystemFileInfo
    {
        /// <summary>
        /// Size, dates and flags come from the file system; artist, album, title, date taken, bit
        /// depth, width and height from shell metadata.
        /// </summary>
        long Size { get; }
        DateTime ModDate { get; }
        DateTime CreateDate { get; }
        bool Hidden { get; }
        bool System { get; }
        bool Temporary { get; }
        bool Compressed { get; }
        string Artist { get; }
        string Album { get; }
        string Title { get; }
        DateTime DateTaken { get; }
        int BitDepth { get; }
        int Width { get; }
        int Height { get; }
    }
}
