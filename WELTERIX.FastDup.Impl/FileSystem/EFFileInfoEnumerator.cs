/*
 * Turns an enumerator of path strings into one of EFFileInfo objects bound to the same file
 * system; a null source acts as an empty sequence.
 */
using System.Collections.Generic;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFileInfoEnumerator : IEnumerator<EFFileInfo>
	{
		private readonly IEFFileSystem _fileSystem;
		private readonly IEnumerator<string> m_files;

		public EFFileInfoEnumerator( IEFFileSystem fileSystem, IEnumerator<string> files )
		{
			_fileSystem = fileSystem;
			m_files = files;
		}

		public bool MoveNext()
		{
			if( m_files == null )
				return false;

			return m_files.MoveNext();
		}

		public void Reset()
		{
			if( m_files == null )
				return;

			m_files.Reset();
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				if( m_files == null )
					return null;

				return ( (IEnumerator<EFFileInfo>)this ).Current;
			}
		}

		EFFileInfo IEnumerator<EFFileInfo>.Current
		{
			get
			{
				// Builds a new EFFileInfo on each read, so two reads of Current at the same
				// position give separate objects with separate caches.
				return m_files == null ? null : new EFFileInfo( _fileSystem, m_files.Current );
			}
		}

		public void Dispose()
		{
			if( m_files != null )
				m_files.Dispose();
		}
	}
}
