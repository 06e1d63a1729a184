using System.Threading;
using System.Threading.Tasks;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.Extensions;
using Unity;

namespace WELTERIX.FastDup.VM
{
	internal partial class MainVM
	{
		/// <summary>
		/// The one extension group of type All that the rules are set for. The finder keeps a rule
		/// chain per group, so reusing the group replaces the last search's chain and its files.
		/// </summary>
		private IEFExtensionGroup _allFilesGroup;

		/// <summary>
		/// Runs on the UI thread: sets up the finder from the profile, processes on a worker thread
		/// and hands the result to UpdateResult back on the UI thread.
		/// </summary>
		private void Search()
		{
			IsSearchInProgress = true;
			UpdateCommands();

			_finder = _unity.Resolve<IEFDupFinder>();
			// Created on the UI thread, whose dispatcher the listener reports to.
			_finder.SetListener(_progressVM.CreateListener());
			_finder.SetFolderFilters(_profileVM.GetFolderFilters());
			_finder.SetFileFilters(_profileVM.GetFileFilters());
			if (_allFilesGroup == null)
			{
				_allFilesGroup = _unity.Resolve<IEFExtensionGroup>();
				_allFilesGroup.Type = EFExtensionGroupType.All;
			}
			_finder.SetCompareRules(_allFilesGroup, _profileVM.GetCompareRules());

			CancellationToken token;
			lock (_lock)
			{
				_cancellationTokenSource = new CancellationTokenSource();
				token = _cancellationTokenSource.Token;
			}

			// The token goes to Process boxed, as the state of the task.
			Task.Factory.StartNew(_finder.Process, token)
				.ContinueWith(task => UpdateResult(), TaskScheduler.FromCurrentSynchronizationContext());
		}
	}
}
