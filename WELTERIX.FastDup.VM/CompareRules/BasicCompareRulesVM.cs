/*
 * Holds the basic duplicate-compare toggles, saves them through application settings, and turns
 * the enabled toggles into a list of rule objects resolved from the container. The container
 * constructor registers every property with a settings object and then loads it, so
 * PropertySetting defaults apply where nothing is stored. ContentRule forces SizeRule to read true
 * and makes it not editable, so a change to ContentRule also raises notices for SizeRule and
 * SizeRuleEnabled. GetCompareRules reads the effective property values at the moment it is called.
 */
using WELTERIX.Common.Configuration;
using WELTERIX.FastDup.Interfaces.CompareRules;
using Unity;
using System.Collections.Generic;
using System.ComponentModel;

namespace WELTERIX.FastDup.VM.CompareRules
{
	public class BasicCompareRulesVM : INotifyPropertyChanged
	{
		private readonly IUnityContainer _unity;

		/// <summary>
		/// Leaves the container unset and loads no settings; GetCompareRules resolves every rule
		/// through the container, so it needs the other constructor.
		/// </summary>
		public BasicCompareRulesVM()
		{
		}

		public BasicCompareRulesVM(IUnityContainer unity)
		{
			_unity = unity;
			// Order matters: the properties are registered with the settings before Load is
			// called.
			ApplicationSettings settings = _unity.Resolve<ApplicationSettingsCollection>().Create(this);
			settings.Settings.AddAll(this);
			settings.Load();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged == null)
			{
				return;
			}
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			// SizeRule and SizeRuleEnabled are computed from ContentRule, so bound controls learn
			// of them only through these extra notices; with ContentRule set to true, SizeRule
			// reads true and SizeRuleEnabled reads false.
			if (propertyName == "ContentRule")
			{
				PropertyChanged(this, new PropertyChangedEventArgs("SizeRuleEnabled"));
				PropertyChanged(this, new PropertyChangedEventArgs("SizeRule"));
			}
		}

		private bool _nameRule;
		[PropertySetting(DefaultValue = true)]
		public bool NameRule
		{
			get { return _nameRule; }
			set
			{
				if (_nameRule != value)
				{
					_nameRule = value;
					OnPropertyChanged("NameRule");
				}
			}
		}

		private bool _contentRule;
		/// <summary>
		/// if true, files of different size won't be called duplicates, otherwise sizes may be different
		/// </summary>
		[PropertySetting(DefaultValue = false)]
		public bool ContentRule
		{
			get { return _contentRule; }
			set
			{
				if (_contentRule != value)
				{
					_contentRule = value;
					OnPropertyChanged("ContentRule");
				}
			}
		}

		private bool _sizeRule;
		/// <summary>
		/// If true, only files of same size will be calld duplicates
		/// This check is considered both when contentrule is on and off
		/// </summary>
		[PropertySetting(DefaultValue = false)]
		public bool SizeRule
		{
			// The reported value is ContentRule OR the stored flag, so a stored false with
			// ContentRule on reads true.
			get { return ContentRule || _sizeRule; }
			// The stored flag takes effect again once ContentRule is turned off.
			set
			{
				// The setter compares against the stored flag, not the getter, so setting false
				// while ContentRule is on changes the stored value and raises a notice even though
				// the reported value stays true.
				if (_sizeRule != value)
				{
					_sizeRule = value;
					OnPropertyChanged("SizeRule");
				}
			}
		}

		/// <summary>
		/// Computed only; its notice comes from OnPropertyChanged whenever ContentRule changes.
		/// </summary>
		public bool SizeRuleEnabled
		{
			get { return !ContentRule; }
		}

		private bool _createDateRule;
		[PropertySetting(DefaultValue = false)]
		public bool CreateDateRule
		{
			get { return _createDateRule; }
			set
			{
				if (_createDateRule != value)
				{
					_createDateRule = value;
					OnPropertyChanged("CreateDateRule");
				}
			}
		}

		private bool _imageDateTaken;
		[PropertySetting(DefaultValue = false)]
		public bool ImageDateTaken
		{
			get { return _imageDateTaken; }
			set
			{
				if (_imageDateTaken != value)
				{
					_imageDateTaken = value;
					OnPropertyChanged("ImageDateTaken");
				}
			}
		}

		private bool _musicSongTitle;
		[PropertySetting(DefaultValue = false)]
		public bool MusicSongTitle
		{
			get { return _musicSongTitle; }
			set
			{
				if (_musicSongTitle != value)
				{
					_musicSongTitle = value;
					OnPropertyChanged("MusicSongTitle");
				}
			}
		}

		/// <summary>
		/// Load default values for the compare rules
		/// </summary>
		public void LoadDefaultSettings()
		{
			NameRule = true;
			ContentRule = false;
			SizeRule = false;
			CreateDateRule = false;
			ImageDateTaken = false;
			MusicSongTitle = false;
		}

		/// <summary>
		/// Adds one rule per enabled toggle in a fixed order: name, size, content, dates, image,
		/// music. With the defaults only NameRule is on, which gives a one-element list. With
		/// ContentRule on, SizeRule also reads true, so both the size and the content rule are
		/// added. If every toggle is off, the list is empty.
		/// </summary>
		public List<IEFCompareRule> GetCompareRules()
		{
			List<IEFCompareRule> rules = new List<IEFCompareRule>();

			if (NameRule)
			{
				rules.Add(_unity.Resolve<IEFCompareRuleName>());
			}

			if (SizeRule)
			{
				rules.Add(_unity.Resolve<IEFCompareRuleSize>());
			}

			if (ContentRule)
			{
				rules.Add(_unity.Resolve<IEFCompareRuleContent>());
			}

			if (CreateDateRule)
			{
				// The dates rule is set to match on creation date only, not on modification date.
				IEFCompareRuleDates rule = _unity.Resolve<IEFCompareRuleDates>();
				rule.CreateDate = true;
				rule.ModDate = false;
				rules.Add(rule);
			}

			if (ImageDateTaken)
			{
				// The image rule matches only on date taken, ignoring bit depth and resolution.
				IEFCompareRuleImage rule = _unity.Resolve<IEFCompareRuleImage>();
				rule.SameBitDepth = false;
				rule.SameResolution = false;
				rule.SameDateTaken = true;
				rules.Add(rule);
			}

			if (MusicSongTitle)
			{
				// The music rule matches only on song title, ignoring artist and album.
				IEFCompareRuleMusic rule = _unity.Resolve<IEFCompareRuleMusic>();
				rule.SameArtist = false;
				rule.SameAlbum = false;
				rule.SameTitle = true;
				rules.Add(rule);
			}

			return rules;
		}
	}
}
