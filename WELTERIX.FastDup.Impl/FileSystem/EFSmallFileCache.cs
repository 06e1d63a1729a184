/*
 * Caches up to the first 256 bytes of each file by path, tagging each entry with an increasing use
 * counter. Once the cached total passes int.MaxValue bytes, RemoveCacheItems drops the least
 * recently used entries.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.ObjectBuilder2;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFSmallFileCache
	{
		private int _maxOrder;
		private const int _headerSize = 256;
		private long _dataSize;
		private readonly Dictionary<string, KeyValuePair<int, byte[]>> _smallFileCache;
		
		public EFSmallFileCache()
		{
			_smallFileCache = new Dictionary<string, KeyValuePair<int, byte[]>>();
		}

		public int HeaderSize
		{
			get
			{
				return _headerSize;
			}
		}

		public byte[] LoadFileHeader( EFFileInfo file )
		{
			KeyValuePair<int, byte[]> item;
			if( _smallFileCache.TryGetValue( file.Path, out item ) )
			{
				// A cache hit takes a new counter value, so recently read headers are evicted
				// last.
				_smallFileCache[ file.Path ] = new KeyValuePair<int, byte[]>( _maxOrder++, item.Value );
				return item.Value;
			}

			// Rounds the size up to a multiple of 4. A 10-byte file gets a 12-byte buffer whose
			// last 2 bytes stay zero, and any file over 256 bytes gets 256.
			var fileAlign = ( file.Size / 4 ) * 4 + ( file.Size % 4 > 0 ? 4 : 0 );
			var readSize = (int)System.Math.Min( _headerSize, fileAlign );
			var buffer = new byte[ readSize ];

			_dataSize += buffer.Length;
			if( _dataSize > int.MaxValue )
				RemoveCacheItems();

			using( var fs = File.OpenRead( file.Path ) )
			{
				var index = 0;
				var count = (int)System.Math.Min( file.Size, readSize );
				int read;
				do
				{
					// Read may return fewer bytes than asked, so the loop repeats until the count
					// is reached or the file ends.
					index += read = fs.Read( buffer, index, count - index );
				} while( read > 0 && index < count );
			}

			_smallFileCache.Add( file.Path, new KeyValuePair<int, byte[]>( _maxOrder++, buffer ) );
			return buffer;
		}

		private void RemoveCacheItems()
		{
			// Evicts until the total is 500 MiB below int.MaxValue; the SortedList keyed by
			// counter visits the oldest entries first.
			var sizeToRemove = _dataSize - ( int.MaxValue - 500L * 1024 * 1024 );
			var sortedFilesCache = new SortedList<int, KeyValuePair<int, string>>();
			_smallFileCache.ForEach( val => sortedFilesCache.Add( val.Value.Key, new KeyValuePair<int, string>( val.Value.Value.Length, val.Key ) ) );
			foreach( var val in sortedFilesCache )
			{
				if( sizeToRemove <= 0 )
					break;

				sizeToRemove -= val.Value.Key;
				_dataSize -= val.Value.Key;
				_smallFileCache.Remove( val.Value.Value );
			}
		}
	}
}
