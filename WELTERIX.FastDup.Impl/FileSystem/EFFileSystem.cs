/*
 * Wraps System.IO for folder listing, file enumeration and metadata. The listing methods catch
 * every exception and return null instead, which EFFileInfoEnumerator treats as an empty sequence.
 * GetFileInfo pairs System.IO.FileInfo with a shell file info, and all calls share one attribute
 * index provider cache.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WELTERIX.FastDup.Interfaces.FileSystem;
using FileInfo = System.IO.FileInfo;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFileSystem : IEFFileSystem
	{
		private readonly Common.Shell.FileInfo.EFFileAttributeIndexProviderCache _attributeIndexProviderCache;

		public EFFileSystem()
		{
			_attributeIndexProviderCache = new Common.Shell.FileInfo.EFFileAttributeIndexProviderCache();
		}

		public List<string> GetDirectSubfolders( string folder )
		{
			try
			{
				return Directory.GetDirectories( folder ).ToList();
			}
			catch( System.Exception )
			{
			}

			return null;
		}

		public IEnumerator<string> GetFileEnumerator( string path )
		{
			try
			{
				return Directory.EnumerateFiles( path ).GetEnumerator();
			}
			catch( System.Exception )
			{
			}

			return null;
		}

		public IEnumerator<string> GetFolderEnumerator( string path )
		{
			try
			{
				// Lists only immediate subfolders; deeper levels come from callers enumerating
				// each subfolder in turn.
				return Directory.EnumerateDirectories( path, "*.*", SearchOption.TopDirectoryOnly ).GetEnumerator();
			}
			catch( System.Exception )
			{
			}
			return null;
		}

		public IEFSystemFileInfo GetFileInfo( string path )
		{
			return new EFSystemFileInfo( new FileInfo( path ), new Common.Shell.FileInfo.EFFileInfo( path, _attributeIndexProviderCache ) );
		}
	}
}
