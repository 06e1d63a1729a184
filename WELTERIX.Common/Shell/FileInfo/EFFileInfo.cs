using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TagLib.IFD;
using TagLib.IFD.Entries;
using TagLib.IFD.Tags;

namespace WELTERIX.Common.Shell.FileInfo
{
    public enum EFFileAttributeType
    {
        Artist,
        Album,
        Title
    }

    /// <summary>
    /// What has been learnt per file type (extension): a type whose files TagLib cannot read is
    /// not probed again. One instance is shared by all files of a file system.
    /// </summary>
    public class EFFileAttributeIndexProviderCache
    {
        private readonly HashSet<string> _unreadableTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal bool CanRead(string path)
        {
            lock (_unreadableTypes)
            {
                return !_unreadableTypes.Contains(Path.GetExtension(path));
            }
        }

        internal void SetUnreadable(string path)
        {
            lock (_unreadableTypes)
            {
                _unreadableTypes.Add(Path.GetExtension(path));
            }
        }
    }

    /// <summary>
    /// Media tags of one file, read through TagLib on the first request. A file that cannot be
    /// read gives null, DateTime.MinValue or 0.
    /// </summary>
    public class EFFileInfo
    {
        private readonly string _path;
        private readonly EFFileAttributeIndexProviderCache _cache;
        private bool _loaded;
        private string _artist;
        private string _album;
        private string _title;
        private DateTime _dateTaken = DateTime.MinValue;
        private int _bitDepth;
        private int _width;
        private int _height;

        public EFFileInfo(string path, EFFileAttributeIndexProviderCache cache)
        {
            _path = path;
            _cache = cache;
        }

        public string GetAttribute(EFFileAttributeType type)
        {
            Load();
            switch (type)
            {
                case EFFileAttributeType.Artist:
                    return _artist;
                case EFFileAttributeType.Album:
                    return _album;
                default:
                    return _title;
            }
        }

        public DateTime GetDateTaken()
        {
            Load();
            return _dateTaken;
        }

        public int BitDepth()
        {
            Load();
            return _bitDepth;
        }

        public int GetWidth()
        {
            Load();
            return _width;
        }

        public int GetHeight()
        {
            Load();
            return _height;
        }

        /// <summary>
        /// Keeps only the values, so no file, tag or picture data is held after reading.
        /// </summary>
        private void Load()
        {
            if (_loaded || !_cache.CanRead(_path))
                return;
            _loaded = true;

            try
            {
                using (var file = TagLib.File.Create(_path))
                {
                    _artist = file.Tag.JoinedPerformers;
                    _album = file.Tag.Album;
                    _title = file.Tag.Title;
                    _width = file.Properties == null ? 0 : file.Properties.PhotoWidth;
                    _height = file.Properties == null ? 0 : file.Properties.PhotoHeight;

                    var image = file as TagLib.Image.File;
                    if (image != null && image.ImageTag != null)
                        _dateTaken = image.ImageTag.DateTime ?? DateTime.MinValue;

                    // The TIFF/EXIF BitsPerSample entry holds one value per channel: 8, 8, 8 is 24 bits.
                    var ifd = file.GetTag(TagLib.TagTypes.TiffIFD) as IFDTag;
                    var entry = ifd == null ? null : ifd.Structure.GetEntry(0, IFDEntryTag.BitsPerSample);
                    if (entry is ShortArrayIFDEntry)
                        _bitDepth = ((ShortArrayIFDEntry)entry).Values.Sum(v => v);
                    else if (entry is ShortIFDEntry)
                        _bitDepth = ((ShortIFDEntry)entry).Value;
                }
            }
            catch (TagLib.UnsupportedFormatException)
            {
                _cache.SetUnreadable(_path);
            }
            catch
            {
            }
        }
    }
}
