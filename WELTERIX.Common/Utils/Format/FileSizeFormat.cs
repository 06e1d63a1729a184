using System.Globalization;

namespace WELTERIX.Common.Utils.Format
{
    public static class FileSizeFormat
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Bytes in the largest unit that keeps the number at 1024 or below, with one decimal:
        /// 512 gives "512 B", 1536 gives "1.5 KB".
        /// </summary>
        public static string FormatFileSize(this long size)
        {
            double value = size;
            var unit = 0;
            while ((value >= 1024 || value <= -1024) && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return value.ToString("0.#", CultureInfo.InvariantCulture) + " " + Units[unit];
        }
    }
}
