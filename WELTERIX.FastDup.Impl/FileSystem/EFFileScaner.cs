/*
 * Walks folder trees depth first without recursion and hands out files one at a time. StartScaning
 * pushes a frame for each root folder from the folder filter group. Each GetNextFile call then
 * resumes the walk in LoadFile, where the top frame first yields its files and then pushes its
 * subfolders one by one, so a child is finished before its next sibling. Files that fail the file
 * filters are reported to the listener and skipped. Folder filters must be set before
 * StartScaning, and the listener before GetNextFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELTERIX.FastDup.Impl.FileFilters;
using WELTERIX.FastDup.Impl.FolderFilters;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;

namespace WELTERIX.FastDup.Impl.FileSystem
{
	public class EFFileScaner : IEFFileScaner
	{
		private readonly EFFolderFilterGroup _filterGroup;
		private readonly List<EFFileFilter> _fileFilters;
		private readonly Stack<ScanFrame> _stack;
		private IEFDupProgressListener _listener;

		public EFFileScaner( EFFolderFilterGroup filterGroup )
		{
			_filterGroup = filterGroup;
			_fileFilters = new List<EFFileFilter>();

			_stack = new Stack<ScanFrame>();
		}

		public void SetListener( IEFDupProgressListener listener )
		{
			_listener = listener;
		}

		public void SetFolderFilters( IEnumerable<EFFolderFilter> filters )
		{
			_filterGroup.Filters.Clear();
			_filterGroup.Filters.AddRange( filters.ToArray() );
		}

		public void SetFileFilters( IEnumerable<EFFileFilter> filters )
		{
			_fileFilters.Clear();
			// All stops at the first filter that does not return Include, so this ordering by
			// action type and then ascending priority decides which filters run first.
			_fileFilters.AddRange( filters.OrderByDescending( flt => flt.ActionType ).ThenBy( flt => flt.Priority ) );
		}

		public void StartScaning()
		{
			_stack.Clear();
			var rootFolderInfos = _filterGroup.GetRootFolders();
			if( rootFolderInfos.Count > 0 )
				rootFolderInfos.ForEach( AddFolderToProcessing );
		}

		public EFFileInfo GetNextFile()
		{
			EFFileInfo fileInfo;
			do
			{
				fileInfo = LoadFile();
				if( fileInfo == null )
					return null;
			} while( !ApplyFilesFilters( fileInfo ) );

			return fileInfo;
		}

		private EFFileInfo LoadFile()
		{
			try
			{
				while( _stack.Count != 0 )
				{
					var procItem = _stack.Peek();
					if( !procItem.filesDone )
					{
						if( procItem.fileEnumerator == null )
						{
							// Files are listed only for folders whose filter result is
							// IncludeWithSubFolders; other folders are still walked for their
							// subfolders.
							if( procItem.filterResult == EFFolderFilterResult.IncludeWithSubFolders )
								procItem.fileEnumerator = procItem.folder.GetFileEnumerator();
							else
							{
								procItem.filesDone = true;
								continue;
							}
						}

						try
						{
							if( procItem.fileEnumerator.MoveNext() )
							{
								if( !ApplyFilesFilters( procItem.fileEnumerator.Current ) )
									continue;
								return procItem.fileEnumerator.Current;
							}
							procItem.filesDone = true;
							continue;
						}
						catch( UnauthorizedAccessException )
						{
							// An access error retries the same enumerator; any other error
							// abandons the rest of this folder's files.
							continue;
						}
						catch
						{
							procItem.filesDone = true;
							procItem.fileEnumerator = null;
							continue;
						}
					}
					else
					{
						if( procItem.folderEnumerator == null )
							procItem.folderEnumerator = procItem.folder.GetFolderEnumerator();
					}

					try
					{
						if( procItem.folderEnumerator.MoveNext() )
						{
							var dirFilterResult = _filterGroup.GetFiltersResult( procItem.folderEnumerator.Current.Path );
							// Each subfolder gets its own filter result, and Ignore skips that
							// subfolder along with everything beneath it.
							if( dirFilterResult == EFFolderFilterResult.Ignore )
								continue;
							_stack.Push( new ScanFrame {folder = procItem.folderEnumerator.Current, filterResult = dirFilterResult} );
						}
						else
							procItem.foldersDone = true;
					}
					catch( UnauthorizedAccessException )
					{
					}
					catch
					{
						procItem.foldersDone = true;
						procItem.folderEnumerator = null;
					}

					// A frame is popped only when its subfolders run out; pushing a child leaves
					// the parent below it to resume later.
					if( procItem.foldersDone )
						_stack.Pop();
				}
			}
			catch
			{
				// Any error that escapes the inner handlers ends the scan as if no files remained.
				return null;
			}

			return null;
		}

		private bool ApplyFilesFilters( EFFileInfo fileInfo )
		{
			// With no file filters every file passes; _listener is used without a null check, so
			// SetListener must come first.
			var apply = _fileFilters.All( flt => flt.FilterFile( fileInfo ) == EFFileFilterResult.Include );
			if( !apply )
			{
				_listener.StartProcessingFile( fileInfo.Path );
				_listener.FilteredFileFound();
				_listener.CompleteProcessingFile( fileInfo );
			}
			return apply;
		}

		private void AddFolderToProcessing( EFFolderInfo fi )
		{
			_stack.Push( new ScanFrame {folder = fi, filterResult = _filterGroup.GetFiltersResult( fi.Path )} );
		}

		private sealed class ScanFrame
		{
			public EFFolderInfo folder;
			public IEnumerator<EFFolderInfo> folderEnumerator;
			public IEnumerator<EFFileInfo> fileEnumerator;
			public bool filesDone;
			public bool foldersDone;
			public EFFolderFilterResult filterResult;
		}
	}
}
