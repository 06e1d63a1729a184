/*
 * Exposes a list of files as one duplicate group through the interface, keeping the given list by
 * reference rather than copying it.
 */
using System.Collections.Generic;
using WELTERIX.FastDup.Interfaces.FileSystem;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFileDupGroup : IEFFileDupGroup
	{
		private readonly List<EFFileInfo> _files;

		public EFFileDupGroup( List<EFFileInfo> files )
		{
			_files = files;
		}

		public IEnumerable<IEFFileInfo> Files
		{
			get
			{
				return _files;
			}
		}
	}
}
