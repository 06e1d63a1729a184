/*
 * Turns a sequence of folder path strings into EFFolderInfo objects tied to one file system, and
 * treats a null path enumerator as an empty sequence.
 */
using System.Collections.Generic;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFolderInfoEnumerator : IEnumerator<EFFolderInfo>
	{
		private readonly IEFFileSystem _fileSystem;
		private readonly IEnumerator<string> m_directories;

		public EFFolderInfoEnumerator( IEFFileSystem fileSystem, IEnumerator<string> directories )
		{
			_fileSystem = fileSystem;
			m_directories = directories;
		}

		public bool MoveNext()
		{
			if( m_directories == null )
				return false;

			return m_directories.MoveNext();
		}

		public void Reset()
		{
			if( m_directories == null )
				return;

			m_directories.Reset();
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				if( m_directories == null )
					return null;

				// Defers to the generic Current, so both properties build their result the same
				// way.
				return ( (IEnumerator<EFFolderInfo>)this ).Current;
			}
		}

		EFFolderInfo IEnumerator<EFFolderInfo>.Current
		{
			get
			{
				// A new EFFolderInfo is created on every read of Current.
				return m_directories == null ? null : new EFFolderInfo( _fileSystem, m_directories.Current );
			}
		}

		public void Dispose()
		{
			// Disposing also disposes the wrapped path enumerator, so callers must not reuse it
			// afterwards.
			if( m_directories != null )
				m_directories.Dispose();
		}
	}
}
