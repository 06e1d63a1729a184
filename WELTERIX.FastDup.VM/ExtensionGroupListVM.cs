/*
 * Manages the editable list of extension groups. It wraps a Clone of each repository group, lets
 * commands add, edit, delete or reset groups, and hands the list back to the repository in
 * SaveModifications. ResetGroups resets the repository itself and then reloads the list from it.
 * SelectedItemIndex gates the edit and delete commands, and -1 means nothing is selected. Each
 * command is created on first access and reused after that.
 */
using WELTERIX.Common.Servicies.Interface.ObjectStorage;
using WELTERIX.Common.Servicies.Interface.WindowService;
using WELTERIX.FastDup.Interfaces.Extensions;
using WELTERIX.FastDup.VM.Windows;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism.Commands;
using Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace WELTERIX.FastDup.VM
{
	public class ExtensionGroupListVM : BaseVM
	{
		private readonly IUnityContainer _unity;
		private readonly IEFExtensionRepository _extensionRepository;
		private int _selectedItemIndex;

		/// <summary>
		/// There is no equality check, so every assignment makes both commands query CanEditGroup
		/// again.
		/// </summary>
		public int SelectedItemIndex
		{
			get { return _selectedItemIndex; }
			set
			{
				_selectedItemIndex = value;

				((DelegateCommand)EditGroupCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteGroupCommand).RaiseCanExecuteChanged();
			}
		}

		public ObservableCollection<ExtensionGroupVM> ExtensionGroups { get; private set; }

		/// <summary>
		/// Fills two fixed sample groups, with no container or repository.
		/// </summary>
		public ExtensionGroupListVM()
		{
			ExtensionGroups = new ObservableCollection<ExtensionGroupVM>();
			ExtensionGroups.Add(new ExtensionGroupVM(new EFExtensionGroupUIStub() { Name = "Extension Group 1", Type = EFExtensionGroupType.Music }));
			ExtensionGroups.Add(new ExtensionGroupVM(new EFExtensionGroupUIStub() { Name = "Music Files", Type = EFExtensionGroupType.Music }));
		}

		public ExtensionGroupListVM(IUnityContainer unity)
		{
			_unity = unity;
			// Runs before the repository is resolved; the setter reaches EditGroupCommand and
			// DeleteGroupCommand, which creates both commands here.
			SelectedItemIndex = -1;

			_extensionRepository = _unity.Resolve<IEFExtensionRepository>();

			ExtensionGroups = new ObservableCollection<ExtensionGroupVM>();

			LoadGroups();
		}

		public ICommand AddGroupCommand
		{
			get { return _addGroupCommand ?? (_addGroupCommand = new DelegateCommand(AddGroup)); }
		}

		public ICommand EditGroupCommand
		{
			get { return _editGroupCommand ?? (_editGroupCommand = new DelegateCommand(EditGroup, CanEditGroup)); }
		}

		public ICommand DeleteGroupCommand
		{
			get { return _deleteGroupCommand ?? (_deleteGroupCommand = new DelegateCommand(DeleteGroup, CanEditGroup)); }
		}

		public ICommand ResetGroupsCommand
		{
			get { return _resetGroupsCommand ?? (_resetGroupsCommand = new DelegateCommand(ResetGroups)); }
		}

		/// <summary>
		/// Marks each group selected exactly when the passed group contains it and clears every
		/// other group; the test is the passed group's own Contains.
		/// </summary>
		public void SelectExtensions(IEFExtensionGroup group)
		{
			ExtensionGroups.ForEach(x => x.IsSelected = group.Contains(x.GetGroup()));
		}

		/// <summary>
		/// Concatenates the extensions of the selected groups in list order and keeps duplicates,
		/// so two selected groups that both list mp3 give mp3 twice.
		/// </summary>
		public List<string> GetExtensions()
		{
			return ExtensionGroups
				.Where(x => x.IsSelected)
				.SelectMany(x => x.GetGroup().Extensions)
				.ToList();
		}

		/// <summary>
		/// Additions, edits and deletions in the list reach the repository only through this call,
		/// which hands over the groups before calling Save.
		/// </summary>
		public void SaveModifications()
		{
			_extensionRepository.SetExtensionGroups(ExtensionGroups.Select(x => x.GetGroup()));
			_extensionRepository.Save();
		}

		private bool CanEditGroup()
		{
			return SelectedItemIndex >= 0;
		}

		private DelegateCommand _addGroupCommand;
		private void AddGroup()
		{
			// The dialog is resolved by name from its window type, and its owner window is taken
			// from object storage.
			IDialogWindow window = _unity.Resolve<IDialogWindow>(WindowType.FileGroupEditDialog.ToString());
			IWindowService windowService = _unity.Resolve<IWindowService>();
			IObjectStorageService objectStorage = _unity.Resolve<IObjectStorageService>();

			ExtensionGroupVM group = new ExtensionGroupVM(_extensionRepository.CreateExtensionGroup());
			windowService.ShowDialog(window, group, objectStorage.GetInstance<IWindow>(WindowType.FileGroupDialog.ToString()));

			// Only an accepted dialog counts; the new group is then kept only if it has a
			// non-blank name and at least one extension.
			if (window.DialogResult == true)
			{
				if (!string.IsNullOrWhiteSpace(group.Name) && group.Extensions.Any())
				{
					ExtensionGroups.Add(group);
				}
			}
		}

		private DelegateCommand _editGroupCommand;
		private void EditGroup()
		{
			// Guards against a direct call with no selection, since CanEditGroup only gates the
			// command.
			if (SelectedItemIndex < 0)
			{
				return;
			}

			IDialogWindow window = _unity.Resolve<IDialogWindow>(WindowType.FileGroupEditDialog.ToString());
			IWindowService windowService = _unity.Resolve<IWindowService>();
			IObjectStorageService objectStorage = _unity.Resolve<IObjectStorageService>();

			windowService.ShowDialog(window, ExtensionGroups[SelectedItemIndex], objectStorage.GetInstance<IWindow>(WindowType.FileGroupDialog.ToString()));

			if (window.DialogResult == true)
			{
				// The dialog's Result is copied back into the view model at the selected index.
				ExtensionGroupVM group = (ExtensionGroupVM)window.Result;

				group.CopyTo(ExtensionGroups[SelectedItemIndex]);
			}
		}

		private DelegateCommand _deleteGroupCommand;
		private void DeleteGroup()
		{
			if (SelectedItemIndex < 0)
			{
				return;
			}

			ExtensionGroups.Remove(ExtensionGroups[SelectedItemIndex]);
		}

		private DelegateCommand _resetGroupsCommand;

		private void LoadGroups()
		{
			// Clearing first stops a reload after a reset from adding duplicate entries.
			ExtensionGroups.Clear();

			_extensionRepository.GetExtensionGroups().ForEach(x => ExtensionGroups.Add(new ExtensionGroupVM(x.Clone())));
		}

		private void ResetGroups()
		{
			// The repository is reset before the reload, so the list then shows the repository's
			// state and in-memory changes are replaced.
			_extensionRepository.Reset();

			LoadGroups();
		}
	}
}
