using System;
using System.IO;

namespace WELTERIX.Common.Win32.FileSystem
{
    public static class FileUtils
    {
        /// <summary>
        /// True when path lies below parent (not parent itself), ignoring case.
        /// </summary>
        public static bool IsDirectoryParentOf(string parent, string path)
        {
            if (string.IsNullOrEmpty(parent) || string.IsNullOrEmpty(path))
                return false;

            var parentPath = Path.GetFullPath(parent).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(parentPath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
