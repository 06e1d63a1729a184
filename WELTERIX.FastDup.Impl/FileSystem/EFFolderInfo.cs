/*
 * Represents a folder by its path and produces enumerators over its files and immediate
 * subfolders, each call starting a fresh listing through the shared file system object.
 */
using System.Collections.Generic;
using System.IO;
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFolderInfo : IEFFolderInfo
	{
		private readonly IEFFileSystem _fileSystem;

		private string _path;

		public EFFolderInfo( IEFFileSystem fileSystem, string path )
		{
			_fileSystem = fileSystem;
			SetPath( path );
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

		public IEnumerator<EFFileInfo> GetFileEnumerator()
		{
			// A path the file system cannot list yields an empty enumerator rather than an
			// exception.
			return new EFFileInfoEnumerator( _fileSystem, _fileSystem.GetFileEnumerator( Path ) );
		}

		public IEnumerator<EFFolderInfo> GetFolderEnumerator()
		{
			return new EFFolderInfoEnumerator( _fileSystem, _fileSystem.GetFolderEnumerator( Path ) );
		}
	}
}
