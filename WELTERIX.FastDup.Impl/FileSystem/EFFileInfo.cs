/*
 * Describes one file by its path, computing each derived value on first use and caching it. Name
 * parts come from System.IO.Path string operations without touching the disk. Size, dates,
 * attributes, tag and image data come from one system file info object, which
 * IEFFileSystem.GetFileInfo builds on first access and every later getter reuses. Upper-case
 * variants are cached copies and stay null when their source is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Unity;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFileInfo : Interfaces.FileSystem.IEFFileInfo
	{
		private readonly IEFFileSystem _fileSystem;
		private IEFSystemFileInfo _fileInfo;

		private string _name;
		private string _nameUpper;
		private string _extension;
		private string _extensionUpper;
		private string _nameOnly;
		private string _nameOnlyUpper;
		private string _artist;
		private string _artistUpper;
		private string _album;
		private string _albumUpper;
		private string _title;
		private string _titleUpper;

		private Dictionary<string, object> _customProperties;

		private string _path;

		public EFFileInfo( IEFFileSystem fileSystem, string path )
		{
			_fileSystem = fileSystem;
			SetPath( path );
		}

		private IEFSystemFileInfo FileInfo()
		{
			// The first metadata read queries the file system; later reads reuse that object, so
			// values reflect the file as it was at that moment.
			return _fileInfo ?? ( _fileInfo = _fileSystem.GetFileInfo( Path ) );
		}

		public string Name
		{
			get
			{
				// Example: for C:\a\b.tar.gz, Name is b.tar.gz, Extension is .gz and NameOnly is
				// b.tar.
				return _name ?? ( _name = global::System.IO.Path.GetFileName( Path ) );
			}
		}

		public string NameUpper
		{
			get
			{
				return _nameUpper ?? ( _nameUpper = Name.ToUpper() );
			}
		}

		public string Extension
		{
			get
			{
				return _extension ?? ( _extension = global::System.IO.Path.GetExtension( Path ) );
			}
		}

		public string ExtensionUpper
		{
			get
			{
				return _extensionUpper ?? ( _extensionUpper = Extension.ToUpper() );
			}
		}

		/// <summary>
		/// The name without its extension.
		/// </summary>
		public string NameOnly
		{
			get
			{
				return _nameOnly ?? ( _nameOnly = global::System.IO.Path.GetFileNameWithoutExtension( Path ) );
			}
		}

		public string NameOnlyUpper
		{
			get
			{
				return _nameOnlyUpper ?? ( _nameOnlyUpper = NameOnly.ToUpper() );
			}
		}

		public string Path
		{
			get
			{
				return _path;
			}
		}

		private void SetPath( string value )
		{
			_path = value;
		}

		/// <summary>
		/// Size, dates and attributes are not kept in fields here; they are read from the cached
		/// system file info on each call.
		/// </summary>
		public long Size
		{
			get
			{
				return FileInfo().Size;
			}
		}

		public DateTime ModDate
		{
			get
			{
				return FileInfo().ModDate;
			}
		}

		public DateTime CreateDate
		{
			get
			{
				return FileInfo().CreateDate;
			}
		}

		public bool Hidden
		{
			get
			{
				return FileInfo().Hidden;
			}
		}

		public bool System
		{
			get
			{
				return FileInfo().System;
			}
		}

		public bool Temporary
		{
			get
			{
				return FileInfo().Temporary;
			}
		}

		public bool Compressed
		{
			get
			{
				return FileInfo().Compressed;
			}
		}

		public string Artist
		{
			get
			{
				// A null tag leaves the field null, so each call asks the cached system file info
				// again.
				return _artist ?? ( _artist = FileInfo().Artist );
			}
		}

		public string ArtistUpper
		{
			get
			{
				// A file with no artist gives null here instead of throwing.
				return _artistUpper ?? ( _artistUpper = Artist == null ? null : Artist.ToUpper() );
			}
		}

		public string Album
		{
			get
			{
				return _album ?? ( _album = FileInfo().Album );
			}
		}

		public string AlbumUpper
		{
			get
			{
				return _albumUpper ?? ( _albumUpper = Album == null ? null : Album.ToUpper() );
			}
		}

		public string Title
		{
			get
			{
				return _title ?? ( _title = FileInfo().Title );
			}
		}

		public string TitleUpper
		{
			get
			{
				return _titleUpper ?? ( _titleUpper = Title == null ? null : Title.ToUpper() );
			}
		}

		public DateTime DateTaken
		{
			get
			{
				return FileInfo().DateTaken;
			}
		}

		public int BitDepth
		{
			get
			{
				return FileInfo().BitDepth;
			}
		}

		public int Width
		{
			get
			{
				return FileInfo().Width;
			}
		}

		public int Height
		{
			get
			{
				return FileInfo().Height;
			}
		}

		public Dictionary<string, object> CustomProperties
		{
			get
			{
				// Created on first access, so a file that never gets custom properties holds no
				// dictionary.
				return _customProperties ?? ( _customProperties = new Dictionary<string, object>() );
			}
		}
	}
}
