/*
 * Acts as the main window's view model, running a duplicate search and exposing profile, progress
 * and result child view models along with commands for the window. Settings are loaded in the
 * constructor and saved on close or on request, and each command's availability follows
 * IsSearchInProgress, so UpdateCommands must run whenever that flag changes. _lock guards the
 * cancellation source and the quit-on-complete flag. These are shared between CanCloseApp, which
 * can ask for exit during a search, and UpdateResult, which closes the main window once the search
 * ends.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WELTERIX.Common.Configuration;
using WELTERIX.Common.Servicies.Interface.ObjectStorage;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.VM.Progress;
using WELTERIX.FastDup.VM.Windows;
using Microsoft.Practices.Prism.Commands;
using Unity;

namespace WELTERIX.FastDup.VM
{
	internal partial class MainVM : BaseVM
	{
		private readonly IUnityContainer _unity;
		private readonly object _lock;
		private readonly ApplicationSettings _appSettings;
		private readonly ProfileVM _profileVM;
		private readonly ProgressVM _progressVM;
		private readonly ResultVM _resultVM;
		private IEFDupFinder _finder;
		/// <summary>
		/// Set by CanCloseApp when the user confirms quitting during a search. UpdateResult reads
		/// it to close the main window after results arrive.
		/// </summary>
		private bool _quitOnComplete;
		/// <summary>
		/// Null whenever no search is running, since UpdateResult clears it under _lock.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		#region Properties
		public ProfileVM ProfileVM
		{
			get { return _profileVM; }
		}

		public ProgressVM ProgressVM
		{
			get { return _progressVM; }
		}
		public ResultVM ResultVM
		{
			get { return _resultVM; }
		}
		public String Version
		{
			get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}

		public Boolean IsSearchInProgress
		{
			get { return _isSearchInProgress; }
			set
			{
				_isSearchInProgress = value;
				OnPropertyChanged("IsSearchInProgress");
			}
		}
		/// <summary>
		/// The attribute gives this property a default of true when no stored setting exists for
		/// it.
		/// </summary>
		[PropertySetting(DefaultValue = true)]
		public Boolean SaveProfileOnExit
		{
			get { return _saveProfileOnExit; }
			set
			{
				_saveProfileOnExit = value;
				OnPropertyChanged("SaveProfileOnExit");
			}
		}
		#endregion
		#region CTOR
		public MainVM()
		{
		}
		public MainVM(IUnityContainer container)
		{
			_unity = container;
			_lock = new object();
			// Properties of this view model are registered with the settings and then loaded, so
			// stored values overwrite defaults before the child view models are built.
			_appSettings = new ApplicationSettings(this);
			_appSettings.Settings.AddAll(this);
			_appSettings.Load();
			_profileVM = new ProfileVM(_unity);
			_progressVM = new ProgressVM();
			_resultVM = new ResultVM(_unity);
			// Search is allowed only while at least one include folder exists, so edits to that
			// list re-evaluate the commands.
			ProfileVM.FolderFilterVM.IncludeFolders.CollectionChanged += (sender, args) => UpdateCommands();
		}
		public void Initialize()
		{
			_profileVM.CreateDefaultProfile();
		}
		#endregion
		#region Commands

		#region SearchCommand
		private Boolean _isSearchInProgress;
		private Boolean _saveProfileOnExit;
		private DelegateCommand _searchCommand;
		public DelegateCommand SearchCommand
		{
			// Each command is created lazily on first access and reused afterwards.
			get { return _searchCommand ?? (_searchCommand = new DelegateCommand(Search, CanSearch)); }
		}
		#endregion

		#region CancelCommand
		private DelegateCommand _cancelCommand;
		public DelegateCommand CancelCommand
		{
			// Cancel is enabled only during a search, while the profile save and reset commands
			// below are enabled only outside one.
			get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelSearch, () => IsSearchInProgress)); }
		}
		#endregion

		#region SaveProfileSettingsCommand
		private DelegateCommand _saveProfileSettingsCommand;
		public DelegateCommand SaveProfileSettingsCommand
		{
			get { return _saveProfileSettingsCommand ?? (_saveProfileSettingsCommand = new DelegateCommand(SaveSettings, () => !IsSearchInProgress)); }
		}
		#endregion

		#region ResetProfileSettingsCommand

		private DelegateCommand _resetProfileSettingsCommand;
		public DelegateCommand ResetProfileSettingsCommand
		{
			get { return _resetProfileSettingsCommand ?? (_resetProfileSettingsCommand = new DelegateCommand(ResetProfileSettings, () => !IsSearchInProgress)); }
		}
		#endregion

		#region CloseCommand

		private DelegateCommand _closeCommand;
		public DelegateCommand CloseCommand
		{
			get { return _closeCommand ?? (_closeCommand = new DelegateCommand(() =>
			{
				if (CanCloseApp())
				{
					System.Windows.Application.Current.Shutdown();
				}
			})); }
		}
		#endregion

		#region ShowLicenseCommand
		private DelegateCommand _showLicenseCommand;
		public DelegateCommand ShowLicenseCommand
		{
			get { return _showLicenseCommand ?? (_showLicenseCommand = new DelegateCommand(ShowLicense)); }
		}
		#endregion

		#region ShowAboutCommand
		private DelegateCommand _showAboutCommand;
		public DelegateCommand ShowAboutCommand
		{
			get { return _showAboutCommand ?? (_showAboutCommand = new DelegateCommand(ShowAbout)); }
		}
		#endregion
		#endregion

		public bool CanCloseApp()
		{
			if (!IsSearchInProgress)
			{
				return true;
			}
			// When a search is running, the user confirms through a modal dialog owned by the main
			// window before the app may quit.
			var dialog = _unity.Resolve<IDialogWindow>(WindowType.ConfirmCancelAndQuit.ToString());
			var ws = _unity.Resolve<IWindowService>();
			var os = _unity.Resolve<IObjectStorageService>();
			ws.ShowDialog<object>(dialog, null, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
			// ReSharper disable once PossibleInvalidOperationException
			if (dialog.DialogResult == true)
			{
				//Если упросили выходить, заставил обработаться в 
				if (IsSearchInProgress)
				{
					// Quitting during a search is deferred: the flag is set and the search is
					// cancelled, and false keeps the app open until UpdateResult closes the main
					// window.
					lock (_lock)
					{
						_quitOnComplete = true;
						if (_cancellationTokenSource != null)
						{
							_cancellationTokenSource.Cancel(false);
						}
					}
					return false;
				}
				// Reached when the search finished while the confirmation dialog was still open.
				return true;
			}
			return false;
		}

		public void OnApplicationClosing()
		{
			SaveSettings();
		}

		private void SaveSettings()
		{
			//Обрабатываем данные, чтоб при перезагрузке они правильно загрузились
			_appSettings.Save();
			// Application settings are always saved, and the profile settings collection is saved
			// only when SaveProfileOnExit is true.
			if (SaveProfileOnExit)
			{
				_unity.Resolve<ApplicationSettingsCollection>().Save();
			}
		}
		#region Search

		private void CancelSearch()
		{
			//UI может послать несколько запросов отмена
			if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
			{
				// The progress view shows the canceling step before cancellation is requested.
				ProgressVM.SetStep(ProgressVM.Step.Canceling);
				_cancellationTokenSource.Cancel(false);
			}
		}

		private void UpdateResult()
		{
			// Results are applied even after cancellation, and then the flag reset and
			// UpdateCommands re-enable search and the profile commands.
			_resultVM.SetResult(_finder.GetResult());
			IsSearchInProgress = false;
			UpdateCommands();
			lock (_lock)
			{
				_cancellationTokenSource = null;
				if (_quitOnComplete)
				{
					var os = _unity.Resolve<IObjectStorageService>();
					var window = os.GetInstance<Window>(WindowType.MainWindow.ToString());
					// The close is queued on the dispatcher rather than called inside the lock.
					Dispatcher.CurrentDispatcher.BeginInvoke((Action)(window.Close));
				}
			}
		}

		private bool CanSearch()
		{
			// Null checks on the profile and its folder filter come before the folder count.
			return !IsSearchInProgress && ProfileVM != null && ProfileVM.FolderFilterVM != null && ProfileVM.FolderFilterVM.IncludeFolders.Count > 0;
		}
		#endregion

		#region ShowAbout
		private void ShowLicense()
		{
			var window = _unity.Resolve<IDialogWindow>(WindowType.LicenseDialog.ToString());
			var ws = _unity.Resolve<IWindowService>();
			var os = _unity.Resolve<IObjectStorageService>();
			ws.ShowDialog<object>(window, null, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
		}

		private void ShowAbout()
		{
			var window = _unity.Resolve<IDialogWindow>(WindowType.AboutDialog.ToString());
			var ws = _unity.Resolve<IWindowService>();
			var os = _unity.Resolve<IObjectStorageService>();
			// Unlike ShowLicense, this passes the view model itself as the dialog's data.
			ws.ShowDialog<object>(window, this, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
		}
		#endregion

		private void UpdateCommands()
		{
			// This covers the four commands with a CanExecute condition. The close, license and
			// about commands are always enabled.
			SearchCommand.RaiseCanExecuteChanged();
			CancelCommand.RaiseCanExecuteChanged();
			SaveProfileSettingsCommand.RaiseCanExecuteChanged();
			ResetProfileSettingsCommand.RaiseCanExecuteChanged();
		}
		private void ResetProfileSettings()
		{
			var pc = _unity.Resolve<ApplicationSettingsCollection>();
			pc.Reset();
			// The reset gives FolderFilterVM a new IncludeFolders list, which is hooked like the first.
			ProfileVM.FolderFilterVM.IncludeFolders.CollectionChanged += (sender, args) => UpdateCommands();
			UpdateCommands();
			// The reset values are written back at once, so they persist even if the app is later
			// closed without saving.
			pc.Save();
		}
	}
}
