/*
 * Keeps the list of per-extension-group rule view models. LoadDefaultSettings swaps in a new
 * collection and fills it with three groups in this order: all files, images, music. Until
 * LoadDefaultSettings runs, ExtensionGroups is null, because the field is assigned only in Clear.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WELTERIX.FastDup.Interfaces.CompareRules;
using Microsoft.Practices.ObjectBuilder2;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class ExpertCompareRulesVM : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;


		private WELTERIX.Common.Utils.CustomTypes.ObservableCollectionEx<ExtGroupCompareRulesVM> _groups;
		public WELTERIX.Common.Utils.CustomTypes.ObservableCollectionEx<ExtGroupCompareRulesVM> ExtensionGroups
		{
			get { return _groups; }
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private void Clear()
		{
			// A new collection instance replaces the old one; the notice moves existing bindings
			// to it.
			_groups = new WELTERIX.Common.Utils.CustomTypes.ObservableCollectionEx<ExtGroupCompareRulesVM>();
			OnPropertyChanged("ExtensionGroups");
		}

		/// <summary>
		/// Load default values for the compare rules on all extension groups
		/// </summary>
		public void LoadDefaultSettings()
		{
			// Clear must run first, because it creates the collection that the Add calls below
			// fill.
			Clear();

			ExtGroupCompareRulesVM extGroup = new ExtGroupCompareRulesVM();
			extGroup.LoadDefaultAllFiles();
			_groups.Add(extGroup);

			extGroup = new ExtGroupCompareRulesVM();
			extGroup.LoadDefaultImageFiles();
			_groups.Add(extGroup);

            extGroup = new ExtGroupCompareRulesVM();
            extGroup.LoadDefaultMusicFiles();
            _groups.Add(extGroup);
        }
    }
}
