/*
 * Base for view models that raises PropertyChanged, taking the caller's member name when none is
 * passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WELTERIX.FastDup.VM
{
	public class BaseVM : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
