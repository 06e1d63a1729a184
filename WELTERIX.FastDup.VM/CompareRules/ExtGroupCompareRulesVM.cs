/*
 * Wraps one extension group for display. It exposes the group's name, its extensions joined into
 * one string, and one view model per compare-rule type. Name and Extensions read straight through
 * the wrapped group, so that group must be set before either is used. The seven rule view models
 * sit in fields behind read-only properties, and LoadRules creates one of each.
 */
using WELTERIX.FastDup.Interfaces.CompareRules;
using WELTERIX.FastDup.Interfaces.Extensions;
using Microsoft.Practices.ObjectBuilder2;
using System;
using System.ComponentModel;
using System.Linq;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class ExtGroupCompareRulesVM : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private IEFExtensionGroup _extGroup;

		private CompareRuleContentVM _ruleContentVM;
		private CompareRuleHashVM _ruleHashVM;
		private CompareRuleSizeVM _ruleSizeVM;
		private CompareRuleNameVM _ruleNameVM;
		private CompareRuleImageVM _ruleImageVM;
		private CompareRuleMusicVM _ruleMusicVM;
		private CompareRuleDatesVM _ruleDatesVM;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public ExtGroupCompareRulesVM()
		{
		}

		public String ExtGroupName
		{
			get
			{
				return _extGroup.Name;
			}
			set
			{
				// Writes straight into the wrapped group, and notifies only when the new name
				// differs.
				if (_extGroup.Name != value)
				{
					_extGroup.Name = value;
					OnPropertyChanged("ExtGroupName");
				}
			}
		}

		public String Extensions
		{
			get
			{
				// Joins with a comma and a space, so jpg, png, gif becomes "jpg, png, gif";
				// Aggregate without a seed needs at least one extension.
				return _extGroup.Extensions.Aggregate((accum, item) => accum + ", " + item);
			}
			set
			{
			}
		}

		public CompareRuleContentVM RuleContentVM
		{
			get
			{
				return _ruleContentVM;
			}
		}

		public CompareRuleHashVM RuleHashVM
		{
			get
			{
				return _ruleHashVM;
			}
		}

		public CompareRuleSizeVM RuleSizeVM
		{
			get
			{
				return _ruleSizeVM;
			}
		}

		public CompareRuleNameVM RuleNameVM
		{
			get
			{
				return _ruleNameVM;
			}
		}

		public CompareRuleImageVM RuleImageVM
		{
			get
			{
				return _ruleImageVM;
			}
		}

		public CompareRuleMusicVM RuleMusicVM
		{
			get
			{
				return _ruleMusicVM;
			}
		}

		public CompareRuleDatesVM RuleDatesVM
		{
			get
			{
				return _ruleDatesVM;
			}
		}

        public void Initialize()
        {
        }

        public void LoadDefaultAllFiles()
		{
			LoadDefault(EFExtensionGroupType.All);
		}

		public void LoadDefaultImageFiles()
		{
			LoadDefault(EFExtensionGroupType.Images);
		}

		public void LoadDefaultMusicFiles()
		{
			LoadDefault(EFExtensionGroupType.Music);
		}

		private void LoadDefault(EFExtensionGroupType type)
		{
		}

		/// <summary>
		/// Each call replaces all seven rule view models with new instances; the four
		/// locator-backed ones resolve their implementations inside their constructors.
		/// </summary>
		private void LoadRules()
		{
			_ruleContentVM = new CompareRuleContentVM();
			_ruleHashVM = new CompareRuleHashVM();
			_ruleSizeVM = new CompareRuleSizeVM();
			_ruleNameVM = new CompareRuleNameVM();
			_ruleImageVM = new CompareRuleImageVM();
			_ruleMusicVM = new CompareRuleMusicVM();
			_ruleDatesVM = new CompareRuleDatesVM();
		}
	}
}
