/*
 * Wraps an extension group for data binding: Name and Extensions pass straight through to the
 * wrapped group and raise change notification, while IsSelected exists only in the view model.
 */
using WELTERIX.FastDup.Interfaces.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace WELTERIX.FastDup.VM
{
    public class ExtensionGroupVM : BaseVM
    {
        private readonly IEFExtensionGroup _group;

        public ExtensionGroupVM(IEFExtensionGroup group)
        {
            _group = group;
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }
        private bool _isSelected;

        public string Name
        {
            get
            {
                return _group.Name;
            }
            set
            {
                _group.Name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reads join with ", ", e.g. ["*.jpg", "*.png"] gives "*.jpg, *.png"; writes pass the
        /// whole string to the group's SetExtensions to parse.
        /// </summary>
        public string Extensions
        {
            get
            {
                return string.Join(", ", _group.Extensions);
            }
            set
            {
                _group.SetExtensions(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copies between the wrapped groups only: the target's IsSelected is untouched and no
        /// change notification is raised on it.
        /// </summary>
        public void CopyTo(ExtensionGroupVM vm)
        {
            _group.CopyTo(vm._group);
        }

        public IEFExtensionGroup GetGroup()
        {
            return _group;
        }
    }
}
