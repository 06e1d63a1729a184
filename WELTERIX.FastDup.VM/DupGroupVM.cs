/*
 * Holds the duplicate file view models of one group in an observable collection that starts empty.
 */
using WELTERIX.FastDup.Interfaces.FileSystem;
using System.Collections.ObjectModel;

namespace WELTERIX.FastDup.VM
{
	public class DupGroupVM
	{
		public ObservableCollection<DupFileVM> FileVMs { get; private set; }

		public DupGroupVM()
		{
			FileVMs = new ObservableCollection<DupFileVM>();
		}
	}
}
