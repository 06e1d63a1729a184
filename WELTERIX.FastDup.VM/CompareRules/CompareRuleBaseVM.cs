/*
 * Abstract base for per-rule view models; it holds an IsActive flag and raises PropertyChanged
 * only when that flag actually changes value.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using System.ComponentModel;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public abstract class CompareRuleBaseVM : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private bool _isActive;
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				if (_isActive != value)
				{
					_isActive = value;
					OnPropertyChanged("IsActive");
				}
			}
		}
	}
}
