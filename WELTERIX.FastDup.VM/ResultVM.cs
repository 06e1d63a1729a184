/*
 * Backs the duplicate-search result grid. SetResult flattens the groups of an IEFDupResult into
 * DupFiles, one DupFileVM per file tagged with a zero-based group index, and wires each file's
 * change notification to recompute the selection totals. Selection commands check files in bulk by
 * folder, by a pairwise comparison within each group, or by inversion. Each one sets
 * DupFileVM.DisableUpdates during its work and recalculates the totals once at the end. File
 * commands show a dialog, then move, rename or recycle the checked files, and drop them and any
 * group left with a single file from the list, while three refresh methods re-evaluate command
 * availability and grid column settings persist through application settings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WELTERIX.Common.Configuration;
using WELTERIX.Common.Servicies.Interface.ObjectStorage;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.Common.Utils.Format;
using WELTERIX.Common.Win32;
using WELTERIX.Common.Win32.FileSystem;
using WELTERIX.FastDup.Interfaces;
using WELTERIX.FastDup.Interfaces.FileSystem;
using WELTERIX.FastDup.VM.Windows;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Microsoft.VisualBasic.FileIO;

namespace WELTERIX.FastDup.VM {
    /// <summary>
    /// Inherits OnPropertyChanged from BaseVM. The instance is passed to the settings collection,
    /// so the PropertySetting-marked properties at the end take part in loading and saving.
    /// </summary>
    public class ResultVM : BaseVM
    {
        /// <summary>
        /// Used in the constructor to build the settings and again by each file command, which
        /// resolves its dialog, the window service and the object storage on demand.
        /// </summary>
        private readonly IUnityContainer _unity;
        /// <summary>
        /// Settings bound to this view model; loaded once in the constructor and saved again by
        /// ResetGridCommand.
        /// </summary>
        private readonly ApplicationSettings _appSettings;

        /// <summary>
        ///     Number of selected files 
        /// </summary>
        private int SelectedFileCount { get; set; }

        /// <summary>
        ///     Observable list of duplicate files
        /// </summary>
        public ObservableCollection<DupFileVM> DupFiles { get; private set; }

        /// <summary>
        /// Written directly by SetResult while numbering groups, so it bounds every GroupId (0 to
        /// count minus 1) and sizes the array in FindByDelegate. RemoveSelectedFiles does not lower
        /// it, so it can exceed the number of groups still listed.
        /// </summary>
        private int _dupGroups;
        /// <summary>
        ///     Number of duplicate groups
        /// </summary>
        public int DupGroupsCount
        {
            get { return _dupGroups; }
            // Refreshes only the commands guarded by HasDupGroups; no PropertyChanged is raised
            // for this property.
            set
            {
                _dupGroups = value;
                UpdateFileCommands();
            }
        }


        /// <summary>
        /// The grid's current row, which is separate from each file's Selected check mark. The
        /// folder, open and properties commands act on this row only.
        /// </summary>
        private DupFileVM _selectedItem;
        public DupFileVM SelectedItem
        {
            get { return _selectedItem; }
            // Re-evaluates every command guarded by IsFileSelected, without raising
            // PropertyChanged.
            set
            {
                _selectedItem = value;
                UpdateSelectedFileCommands();
            }
        }

        /// <summary>
        /// Holds the text "groups / extra copies" written by CalculateStats.
        /// </summary>
        private string _statsOriginalDuplicates;
        /// <summary>
        ///     Number of duplicates
        /// </summary>
        public string StatsOriginalDuplicates { get { return _statsOriginalDuplicates; } set { _statsOriginalDuplicates = value; OnPropertyChanged("StatsOriginalDuplicates"); } }
        /// <summary>
        /// Formatted byte total written by CalculateStats when a result is set.
        /// </summary>
        private string _statsReclaimableSpace;
        /// <summary>
        ///     Number of space that can be reclaimed
        /// </summary>
        public string StatsReclaimableSpace { get { return _statsReclaimableSpace; } set { _statsReclaimableSpace = value; OnPropertyChanged("StatsReclaimableSpace"); } }
        
        /// <summary>
        /// Holds "count / size" for checked files, rebuilt by CalculateSelectionStats.
        /// </summary>
        private string _statsSelectedFiles;
        /// <summary>
        ///     Number of selected files
        /// </summary>
        public string StatsSelectedFiles { get { return _statsSelectedFiles; } set { _statsSelectedFiles = value; OnPropertyChanged("StatsSelectedFiles"); } }
        /// <summary>
        /// Holds "count / size" for unchecked files, rebuilt by CalculateSelectionStats.
        /// </summary>
        private string _statsNotSelectedFiles;
        /// <summary>
        ///     Number of not selected files
        /// </summary>
        public string StatsNotSelectedFiles { get { return _statsNotSelectedFiles; } set { _statsNotSelectedFiles = value; OnPropertyChanged("StatsNotSelectedFiles"); } }

        /// <summary>
        /// Each command is created on the first read of its property and then cached, so the casts
        /// in the Update methods reach the same instance the view is bound to. Every command's
        /// guard is one of IsFileSelected, HasDupGroups or CanEditFiles.
        /// </summary>
        private DelegateCommand _selectFolderCommand;
        /// <summary>
        ///     Command which sets DupFileVM.Selected for all files in the current folder
        /// </summary>
        public ICommand SelectFolderCommand { get { return _selectFolderCommand ?? (_selectFolderCommand = new DelegateCommand(SelectFolder, IsFileSelected)); } }

        private DelegateCommand _selectFolderWithSubfoldersCommand;
        /// <summary>
        ///     Command which sets DupFileVM.Selected for all files in the current folder and all subfolders recoursively
        /// </summary>
        public ICommand SelectFolderWithSubfoldersCommand { get { return _selectFolderWithSubfoldersCommand ?? (_selectFolderWithSubfoldersCommand = new DelegateCommand(SelectFolderWithSubfolders, IsFileSelected)); } }

        private DelegateCommand _selectOtherFoldersCommand;
        /// <summary>
        ///     Command which selects the duplicates in other folders of files in the current folder and unselects the files in the current folder
        /// </summary>
        public ICommand SelectOtherFoldersCommand { get { return _selectOtherFoldersCommand ?? (_selectOtherFoldersCommand = new DelegateCommand(SelectOtherFolders, IsFileSelected)); } }

        /// <summary>
        /// The four keep-one commands and reverse selection are guarded by HasDupGroups and
        /// refreshed through UpdateFileCommands.
        /// </summary>
        private DelegateCommand _leaveNewerFilesCommand;
        /// <summary>
        ///     Leaves newer in each set of duplicates
        /// </summary>
        public ICommand LeaveNewerFilesCommand { get { return _leaveNewerFilesCommand ?? (_leaveNewerFilesCommand = new DelegateCommand(LeaveNewerFiles, HasDupGroups)); } }

        private DelegateCommand _leaveOlderFilesCommand;
        /// <summary>
        ///     Leaves older in each set of duplicates
        /// </summary>
        public ICommand LeaveOlderFilesCommand { get { return _leaveOlderFilesCommand ?? (_leaveOlderFilesCommand = new DelegateCommand(LeaveOlderFiles, HasDupGroups)); } }

        private DelegateCommand _leaveBiggerFilesCommand;
        /// <summary>
        ///     Leaves bigger in each set of duplicates
        /// </summary>
        public ICommand LeaveBiggerFilesCommand { get { return _leaveBiggerFilesCommand ?? (_leaveBiggerFilesCommand = new DelegateCommand(LeaveBiggerFiles, HasDupGroups)); } }

        private DelegateCommand _leaveSmallerFilesCommand;
        /// <summary>
        ///     Leaves smaller in each set of duplicates
        /// </summary>
        public ICommand LeaveSmallerFilesCommand { get { return _leaveSmallerFilesCommand ?? (_leaveSmallerFilesCommand = new DelegateCommand(LeaveSmallerFiles, HasDupGroups)); } }

        private DelegateCommand _reverseSelectionCommand;
        /// <summary>
        ///     Reverts the selection for all files
        /// </summary>
        public ICommand ReverseSelectionCommand { get { return _reverseSelectionCommand ?? (_reverseSelectionCommand = new DelegateCommand(ReverseSelection, HasDupGroups)); } }

        private DelegateCommand _unselectFolderCommand;
        /// <summary>
        ///     Sets DupFileVM.Selected = false for all files in the current folder
        /// </summary>
        public ICommand UnselectFolderCommand { get { return _unselectFolderCommand ?? (_unselectFolderCommand = new DelegateCommand(UnselectFolder, IsFileSelected)); } }

        private DelegateCommand _unselectFolderWithSubfoldersCommand;
        /// <summary>
        ///     Sets DupFileVM.Selected = false for all files in the current folder and all subfolders
        /// </summary>
        public ICommand UnselectFolderWithSubfoldersCommand { get { return _unselectFolderWithSubfoldersCommand ?? (_unselectFolderWithSubfoldersCommand = new DelegateCommand(UnselectFolderWithSubfolders, IsFileSelected)); } }

        /// <summary>
        /// Guarded by CanEditFiles, which needs at least one checked file, and refreshed by
        /// UpdateFileEditCommands like the rename, move and delete commands.
        /// </summary>
        private DelegateCommand _unselectAllCommand;

        /// <summary>
        ///     Command to clear file selection
        /// </summary>
        public ICommand UnselectAllCommand { get { return _unselectAllCommand ?? (_unselectAllCommand = new DelegateCommand(UnselectAll, CanEditFiles)); } }

        private DelegateCommand _renameFilesCommand;

        /// <summary>
        ///     Command to rename file names of selected files
        /// </summary>
        public ICommand RenameFilesCommand { get { return _renameFilesCommand ?? (_renameFilesCommand = new DelegateCommand(RenameFiles, CanEditFiles)); } }

        private DelegateCommand _renameMoveFilesCommand;

        /// <summary>
        ///     Command to rename selected files and move them to a different location
        /// </summary>
        public ICommand RenameMoveFilesCommand { get { return _renameMoveFilesCommand ?? (_renameMoveFilesCommand = new DelegateCommand(RenameMoveFiles, CanEditFiles)); } }

        private DelegateCommand _moveFilesCommand;

        /// <summary>
        ///     Command to move selected files to a different location
        /// </summary>
        public ICommand MoveFilesCommand { get { return _moveFilesCommand ?? (_moveFilesCommand = new DelegateCommand(MoveFiles, CanEditFiles)); } }

        private DelegateCommand _deleteFilesCommand;

        /// <summary>
        ///     Command to delete selected files
        /// </summary>
        public ICommand DeleteFilesCommand { get { return _deleteFilesCommand ?? (_deleteFilesCommand = new DelegateCommand(DeleteFiles, CanEditFiles)); } }

        /// <summary>
        /// The open and properties commands use SelectedItem, not the checked files.
        /// </summary>
        private DelegateCommand _openFileCommand;

        /// <summary>
        ///     Open selected file
        /// </summary>
        public ICommand OpenFileCommand { get { return _openFileCommand ?? (_openFileCommand = new DelegateCommand(OpenFile, IsFileSelected)); } }

        private DelegateCommand _openContainingFolderCommand;

        /// <summary>
        ///     Open containin folder for selected file
        /// </summary>
        public ICommand OpenContainingFolderCommand { get { return _openContainingFolderCommand ?? (_openContainingFolderCommand = new DelegateCommand(OpenContainingFolder, IsFileSelected)); } }

        private DelegateCommand _filePropertiesCommand;

        /// <summary>
        ///     Show propery dialog box for selected file
        /// </summary>
        public ICommand FilePropertiesCommand { get { return _filePropertiesCommand ?? (_filePropertiesCommand = new DelegateCommand(FileProperties, IsFileSelected)); } }

        public ResultVM(IUnityContainer unity)
        {
            _unity = unity;

            // Grid defaults are applied before the settings load, so values loaded afterwards
            // replace them.
            DupFiles = new ObservableCollection<DupFileVM>();
            SetDefaultResultGridProperties();

            // Creates settings bound to this view model and registers the instance with them
            // before Load runs.
            _appSettings = _unity.Resolve<ApplicationSettingsCollection>().Create(this);
            _appSettings.Settings.AddAll(this);
            _appSettings.Load();
        }

        /// <summary>
        ///     Sets the search result
        /// </summary>
        /// <param name="result"></param>
        public void SetResult(IEFDupResult result)
        {
            // The static flag is set while the list is rebuilt and cleared at the end, after stats
            // and commands have been refreshed once.
            DupFileVM.DisableUpdates = true;

            // Resets the field rather than DupGroupsCount, so commands are not refreshed here and
            // are refreshed once at the end instead.
            _dupGroups = 0;
            DupFiles.Clear();
            result.DupGroups.ForEach(x =>
                                         {
                                             // The post-increment yields ids in enumeration order.
                                             // With groups of 2, 3 and 2 files the ids are 0, 1
                                             // and 2, and the counter ends at 3, which is the
                                             // array size FindByDelegate uses.
                                             var id = _dupGroups++;
                                             x.Files.ForEach(y => DupFiles.Add(new DupFileVM { GroupId = id, FileInfo = y }));
                                         });
            // Each new file's PropertyChanged recalculates the totals and edit commands, so
            // toggling one check box in the grid updates the figures. Handlers from earlier calls
            // stay on the cleared objects and are not attached again.
            if (DupFiles.Count > 0)
                DupFiles.ForEach(x => x.PropertyChanged += (sender, args) =>
                                                               {
                                                                   CalculateSelectionStats();
                                                                   UpdateFileEditCommands();
                                                               });
            // Stats and all three command groups are refreshed explicitly because the field writes
            // above bypassed the property setters. The DupFiles notification then tells bindings
            // that the property changed as a whole.
            CalculateStats();
            CalculateSelectionStats();
            UpdateFileCommands();
            UpdateSelectedFileCommands();
            UpdateFileEditCommands();
            OnPropertyChanged("DupFiles");
            DupFileVM.DisableUpdates = false;
        }

        /// <summary>
        /// Checks every file whose folder equals the current row's folder, compared ordinally and
        /// ignoring case. Files elsewhere keep their state, and nothing happens without a current
        /// row.
        /// </summary>
        private void SelectFolder()
        {
            var folder = GetCurrentFolder();
            if (folder == null) return;
            
            DupFileVM.DisableUpdates = true;
            DupFiles.ForEach(x =>
                                 {
                                     if (string.Compare(x.Folder, folder, StringComparison.OrdinalIgnoreCase) == 0)
                                         x.Selected = true;
                                 });
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            // Every selection command ends with this one aggregate notification named
            // OnSelectedFilesChanged after its bulk change.
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Works like SelectFolder, but also checks files whose folder
        /// FileUtils.IsDirectoryParentOf reports as lying below the current folder.
        /// </summary>
        private void SelectFolderWithSubfolders()
        {
            var folder = GetCurrentFolder();
            if (folder == null) return;

            DupFileVM.DisableUpdates = true;
            DupFiles.ForEach(x =>
            {
                if (string.Compare(x.Folder, folder, StringComparison.OrdinalIgnoreCase) == 0 || FileUtils.IsDirectoryParentOf(folder, x.Folder))
                    x.Selected = true;
            });
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Acts only on groups that have a file in the current folder: copies elsewhere are checked
        /// and copies in the current folder unchecked. Example: current folder A, group 0 in A and
        /// B, group 1 in B and C. Group 0 ends with A unchecked and B checked, and group 1 is left
        /// as it was.
        /// </summary>
        private void SelectOtherFolders()
        {
            var folder = GetCurrentFolder();
            if (folder == null) return;
            DupFileVM.DisableUpdates = true;

            // Contains on this list is linear, so the following pass costs files times matching
            // groups.
            var groups = DupFiles.Where(x => string.Compare(x.Folder, folder, StringComparison.OrdinalIgnoreCase) == 0).Select(x => x.GroupId).Distinct().ToList();
            DupFiles.ForEach(x =>
            {
                if (groups.Contains(x.GroupId))
                {
                    if (string.Compare(x.Folder, folder, StringComparison.OrdinalIgnoreCase) != 0)
                        x.Selected = true;
                    else
                        x.Selected = false;
                }
            });
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Each keep-one method passes a "beats" predicate to FindByDelegate, and the file for
        /// which it returns true against the current keeper becomes the new keeper. Here the
        /// earlier CreateDate wins.
        /// </summary>
        private void LeaveOlderFiles()
        {
            SelectByDelegate((vm1, vm2) => vm1.FileInfo.CreateDate < vm2.FileInfo.CreateDate);
        }

        /// <summary>
        /// The later CreateDate wins, so the newest copy per group stays unchecked.
        /// </summary>
        private void LeaveNewerFiles()
        {
            SelectByDelegate((vm1, vm2) => vm1.FileInfo.CreateDate > vm2.FileInfo.CreateDate);
        }

        /// <summary>
        /// The larger Size wins; for equal sizes the first file seen stays the keeper.
        /// </summary>
        private void LeaveBiggerFiles()
        {
            SelectByDelegate((vm1, vm2) => vm1.FileInfo.Size > vm2.FileInfo.Size);
        }

        /// <summary>
        /// The smaller Size wins. CalculateStats uses the same comparison to find the kept files.
        /// </summary>
        private void LeaveSmallerFiles()
        {
            SelectByDelegate((vm1, vm2) => vm1.FileInfo.Size < vm2.FileInfo.Size);
        }

        /// <summary>
        /// Finds one keeper per group in a single pass. When bSelection is true, it leaves exactly
        /// the keeper unchecked and every other file checked. The first file seen in a group is the
        /// keeper until func(later, keeper) returns true, so ties keep the earlier file. Example
        /// with the smaller rule and sizes 10, 5, 5: first 10 is kept, then 5 beats it and 10 is
        /// checked, then the second 5 does not beat it and is checked.
        /// </summary>
        private DupFileVM[] FindByDelegate(Func<DupFileVM, DupFileVM, bool> func, bool bSelection = true)
        {
            // Indexed by GroupId, so every id must be below _dupGroups. The files of one group
            // need not be adjacent in DupFiles.
            DupFileVM[] selectedArray = new DupFileVM[this._dupGroups];
            DupFiles.ForEach(x =>
                                 {
                                     if (selectedArray[x.GroupId] == null)
                                     {
                                         // With bSelection false the pass only reports keepers and
                                         // changes no check marks, which is how CalculateStats
                                         // uses it.
                                         if (bSelection)
                                             x.Selected = false;
                                         selectedArray[x.GroupId] = x;
                                     }
                                     else
                                         if (func(x, selectedArray[x.GroupId]))
                                         {
                                             if (bSelection)
                                             {
                                                 // The replaced keeper is checked and the new one
                                                 // unchecked, which keeps a single unchecked file per
                                                 // group.
                                                 selectedArray[x.GroupId].Selected = true;
                                                 x.Selected = false;
                                             }
                                             selectedArray[x.GroupId] = x;
                                         }
                                         else
                                         {
                                             if (bSelection)
                                                 x.Selected = true;
                                         }
                                 });
            // Entries stay null for any group id that has no file in DupFiles.
            return selectedArray;
        }

        /// <summary>
        /// Runs the keep-one pass while DisableUpdates is set, then refreshes the totals and edit
        /// commands once and raises the aggregate notification.
        /// </summary>
        private void SelectByDelegate(Func<DupFileVM, DupFileVM, bool> func)
        {
            DupFileVM.DisableUpdates = true;

            FindByDelegate(func);
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Flips every file independently of groups. Example: a group with two of three files
        /// checked ends with one checked, and a fully unchecked group ends fully checked.
        /// </summary>
        private void ReverseSelection()
        {
            DupFileVM.DisableUpdates = true;
            DupFiles.ForEach(x => x.Selected = !x.Selected);
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Unchecks files whose folder equals the current row's folder, compared ordinally and
        /// ignoring case.
        /// </summary>
        private void UnselectFolder()
        {
            var folder = GetCurrentFolder();
            if (folder == null) return;
            DupFileVM.DisableUpdates = true;
            DupFiles.ForEach(x =>
            {
                if (string.Compare(x.Folder, folder, StringComparison.OrdinalIgnoreCase) == 0)
                    x.Selected = false;
            });
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Also unchecks files whose folder FileUtils.IsDirectoryParentOf places below the current
        /// folder.
        /// </summary>
        private void UnselectFolderWithSubfolders()
        {
            var folder = GetCurrentFolder();
            if (folder == null) return;
            DupFileVM.DisableUpdates = true;
            DupFiles.ForEach(x =>
            {
                if (string.Compare(x.Folder, folder, StringComparison.OrdinalIgnoreCase) == 0 || FileUtils.IsDirectoryParentOf(folder, x.Folder))
                    x.Selected = false;
            });
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Unchecks everything; afterwards CanEditFiles is false, which disables this command and
        /// the file edit commands.
        /// </summary>
        private void UnselectAll()
        {
            DupFileVM.DisableUpdates = true;
            DupFiles.ForEach(x => x.Selected = false);
            CalculateSelectionStats();
            UpdateFileEditCommands();
            DupFileVM.DisableUpdates = false;
            OnPropertyChanged("OnSelectedFilesChanged");
        }

        /// <summary>
        /// Shows the rename dialog owned by the main window. On OK, its string array result
        /// supplies the prefix at index 0 and the postfix at index 1.
        /// </summary>
        private void RenameFiles()
        {
            var renameDialog = _unity.Resolve<IDialogWindow>(WindowType.RenameDialog.ToString());
            var wm = _unity.Resolve<IWindowService>();
            var os = _unity.Resolve<IObjectStorageService>();
            wm.ShowDialog<object>(renameDialog, null, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
            if (renameDialog.DialogResult ?? false)
            {
                var replaceList = (string[])renameDialog.Result;

                // Renames each checked file inside its own folder to a free name. A failing move
                // unchecks the file, so only files still checked are removed from the list
                // afterwards.
                foreach (var x in DupFiles)
                    if ( x.Selected )
                    {
                        try
                        {
                            var path = FindUnusedFilename(replaceList[0], replaceList[1], null, x.FileInfo.Path);
                            // When the computed target equals the source, nothing is moved, but
                            // the file stays checked and is removed from the list as well.
                            if (path == x.FileInfo.Path) continue;
                            File.Move(x.FileInfo.Path, path);
                        }
                        catch { x.Selected = false; }
                    }
                // A file that could not be renamed was unselected above, so it stays in the list.
                RemoveSelectedFiles();
            }
        }

        /// <summary>
        /// Works like RenameFiles, but index 2 of the dialog result is the target folder; a blank
        /// folder keeps each file in its own folder.
        /// </summary>
        private void RenameMoveFiles()
        {
            var renameMoveDialog = _unity.Resolve<IDialogWindow>(WindowType.RenameMoveDialog.ToString());
            var wm = _unity.Resolve<IWindowService>();
            var os = _unity.Resolve<IObjectStorageService>();
            wm.ShowDialog<object>(renameMoveDialog, null, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
            if (renameMoveDialog.DialogResult ?? false)
            {
                var replaceList = (string[])renameMoveDialog.Result;

                foreach (var x in DupFiles)
                    if (x.Selected)
                    {
                        try
                        {
                            // Prefix, postfix and target folder all apply. A name collision in the
                            // target adds a number instead of overwriting.
                            var path = FindUnusedFilename(replaceList[0], replaceList[1], replaceList[2], x.FileInfo.Path);
                            if (path == x.FileInfo.Path) continue;
                            File.Move(x.FileInfo.Path, path);
                        }
                        catch { x.Selected = false; }
                    }
                RemoveSelectedFiles();
            }    
        }

        /// <summary>
        /// The move dialog returns a single string, the target folder. Names stay unchanged apart
        /// from the numbering FindUnusedFilename adds on collisions.
        /// </summary>
        private void MoveFiles()
        {
            var moveDialog = _unity.Resolve<IDialogWindow>(WindowType.MoveDialog.ToString());
            var wm = _unity.Resolve<IWindowService>();
            var os = _unity.Resolve<IObjectStorageService>();
            wm.ShowDialog<object>(moveDialog, null, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
            if (moveDialog.DialogResult ?? false)
            {
                var replaceString = (string)moveDialog.Result;

                foreach (var x in DupFiles)
                    if (x.Selected)
                    {
                        try
                        {
                            var path = FindUnusedFilename(null, null, replaceString, x.FileInfo.Path);
                            if (path == x.FileInfo.Path) continue;
                            File.Move(x.FileInfo.Path, path);
                        }
                        catch { x.Selected = false; }
                    }
                RemoveSelectedFiles();
            }
        }

        /// <summary>
        /// After confirmation, sends each checked file to the Recycle Bin through the Visual Basic
        /// FileSystem helper, which shows only error dialogs. A failure unchecks the file so it
        /// stays listed, and RemoveSelectedFiles drops the rest.
        /// </summary>
        private void DeleteFiles()
        {
            var confirmDialog = _unity.Resolve<IDialogWindow>(WindowType.ConfirmDelete.ToString());
            var wm = _unity.Resolve<IWindowService>();
            var os = _unity.Resolve<IObjectStorageService>();
            wm.ShowDialog<object>(confirmDialog, null, os.GetInstance<IWindow>(WindowType.MainWindow.ToString()));
            if (confirmDialog.DialogResult ?? false)
            {
                // The loop changes only Selected flags, never DupFiles itself, which the running
                // Where query enumerates.
                foreach (var x in DupFiles
                    .Where(x => x.Selected))
                {
                    try
                    {
                        FileSystem.DeleteFile(x.FileInfo.Path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                    }
                    catch { x.Selected = false; }
                }
                RemoveSelectedFiles();                
            }
        }

        /// <summary>
        /// Hands the current row's full path to Process.Start. Any exception is discarded without
        /// feedback to the user.
        /// </summary>
        private void OpenFile()
        {
            var path = GetCurrentPath();
            if (path == null) return;

            try
            {
                var process = new Process();
                process.StartInfo.FileName = path;
                process.Start();
            }
            catch { }
        }

        /// <summary>
        /// Passes the current row's folder to Process.Start in the same way as OpenFile, with
        /// failures discarded.
        /// </summary>
        private void OpenContainingFolder()
        {
            var path = GetCurrentFolder();
            if (path == null) return;

            try
            {
                var process = new Process();
                process.StartInfo.FileName = path;
                process.Start();
            }
            catch { }
        }

        /// <summary>
        /// Opens the Windows property sheet for the current row's file through WinAPIUtils.
        /// </summary>
        private void FileProperties()
        {
            var path = GetCurrentPath();
            if (path == null) return;

            WinAPIUtils.ShowPropertyDialog(path);
        }

        /// <summary>
        /// True once CalculateSelectionStats has counted at least one checked file. The value is
        /// only as current as the last time that method ran.
        /// </summary>
        private bool CanEditFiles()
        {
            return SelectedFileCount > 0;
        }

        private bool IsFileSelected()
        {
            return SelectedItem != null;
        }

        private bool HasDupGroups()
        {
            return DupGroupsCount > 0;
        }

        /// <summary>
        /// Returns null when no row is current; callers stop early on null.
        /// </summary>
        private string GetCurrentPath()
        {
            return _selectedItem == null ? null : _selectedItem.FileInfo.Path;
        }

        private string GetCurrentFolder()
        {
            return _selectedItem == null ? null : _selectedItem.Folder;
        }

        private void CalculateStats()
        {
            // Example: 3 groups holding 8 files in total give "3 / 5", meaning 5 copies beyond one
            // per group.
            StatsOriginalDuplicates = string.Concat(_dupGroups, " / ", DupFiles.Count - _dupGroups);
            // This query-only run picks the smallest file of each group as the one that would be
            // kept. Example: a group of 10, 5 and 5 bytes totals 20 with 5 kept, so 15 is
            // reclaimable.
            var leaveSmallerFiles = FindByDelegate((vm1, vm2) => vm1.FileInfo.Size < vm2.FileInfo.Size, false);
            var leaveSmallerFilesSize = leaveSmallerFiles.Sum(x => x.FileInfo.Size);
            var allFilesSize = DupFiles.Sum(x => x.FileInfo.Size);
            // Total of all listed files, selected or not, minus the kept ones.
            var reclaimableSpace = allFilesSize - leaveSmallerFilesSize;
            StatsReclaimableSpace = reclaimableSpace.FormatFileSize();
        }

        /// <summary>
        /// Walks all files once and sums count and bytes separately for checked and unchecked
        /// files.
        /// </summary>
        private void CalculateSelectionStats()
        {
            long selectedSize = 0;
            long unSelectedSize = 0;
            int unSelectedCount = 0;
            // Reset first because the property is incremented in place and CanEditFiles reads it.
            SelectedFileCount = 0;
            DupFiles.ForEach(x =>
                                 {
                                     if (x.Selected)
                                     {
                                         selectedSize += x.FileInfo.Size;
                                         SelectedFileCount++;
                                     }
                                     else
                                     {
                                         unSelectedSize += x.FileInfo.Size;
                                         unSelectedCount++;
                                     }
                                 });
            // Each total is the count, a slash and FormatFileSize's text for the byte sum.
            StatsSelectedFiles = string.Concat(SelectedFileCount, " / ", selectedSize.FormatFileSize());
            StatsNotSelectedFiles = string.Concat(unSelectedCount, " / ", unSelectedSize.FormatFileSize());
        }

        /// <summary>
        /// Removes the checked files from the list only, without touching disk. It then removes any
        /// group reduced to exactly one file, since that file no longer has a duplicate. Example: a
        /// group of 3 with 2 files deleted leaves 1 file, which leaves the list too; groups reduced
        /// to zero vanish in the first step.
        /// </summary>
        private void RemoveSelectedFiles()
        {
            // ToList materializes the query before removal, so it is not enumerated while DupFiles
            // changes; the grouping below does the same.
            var selectedFiles = DupFiles.Where(x => x.Selected).ToList();
            selectedFiles.ForEach(x =>
            {
                DupFiles.Remove(x);
            });
            var inactiveGroups = DupFiles.GroupBy(x => x.GroupId)
                                        .Where(x => x.Count() == 1)
                                        .SelectMany(x => x).ToList();
            inactiveGroups.ForEach(x =>
            {
                DupFiles.Remove(x);
            });
            // Refreshes the totals and all three command groups because the checked count and the
            // listed files have changed.
            CalculateSelectionStats();
            UpdateFileCommands();
            UpdateSelectedFileCommands();
            UpdateFileEditCommands();
        }

        /// <summary>
        /// Re-queries the commands guarded by HasDupGroups.
        /// </summary>
        private void UpdateFileCommands()
        {
            ((DelegateCommand)LeaveNewerFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)LeaveOlderFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)LeaveBiggerFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)LeaveSmallerFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ReverseSelectionCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Re-queries the commands guarded by IsFileSelected; called whenever SelectedItem is set
        /// and after a new result or removal.
        /// </summary>
        private void UpdateSelectedFileCommands()
        {
            ((DelegateCommand)SelectFolderCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SelectFolderWithSubfoldersCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SelectOtherFoldersCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)UnselectFolderCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)UnselectFolderWithSubfoldersCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)OpenFileCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)OpenContainingFolderCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)FilePropertiesCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Re-queries the commands guarded by CanEditFiles. CalculateSelectionStats must run first
        /// so that SelectedFileCount is current.
        /// </summary>
        private void UpdateFileEditCommands()
        {
            ((DelegateCommand)UnselectAllCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)RenameFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)RenameMoveFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MoveFilesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteFilesCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Builds the target as folder, prefix, original name, postfix and extension, then numbers
        /// it until no existing file has that name. Example: photo.jpg with prefix "old_" becomes
        /// old_photo.jpg in the same folder, or old_photo(0).jpg if that name is taken.
        /// </summary>
        private string FindUnusedFilename(string prefix, string postfix, string path, string fileToMove)
        {
            if (string.IsNullOrWhiteSpace(prefix))
                prefix = string.Empty;
            if (string.IsNullOrWhiteSpace(postfix))
                postfix = string.Empty;
            // A blank target folder means the file's own folder, which is what RenameFiles relies
            // on by passing null.
            if (string.IsNullOrWhiteSpace(path))
                path = Path.GetDirectoryName(fileToMove) ?? string.Empty;

            var fileNameToTest = Path.Combine(path, prefix + Path.GetFileNameWithoutExtension(fileToMove) + postfix);
            var extension = Path.GetExtension(fileToMove);
            var fileName = fileNameToTest + extension;
            // This is an exact, case-sensitive comparison. An unchanged target returns the source
            // without probing, because File.Exists would always find the file itself.
            if (fileName == fileToMove)
                return fileToMove;
            // The counter starts at 0. Example: moving x.jpg to a folder that already holds x.jpg
            // and x(0).jpg yields x(1).jpg.
            var counter = 0;
            while(File.Exists(fileName))
            {
                fileName = fileNameToTest + "(" + counter.ToString(CultureInfo.InvariantCulture) + ")" + extension;
                counter++;
            }
            return fileName;
        }

        /// <summary>
        /// Sets the default layout: all optional columns shown and positions 0 to 6 running from
        /// the group column to the create-date column, the same values as the PropertySetting
        /// defaults below.
        /// </summary>
        private void SetDefaultResultGridProperties()
        {
            ShowExtensionColumn = true;
            ShowPathColumn = true;
            ShowSizeColumn = true;
            ShowCreateDateColumn = true;
            GroupColumnOrder = 0;
            SelectedColumnOrder = 1;
            FileNameColumnOrder = 2;
            ExtensionColumnOrder = 3;
            PathColumnOrder = 4;
            SizeColumnOrder = 5;
            CreateDateColumnOrder = 6;
        }

        private ICommand _resetGridCommand;
        /// <summary>
        /// Restores the default layout and saves it immediately, so the reset also replaces the
        /// stored settings.
        /// </summary>
        public ICommand ResetGridCommand
        {
            get
            {
                return _resetGridCommand ??
                       (_resetGridCommand = new DelegateCommand(
                                                () =>
                                                    {
                                                        SetDefaultResultGridProperties();
                                                        _appSettings.Save();
                                                    }));
            }
        }

        /// <summary>
        ///     Show extension column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = true)]
        public bool ShowExtensionColumn { get { return _showExtensionColumn; } set { _showExtensionColumn = value; OnPropertyChanged("ShowExtensionColumn"); } }
        /// <summary>
        /// Properties marked with PropertySetting are loaded and saved through _appSettings. Each
        /// setter raises PropertyChanged, so the grid reflects values changed by a load or a reset.
        /// </summary>
        private bool _showExtensionColumn;
        /// <summary>
        ///     Show path column in ResultGrid     
        /// </summary>
        [PropertySetting(DefaultValue = true)]
        public bool ShowPathColumn { get { return _showPathColumn; } set { _showPathColumn = value; OnPropertyChanged("ShowPathColumn"); } }
        private bool _showPathColumn;
        /// <summary>
        ///     Show size column in ResultGrid     
        /// </summary>
        [PropertySetting(DefaultValue = true)]
        public bool ShowSizeColumn { get { return _showSizeColumn; } set { _showSizeColumn = value; OnPropertyChanged("ShowSizeColumn"); } }
        private bool _showSizeColumn;
        /// <summary>
        ///     Show create date column in ResultGrid     
        /// </summary>
        [PropertySetting(DefaultValue = true)]
        public bool ShowCreateDateColumn { get { return _showCreateDateColumn; } set { _showCreateDateColumn = value; OnPropertyChanged("ShowCreateDateColumn"); } }
        private bool _showCreateDateColumn;

        /// <summary>
        ///     Order of group column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 0)]
        public int GroupColumnOrder { get { return _groupColumnOrder; } set { _groupColumnOrder = value; OnPropertyChanged("GroupColumnOrder"); } }
        /// <summary>
        /// The order properties give each column's display position, with the group column first by
        /// default.
        /// </summary>
        private int _groupColumnOrder;
        /// <summary>
        ///     Order of file selection column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 1)]
        public int SelectedColumnOrder { get { return _selectedColumnOrder; } set { _selectedColumnOrder = value; OnPropertyChanged("SelectedColumnOrder"); } }
        private int _selectedColumnOrder;
        /// <summary>
        ///     Order of file name column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 2)]
        public int FileNameColumnOrder { get { return _fileNameColumnOrder; } set { _fileNameColumnOrder = value; OnPropertyChanged("FileNameColumnOrder"); } }
        private int _fileNameColumnOrder;
        /// <summary>
        ///     Order of extension column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 3)]
        public int ExtensionColumnOrder { get { return _extensionColumnOrder; } set { _extensionColumnOrder = value; OnPropertyChanged("ExtensionColumnOrder"); } }
        private int _extensionColumnOrder;
        /// <summary>
        ///     Order of path column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 4)]
        public int PathColumnOrder { get { return _pathColumnOrder; } set { _pathColumnOrder = value; OnPropertyChanged("PathColumnOrder"); } }
        private int _pathColumnOrder;
        /// <summary>
        ///     Order of size column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 5)]
        public int SizeColumnOrder { get { return _sizeColumnOrder; } set { _sizeColumnOrder = value; OnPropertyChanged("SizeColumnOrder"); } }
        private int _sizeColumnOrder;
        /// <summary>
        ///     Order of create date column in ResultGrid
        /// </summary>
        [PropertySetting(DefaultValue = 6)]
        public int CreateDateColumnOrder { get { return _createDateColumnOrder; } set { _createDateColumnOrder = value; OnPropertyChanged("CreateDateColumnOrder"); } }
        private int _createDateColumnOrder;
	}
}
