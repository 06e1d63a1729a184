/*
 * Keeps the duplicate-search scope settings a user edits: folders to include and exclude, included
 * and excluded extensions, creation-date and file-size ranges, and which file attributes are
 * allowed. The constructor registers this instance with a settings profile and loads it. After
 * that, the commands change the state through dialogs, the clipboard and list selection.
 * GetFolderFilters and GetFileFilters turn the state into filter objects resolved from the
 * container. The delete commands' CanExecute depends on the folder lists. Each method that changes
 * a list therefore raises CanExecuteChanged afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism.Commands;
using Unity;
using WELTERIX.Common.Configuration;
using WELTERIX.Common.Servicies.Interface.ObjectStorage;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.Common.Utils.CustomTypes;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.Interfaces.FileFilters;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.Interfaces.FolderFilters;
using WELTERIX.FastDup.VM.Windows;

namespace WELTERIX.FastDup.VM.FileFolderFilters
{
	public class FolderFilterVM : BaseVM
	{
		private readonly IUnityContainer _unity;
		/// <summary>
		/// These two instances come from separate Resolve calls. The extension properties, the
		/// extension dialog and GetFileFilters all read and write them directly, and no string copy
		/// of the extensions is kept.
		/// </summary>
		private readonly IEFExtensionGroup _includeExtensionGroup;
		private readonly IEFExtensionGroup _excludeExtensionGroup;

		/// <summary>
		/// These hold the backing lists for IncludeFolders and ExcludeFolders. Each item pairs a
		/// path with an IsSelected flag, and the delete and select methods act on that flag.
		/// </summary>
		public ObservableCollectionEx<ObservableString> _includeFolders;
		public ObservableCollectionEx<ObservableString> _excludeFolders;
		public DateTime? _createDateFrom;
		public DateTime? _createDateTo;
		private long? _fileSizeFrom;
		private long? _fileSizeTo;
		/// <summary>
		/// These are positions in FileSizeUnits. CalculateByteSize maps index 0, 1 and 2 to
		/// multipliers of 1024, 1024² and 1024³, and any other index throws.
		/// </summary>
		private int _fileSizeUnitIndexFrom;
		private int _fileSizeUnitIndexTo;
		private bool _hidden;
		private bool _system;
		private bool _temporary;
		private bool _compressed;

		private DelegateCommand _addIncludeFolderCommand;
		private DelegateCommand _addExcludeFolderCommand;
		private DelegateCommand _deleteIncludeFolderCommand;
		private DelegateCommand _deleteExcludeFolderCommand;
		private DelegateCommand _deleteAllIncludeFoldersCommand;
		private DelegateCommand _deleteAllExcludeFoldersCommand;
		private DelegateCommand _pasteIncludeFolderCommand;
		private DelegateCommand _pasteExcludeFolderCommand;
		private DelegateCommand _editIncludeExtensionsCommand;
		private DelegateCommand _editExcludeExtensionsCommand;

		[PropertySetting(SerializeAs = "Xml", Nullable = true, DefaultValue = null)]
		public ObservableCollectionEx<ObservableString> IncludeFolders
		{
			get { return _includeFolders; }
			private set
			{
				// A null value, such as a missing saved setting, is stored as an empty collection.
				_includeFolders = value ?? new ObservableCollectionEx<ObservableString>();
				OnPropertyChanged("IncludeFolders");
			}
		}

		[PropertySetting(SerializeAs = "Xml", Nullable = true, DefaultValue = null)]
		public ObservableCollectionEx<ObservableString> ExcludeFolders
		{
			get { return _excludeFolders; }
			private set
			{
				_excludeFolders = value ?? new ObservableCollectionEx<ObservableString>();
				OnPropertyChanged("ExcludeFolders");
			}
		}

		[PropertySetting(Nullable=true, DefaultValue = null)]
		public string IncludeFileExtensions
		{
			// The getter joins the group's extensions with ", ". The setter hands the raw string
			// to SetExtensions, so how it is split depends on that method.
			get { return string.Join(", ", _includeExtensionGroup.Extensions); }
			set
			{
				_includeExtensionGroup.SetExtensions(value);
				OnPropertyChanged("IncludeFileExtensions");
			}
		}

		[PropertySetting(Nullable = true, DefaultValue = null)]
		public string ExcludeFileExtensions
		{
			get { return string.Join(", ", _excludeExtensionGroup.Extensions); }
			set
			{
				_excludeExtensionGroup.SetExtensions(value);
				OnPropertyChanged("ExcludeFileExtensions");
			}
		}

		[PropertySetting(SerializeAs = "Binary", Nullable=true, DefaultValue = null)]
		public DateTime? CreateDateFrom
		{
			get
			{
				return _createDateFrom;
			}
			set
			{
				_createDateFrom = value;
				OnPropertyChanged("CreateDateFrom");
			}
		}

		[PropertySetting(SerializeAs = "Binary", Nullable=true, DefaultValue = null)]
		public DateTime? CreateDateTo
		{
			get
			{
				return _createDateTo;
			}
			set
			{
				_createDateTo = value;
				OnPropertyChanged("CreateDateTo");
			}
		}

		[PropertySetting(DefaultValue = null)]
		public int FileSizeUnitIndexFrom
		{
			get
			{
				return _fileSizeUnitIndexFrom;
			}
			set
			{
				_fileSizeUnitIndexFrom = value;
				OnPropertyChanged("FileSizeUnitIndexFrom");
			}
		}

		[PropertySetting(SerializeAs = "Binary", Nullable = true, DefaultValue = null)]
		public long? FileSizeFrom
		{
			get { return _fileSizeFrom; }
			set
			{
				if (!value.HasValue)
				{
					_fileSizeFrom = null;
					OnPropertyChanged("FileSizeFrom");
					return;
				}

				// The value is clamped to the range 0 to int.MaxValue. For example, -5 becomes 0
				// and 3,000,000,000 becomes 2,147,483,647. Even at the largest unit this keeps the
				// byte count below long.MaxValue: 2,147,483,647 × 1,073,741,824 is about 2.3 ×
				// 10^18.
				_fileSizeFrom = Math.Max(0, Math.Min(value.Value, int.MaxValue));
				OnPropertyChanged("FileSizeFrom");
			}
		}

		[PropertySetting(DefaultValue = null)]
		public int FileSizeUnitIndexTo
		{
			get
			{
				return _fileSizeUnitIndexTo;
			}
			set
			{
				_fileSizeUnitIndexTo = value;
				OnPropertyChanged("FileSizeUnitIndexTo");
			}
		}

		[PropertySetting(SerializeAs = "Binary", Nullable = true, DefaultValue = null)]
		public long? FileSizeTo
		{
			get { return _fileSizeTo; }
			set
			{
				if (!value.HasValue)
				{
					_fileSizeTo = null;
					OnPropertyChanged("FileSizeTo");
					return;
				}

				// The clamp and null handling match FileSizeFrom.
				_fileSizeTo = Math.Max(0, Math.Min(value.Value, int.MaxValue));
				OnPropertyChanged("FileSizeTo");
			}
		}

		/// <summary>
		/// The order of the enum names defines what each unit index means to CalculateByteSize.
		/// </summary>
		public string[] FileSizeUnits { get { return Enum.GetNames(typeof (FileSizeUnit)); }}

		[PropertySetting(DefaultValue=false)]
		public bool Hidden
		{
			get
			{
				return _hidden;
			}
			set
			{
				_hidden = value;
				OnPropertyChanged("Hidden");
			}
		}

		[PropertySetting(DefaultValue = false)]
		public bool System
		{
			get
			{
				return _system;
			}
			set
			{
				_system = value;
				OnPropertyChanged("System");
			}
		}

		[PropertySetting(DefaultValue = false)]
		public bool Temporary
		{
			get
			{
				return _temporary;
			}
			set
			{
				_temporary = value;
				OnPropertyChanged("Temporary");
			}
		}

		[PropertySetting(DefaultValue = false)]
		public bool Compressed
		{
			get
			{
				return _compressed;
			}
			set
			{
				_compressed = value;
				OnPropertyChanged("Compressed");
			}
		}

		public ICommand AddIncludeFolderCommand
		{
			// Each command is created on first access and then cached. UpdateIncludeFolderCommands
			// and UpdateExcludeFolderCommands cast the cached objects back to DelegateCommand.
			get { return _addIncludeFolderCommand ?? (_addIncludeFolderCommand = new DelegateCommand(AddIncludeFolders)); }
		}

		public ICommand AddExcludeFolderCommand
		{
			get { return _addExcludeFolderCommand ?? (_addExcludeFolderCommand = new DelegateCommand(AddExcludeFolders)); }
		}

		public ICommand DeleteIncludeFolderCommand
		{
			get { return _deleteIncludeFolderCommand ?? (_deleteIncludeFolderCommand = new DelegateCommand(DeleteIncludeFolder, CanEditIncludeFolder)); }
		}

		public ICommand DeleteExcludeFolderCommand
		{
			get { return _deleteExcludeFolderCommand ?? (_deleteExcludeFolderCommand = new DelegateCommand(DeleteExcludeFolder, CanEditExcludeFolder)); }
		}

		public ICommand DeleteIncludeAllFoldersCommand
		{
			// Prism re-evaluates this lambda only when RaiseCanExecuteChanged is called. For that
			// reason, every method that changes a list calls an Update method.
			get { return _deleteAllIncludeFoldersCommand ?? (_deleteAllIncludeFoldersCommand = new DelegateCommand(DeleteAllIncludeFolders, () => IncludeFolders.Any())); }
		}

		public ICommand DeleteExcludeAllFoldersCommand
		{
			get { return _deleteAllExcludeFoldersCommand ?? (_deleteAllExcludeFoldersCommand = new DelegateCommand(DeleteAllExcludeFolders, () => ExcludeFolders.Any())); }
		}

		public ICommand PasteIncludeFolderCommand
		{
			get { return _pasteIncludeFolderCommand ?? (_pasteIncludeFolderCommand = new DelegateCommand(PasteIncludeFolder)); }
		}

		public ICommand PasteExcludeFolderCommand
		{
			get { return _pasteExcludeFolderCommand ?? (_pasteExcludeFolderCommand = new DelegateCommand(PasteExcludeFolder)); }
		}

		public ICommand EditIncludeExtensionsCommand { get { return _editIncludeExtensionsCommand ?? (_editIncludeExtensionsCommand = new DelegateCommand(EditIncludeExtensions));} }

		public ICommand EditExcludeExtensionsCommand { get { return _editExcludeExtensionsCommand ?? (_editExcludeExtensionsCommand = new DelegateCommand(EditExcludeExtensions)); } }

		public FolderFilterVM()
		{
		}

		public FolderFilterVM(IUnityContainer unity)
		{
			// The extension groups must exist before Load runs. Loading may call the
			// IncludeFileExtensions and ExcludeFileExtensions setters, and those write into the
			// groups.
			_unity = unity;
			_includeExtensionGroup = _unity.Resolve<IEFExtensionGroup>();
			_excludeExtensionGroup = _unity.Resolve<IEFExtensionGroup>();

			// The profile is created for this instance and given its properties through AddAll.
			// Load then fills them from stored settings.
			var profile = _unity.Resolve<ApplicationSettingsCollection>().Create(this);

			profile.Settings.AddAll(this);
			profile.Load();
		}

		public List<IEFFolderFilter> GetFolderFilters()
		{
			var folderFilters = new List<IEFFolderFilter>();

			// The returned list contains all include filters followed by all exclude filters. Each
			// filter is a new container instance with IncludeSubfolders set to true.
			foreach (var folder in IncludeFolders)
			{
				var filter = _unity.Resolve<IEFFolderFilter>();

				filter.Path = folder.Value;
				filter.ActionType = EFFilterActionType.Include;
				filter.IncludeSubfolders = true;

				folderFilters.Add(filter);
			}

			foreach (var folder in ExcludeFolders)
			{
				var filter = _unity.Resolve<IEFFolderFilter>();

				filter.Path = folder.Value;
				filter.ActionType = EFFilterActionType.Exclude;
				filter.IncludeSubfolders = true;

				folderFilters.Add(filter);
			}

			return folderFilters;
		}

		public List<IEFFileFilter> GetFileFilters()
		{
			var fileFilters = new List<IEFFileFilter>();

			// extension filters
			if (_includeExtensionGroup.Extensions.Any())
			{
				var filter = _unity.Resolve<IEFFileFilterExtension>();

				filter.ActionType = EFFilterActionType.Include;
				// The filter receives the result of Clone, not the group that this view model
				// keeps editing.
				filter.ExtensionGroup = _includeExtensionGroup.Clone();

				fileFilters.Add(filter);
			}

			if (_excludeExtensionGroup.Extensions.Any())
			{
				var filter = _unity.Resolve<IEFFileFilterExtension>();

				filter.ActionType = EFFilterActionType.Exclude;
				filter.ExtensionGroup = _excludeExtensionGroup.Clone();

				fileFilters.Add(filter);
			}

			// One bound alone is enough to add the filter; the other bound is passed through as
			// null.
			if (CreateDateFrom != null || CreateDateTo != null)
			{
				var filter = _unity.Resolve<IEFFileFilterCreateDate>();

				filter.ActionType = EFFilterActionType.Include;
				filter.CreateDateFrom = CreateDateFrom;
				filter.CreateDateTo = CreateDateTo;

				fileFilters.Add(filter);
			}

			if (FileSizeTo != null || FileSizeFrom != null)
			{
				var filter = _unity.Resolve<IEFFileFilterSize>();

				filter.ActionType = EFFilterActionType.Include;
				// Each bound is converted to bytes separately, and a null bound stays null. For
				// example, FileSizeFrom 5 with unit index 1 becomes 5 × 1,048,576 = 5,242,880.
				filter.FileSizeFrom = CalculateByteSize(FileSizeFrom, FileSizeUnitIndexFrom);
				filter.FileSizeTo = CalculateByteSize(FileSizeTo, FileSizeUnitIndexTo);

				fileFilters.Add(filter);
			}

			// This filter is always added with the Exclude action. Each attribute the user left
			// unchecked is set to true, so files with that attribute are excluded. For example, if
			// Hidden is false and the rest are true, only Hidden is set. If all four are checked,
			// this code sets no attribute flag.
			var attrFilter = _unity.Resolve<IEFFileFilterAttr>();

			attrFilter.ActionType = EFFilterActionType.Exclude;
			
			if (!Hidden) attrFilter.Hidden = true;
			if (!Compressed) attrFilter.Compressed = true;
			if (!System) attrFilter.System = true;
			if (!Temporary) attrFilter.Temporary = true;

			fileFilters.Add(attrFilter);
			
			return fileFilters;
		}

		public void SelectIncludeFolder(List<string> folders)
		{
			// An item is marked selected only if its Value is in the list. List.Contains compares
			// strings case-sensitively, unlike the duplicate checks, which ignore case.
			IncludeFolders.ForEach(x => x.IsSelected = folders.Contains(x.Value));
			UpdateIncludeFolderCommands();
		}

		public void SelectExcludeFolder(List<string> folders)
		{
			ExcludeFolders.ForEach(x => x.IsSelected = folders.Contains(x.Value));
			UpdateExcludeFolderCommands();
		}

		#region commands logic
		private bool CanEditIncludeFolder()
		{
			return IncludeFolders.Any(x => x.IsSelected);
		}

		private bool CanEditExcludeFolder()
		{
			return ExcludeFolders.Any(x => x.IsSelected);
		}

		private void AddIncludeFolders()
		{
			AddFolders(IncludeFolders); 
			UpdateIncludeFolderCommands();
		}

		private void AddExcludeFolders()
		{
			AddFolders(ExcludeFolders);
			UpdateExcludeFolderCommands();
		}

		private void AddFolders(ObservableCollectionEx<ObservableString> observableFolders)
		{
			// The dialog is resolved by the name of the window type. It is shown with no view
			// model and no owner.
			var dialog = _unity.Resolve<IDialogWindow>(WindowType.FolderDialog.ToString());
			var service = _unity.Resolve<IWindowService>();

			service.ShowDialog<object>(dialog, null, null);
			
			// A null result leaves the list and the commands unchanged.
			var folders = (List<string>)dialog.Result;
			if (folders == null)
				return;

			// Each path is normalized first and then compared case-insensitively with the current
			// items. That includes items added earlier in the same batch. An exception for one
			// path is swallowed and only that path is skipped.
			folders.ForEach(x =>
			{
				try
				{
					string path = GetDirectoryName(x);
					if (observableFolders.All(s => string.Compare(s.Value, path, StringComparison.OrdinalIgnoreCase) != 0))
						observableFolders.Add(new ObservableString{Value = path});
				}
				catch {}
			});
		}

		private void DeleteIncludeFolder()
		{
			// The selected items are copied with ToList first, so the removals do not change the
			// sequence being enumerated.
			var selected = IncludeFolders.Where(x => x.IsSelected).ToList();
			selected.ForEach(x => IncludeFolders.Remove(x));
			UpdateIncludeFolderCommands();
		}

		private void DeleteExcludeFolder()
		{
			var selected = ExcludeFolders.Where(x => x.IsSelected).ToList();
			selected.ForEach(x => ExcludeFolders.Remove(x));
			UpdateExcludeFolderCommands();
		}

		private void DeleteAllIncludeFolders()
		{
			IncludeFolders.Clear();
			UpdateIncludeFolderCommands();
		}

		private void DeleteAllExcludeFolders()
		{
			ExcludeFolders.Clear();
			UpdateExcludeFolderCommands();
		}

		private void PasteIncludeFolder()
		{
			try
			{
				// The clipboard text is normalized like a dialog path. It is added only if the
				// directory exists and is not already listed, ignoring case. Any exception leaves
				// the list unchanged.
				var path = GetDirectoryName(Clipboard.GetText());
				if (Directory.Exists(path) && IncludeFolders.All(x => string.Compare(x.Value, path, StringComparison.OrdinalIgnoreCase) != 0))
					IncludeFolders.Add(new ObservableString{ Value = path });
				UpdateIncludeFolderCommands();
			}
			catch { }
		}

		private void PasteExcludeFolder()
		{
			try
			{
				var path = GetDirectoryName(Clipboard.GetText());
				if (Directory.Exists(path) && ExcludeFolders.All(x => string.Compare(x.Value, path, StringComparison.OrdinalIgnoreCase) != 0))
					ExcludeFolders.Add(new ObservableString{ Value = path });
				UpdateExcludeFolderCommands();
			}
			catch { }
		}

		private void EditIncludeExtensions()
		{
			// EditExtensions changes the group directly without going through the property setter.
			// This notification is therefore the only signal that the displayed text changed.
			if (EditExtensions(_includeExtensionGroup))
				OnPropertyChanged("IncludeFileExtensions");
		}

		private void EditExcludeExtensions()
		{
			if (EditExtensions(_excludeExtensionGroup))
				OnPropertyChanged("ExcludeFileExtensions");
		}

		/// <summary>
		/// This returns true only when the dialog is confirmed, after the group has been replaced
		/// with the dialog's extensions.
		/// </summary>
		private bool EditExtensions(IEFExtensionGroup group)
		{
			var dialog = _unity.Resolve<IDialogWindow>(WindowType.FileGroupDialog.ToString());
			var service = _unity.Resolve<IWindowService>();

			var vm = new ExtensionGroupListVM(_unity);
			vm.SelectExtensions(group);

			var objectStorage = _unity.Resolve<IObjectStorageService>();
			// The dialog is registered under its window-type name only while ShowDialog runs. The
			// main window is fetched from the same storage and used as the owner.
			objectStorage.AddInstance(WindowType.FileGroupDialog.ToString(), dialog);

			service.ShowDialog(dialog, vm, objectStorage.GetInstance<IWindow>(WindowType.MainWindow.ToString()));

			objectStorage.RemoveInstance(WindowType.FileGroupDialog.ToString());

			// DialogResult is a nullable bool, so a null result counts as cancelled, just like
			// false.
			if (dialog.DialogResult == true)
			{
				vm.SaveModifications();
				group.SetExtensions(vm.GetExtensions());
				return true;
			}
			return false;
		}

		private long? CalculateByteSize(long? size, int unitIndex)
		{
			if (!size.HasValue)
				return null;

			// The multiplier is 1024 raised to the power unitIndex + 1. For example, size 2 with
			// index 2 gives 2 × 1,073,741,824 = 2,147,483,648 bytes.
			switch (unitIndex)
			{
				case 0:
					return size * 1024;
				case 1:
					return size * 1024 * 1024;
				case 2:
					return size * 1024 * 1024 * 1024;
			}
			throw new Exception("Bad size unit.");
		}
		#endregion

		/// <summary>
		/// This refreshes both delete commands for the include list. It is called after every add,
		/// delete, paste or selection change.
		/// </summary>
		private void UpdateIncludeFolderCommands()
		{
			((DelegateCommand) DeleteIncludeFolderCommand).RaiseCanExecuteChanged();
			((DelegateCommand) DeleteIncludeAllFoldersCommand).RaiseCanExecuteChanged();
		}

		private void UpdateExcludeFolderCommands()
		{
			((DelegateCommand)DeleteExcludeFolderCommand).RaiseCanExecuteChanged();
			((DelegateCommand)DeleteExcludeAllFoldersCommand).RaiseCanExecuteChanged();
		}

		private string GetDirectoryName(string path)
		{
			path = new DirectoryInfo(path).FullName;
			// The path is resolved to a full path, and trailing backslashes are trimmed except on
			// a drive root. For example, "C:\Data\" becomes "C:\Data", but "C:\" stays as it is,
			// because "C:" alone names the current directory on that drive.
			if (path.Length > 2 && path[path.Length-1] == '\\' && path[path.Length-2] != ':')
				path = path.TrimEnd('\\');
			return path;
		}
	}
}
